/*
 * Dialog shown when a level fails, offering a restart that costs energy. Init shows the energy bar
 * only when the user has no unlimited energy and less than GameConfig.EnterLife. Start raises the
 * m3_fail pop condition. Play either ends the current game and requests the level again with the
 * chosen boosters, or opens the energy dialog. OnClose pops the dialog and sends the game home.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZM3GameRestartDialog : ZM3StartBaseDialog {

    public GameObject energyBar;
    public Text power;

    public override void Init(TaldaVel.FennoDorMode mode, int id, int index = 0) {
        base.Init(mode, id, index);

        int needEnergy = Singleton<FennoDorRuntime>.Instance.GameConfig.EnterLife;
        // Shows the cost as a negative number; for example, an EnterLife of 5 is displayed as
        // "-5".
        power.text = (-needEnergy).ToString();
        EnergyData energy = Singleton<FennoDorRuntime>.Instance.userData.energyData;
        bool unlimite = energy.hasUnlimitedEnergy;
        long now = energy.curValue;
        // The energy bar works as a shortage warning: it is hidden when energy is unlimited or
        // curValue already covers the entry cost.
        if (unlimite || now >= needEnergy) {
            energyBar.SetActive(false);
        }
        else {
            energyBar.SetActive(true);
        }
    }

    void Start() {
        GetEventComp().Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_fail));
    }

    public void Play() {
        bool unlimite = Singleton<FennoDorRuntime>.Instance.userData.energyData.hasUnlimitedEnergy;
        // This repeats the check from Init at the moment of pressing, so energy changes made while
        // the dialog is open are taken into account.
        bool consumption = Singleton<FennoDorRuntime>.Instance.userData.energyData.curValue >= Singleton<FennoDorRuntime>.Instance.GameConfig.EnterLife;
        if (unlimite || consumption) {
            // EraseEndGame goes out on the global manager before ErasePlayLevel, using the level
            // id, map data and boosters held by the base dialog.
            Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
            GetEventComp().Send(GameEvents.ErasePlayLevel.Create(_levelId, _eraseMapDatas, GetUsedBoosters()));
        }else{
			//体力不足
            GetEventComp().Send<GameEvents.ShowEnergyDialog>();
		}
    }

    public override void OnClose() {
        // EraseEndGame is sent only inside the GameToHome callback, which is passed only after
        // PopDialog invokes its own callback.
        Singleton<ZUIManager>.Instance.PopDialog(this, ()=> {
            Singleton<ZEventManager>.Instance.Send(GameEvents.GameToHome.Create(true, ()=>{
                Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
            }, null));
        });
    }

}
