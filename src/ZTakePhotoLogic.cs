/*
 * Drives photo mode from events: it shows a first-use tip at most once per stored flag, opens the
 * room photo dialog, saves that dialog's image to the gallery after permission is granted, and
 * reports the outcome as localized tips. The dialog reference is shared state: it is set when the
 * dialog is pushed, read when gallery permission arrives, and cleared by the close event, which
 * also sends the exit-photo-mode event. A separate event deletes the stored flag so the tip can
 * show again.
 */
using System;
using UnityEngine;

public class ZTakePhotoLogic : ZLogicBase {
    /// <summary>
    /// Only the key's presence matters; its stored value is never read.
    /// </summary>
    private const string KEY_FTUE_SHOWN = "zltp.ftue.shown";
    /// <summary>
    /// Holds the pushed dialog so the gallery-permission handler can take its file path; it is
    /// reset to null on the close event.
    /// </summary>
    private ZMainRoomPhotoDialog m_photoDialog;

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.ZGTP_ShowFtueWhenFirstEnterPhotoMode>(
            (e) =>
            {
                showFtueWhenFirstEnterPhotoMode();
            });

        ec.Listen<GameEvents.ZGTP_ShowMainRoomPhotoDialog>(
            (e) =>
            {
                showMainRoomPhotoDialog();
            });

        ec.Listen<SDKManagerEvents.SaveImageToGalleryDone>(
            (e) =>
            {
                // The SDK callback may arrive off the Unity main thread, so the tip is marshalled
                // back to it before touching UI.
                Singleton<ZMainThreadRunner>.Instance.CallInMainThread(() =>
                {
                    if (e.successful)
                    {
                        // The dialog reference stays until the dialog closes, so a second save
                        // from the same dialog still finds its file path.
                        ec.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_SUCCESSFUL_SAVED")));
                    }
                    else
                    {
                        ec.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FAILED_TO_SAVE")));                        
                    }
                });
            });

        ec.Listen<SDKManagerEvents.SucceedInGrantingPermissionToGallery>(
            (e) =>
            {
                // Reads m_photoDialog.filePath, so this needs a dialog still open; after a close
                // the field is null.
                ZPlatformUtils.Instance.SaveImageToGallery ("MyHome", m_photoDialog.filePath);
            });

        ec.Listen<SDKManagerEvents.FailedToGrantPermissionToGallery>(
            (e) =>
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEED_PHOTO_ALBUM_ACCESS")));
            });

        ec.Listen<GameEvents.ZGTP_CloseRoomPhotoDialog>(
            (e) =>
            {
                // Leaving photo mode is announced before the dialog reference is dropped.
                GetEventComp().Send(GameEvents.ZGTP_ExitPhotoMode.Create());
                m_photoDialog = null;
            });

        ec.Listen<GameEvents.ZGTP_ClearFtueShowFlag>(
            (e) =>
            {
                PlayerPrefs.DeleteKey(KEY_FTUE_SHOWN);
            });
    }

    private void showFtueWhenFirstEnterPhotoMode()
    {
        // Any stored value suppresses the tip, so only deleting the key brings it back.
        if (PlayerPrefs.HasKey(KEY_FTUE_SHOWN))
        {
            return;
        }

        // The flag is written before the dialog opens, so the tip stays suppressed however the
        // dialog is dismissed.
        PlayerPrefs.SetInt(KEY_FTUE_SHOWN, 1);
        // A null button callback makes this dialog purely informational.
        var dialog = ZCommonMessageDialog.Show(false, false, (Action<int>)null);
        ZLocalizeLabel.SetText(dialog.titleLabel, "TID_UI_TIPS");
        ZLocalizeLabel.SetText(dialog.messageLabel, "TID_UI_PHOTO_MODE_SHOW_UI_DESC");
        ZLocalizeLabel.SetText(dialog.buttonOneLabel, "TID_UI_OK");
    }

    private void showMainRoomPhotoDialog()
    {
        m_photoDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Room_Photo_Dialog", () =>
        {
            // This reads the field when the callback runs rather than a captured local, so it acts
            // on whatever dialog is stored at that moment.
            m_photoDialog.setCanOperate();
        }) as ZMainRoomPhotoDialog; 

        m_photoDialog.init();
    }
}
