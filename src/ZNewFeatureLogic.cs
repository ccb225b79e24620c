/*
 * Keeps the user's shownFeatureLevel in step with their level and uses it to decide when a
 * new-feature dialog may pop. Level changes can only lower the stored value. A new_feature pop
 * request raises it to the current level and, if the table has an entry opening at that level,
 * shows the dialog and hands it to the request. A NewFeatureShown event then marks the matching
 * menu button as new.
 */
using UnityEngine;

public class ZNewFeatureLogic : ZLogicBase {

	static ZEventListenerForEvent<UserDataProps.Level>.EventDelegate                       onLevelChanged;
	static ZEventListenerForEvent<GameEvents.TryPopDialog>.EventDelegate                   onTryPopDialog;
	static ZEventListenerForEvent<GameEvents.NewFeatureShown>.EventDelegate                onNewFeatureShown;

	protected override void registerEvents () {
		FennoDorEventComponent evt = GetEventComp();
		evt.Listen<UserDataProps.Level>( onLevelChanged = delegate (UserDataProps.Level data) {
			// Lowering the marker when the level drops lets the dialog for a higher level show
			// again once that level is reached.
			if (data.level < Singleton<FennoDorRuntime>.Instance.userData.shownFeatureLevel)
			{
				Singleton<FennoDorRuntime>.Instance.userData.shownFeatureLevel = data.level;
			}
		});
		evt.Listen<GameEvents.TryPopDialog>( onTryPopDialog = delegate (GameEvents.TryPopDialog popEvent) {
			if (popEvent.eventType != ZPopDialogLogic.PopEvent.new_feature) return;
			ZUserData usrData = Singleton<FennoDorRuntime>.Instance.userData;
			int level = usrData.GetLevel();
			if (usrData.shownFeatureLevel == level) return;
			// The level is marked before the lookup, so a level with no table entry is not checked
			// again; at level 7 with marker 5, the marker becomes 7 either way.
			usrData.shownFeatureLevel = level;
			ZTableNewFeature.Entry entry = ZNewFeatureUtils.GetEntryOpenByLevel(level);
			if (entry != null) {                
                ZMainNewFeatureDialog dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_New_System_Open_Dialog") as ZMainNewFeatureDialog;
                dialog.Init (entry);
				popEvent.trigger(dialog);
			}
		});

        evt.Listen<GameEvents.NewFeatureShown>(onNewFeatureShown = delegate (GameEvents.NewFeatureShown shownEvent) {            
            string id = shownEvent.entry.Id;
            ZMenuButtonManager.MenuButtonId buttId;
            // Only these three ids map to a menu button; any other id returns without flagging
            // anything.
            switch (id)
            {
                case "daily_quest":
                    buttId = ZMenuButtonManager.MenuButtonId.DAILYTASK;
                    break;
                case "monthly_sign_in":
                    buttId = ZMenuButtonManager.MenuButtonId.MONTHLY;
                    break;
                case "seven_days_login":
                    buttId = ZMenuButtonManager.MenuButtonId.SEVEN_DAYS;
                    break;
                default:
                    return;
            }
            ZMenuButtonManager.Instance.SetNewFeature(buttId, true);
        });        
    }
}
