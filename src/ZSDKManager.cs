/*
 * Singleton that receives native callbacks and turns them into events. Most ElsaDex_ methods log,
 * then send an event through the component fetched in Start. The GDPR methods instead run the
 * actions stored by SetGdprCallbacks. SysNotificationSwitch holds the last notification
 * authorization state reported.
 */
using UnityEngine;
using SDKManagerEvents;
using System;

public class ZSDKManager : Singleton<ZSDKManager> {
    /// <summary>
    /// Assigned in Start; event-sending callbacks need Start to have run first.
    /// </summary>
    FennoDorEventComponent m_Ec;

    public bool SysNotificationSwitch { get; set; }

    private Action m_onGdprAgree = null;
    private Action m_onGdprCancel = null;
    private Action m_onGdprOpenUrl = null;

    void Start() {
        m_Ec = GetEventComp();
    }

    /// <summary>
    /// Replaces all three actions at once; passing null for one turns off that response.
    /// </summary>
    public void SetGdprCallbacks(Action onGdprAgree, Action onGdprCancel, Action onGdprOpenUrl) {
        m_onGdprAgree = onGdprAgree;
        m_onGdprCancel = onGdprCancel;
        m_onGdprOpenUrl = onGdprOpenUrl;
    }

    public void ElsaDex_RequestIosNotificationAuthorization(string param) {
        Debug.Log("[IOS NOTIFY] request cb " + param);
        // Only the exact string "authorized" turns the switch on; any other value, such as
        // "denied", turns it off.
        SysNotificationSwitch = param == "authorized" ? true : false;
        m_Ec.Send(SDKManagerCB.Create(CBType.ElsaDex_RequestIosNotificationAuthorization, param));
    }

    public void ElsaDex_GetNotificationSettings(string param) {
        Debug.Log("[IOS NOTIFY] get cb " + param);
        SysNotificationSwitch = param == "authorized" ? true : false;
        m_Ec.Send(SDKManagerCB.Create(CBType.ElsaDex_GetNotificationSettings, param));
    }

    public void ElsaDex_NativeShareDone(string param) {
        Debug.Log("[NativeShare] get cb " + param);
        m_Ec.Send(SDKManagerCB.Create(CBType.ElsaDex_NativeShareDone, param));
    }

    public void ElsaDex_SucceedInSavingImageToGallery() {
        Debug.Log("ElsaDex_SucceedInSavingImageToGalleryDone");
        m_Ec.Send(SaveImageToGalleryDone.Create(true));
    }

    public void ElsaDex_FailedToSaveImageToGallery() {
        Debug.Log("ElsaDex_FailedToSaveImageToGalleryDone");
        m_Ec.Send(SaveImageToGalleryDone.Create(false));
    }

    public void ElsaDex_SucceedInSavingVideoToGallery() {
        Debug.Log("ElsaDex_SucceedInSavingVideoToGalleryDone");
        m_Ec.Send(SaveVideoToGalleryDone.Create(true));
    }

    public void ElsaDex_FailedToSaveVideoToGallery() {
        Debug.Log("ElsaDex_FailedToSaveVideoToGalleryDone");
        m_Ec.Send(SaveVideoToGalleryDone.Create(false));
    }

    public void ElsaDex_SucceedInGrantingPermissionToGallery() {
        Debug.Log("ElsaDex_SucceedInGrantingPermissionToGallery");
        m_Ec.Send(SucceedInGrantingPermissionToGallery.Create());
    }

    public void ElsaDex_FailedToGrantPermissionToGallery() {
        Debug.Log("ElsaDex_FailedToGrantPermissionToGallery");
        m_Ec.Send(FailedToGrantPermissionToGallery.Create());
    }

    public void ElsaDex_FailedToShareFbm(string errorMessage) {
        Debug.LogFormat("ElsaDex_FailedToShareFbm(errorMessage: {0})", errorMessage);
        m_Ec.Send(FailedToShareFbm.Create(errorMessage));
    }

    public void ElsaDex_SucceedInSharingFbm() {
        Debug.LogFormat("ElsaDex_SucceedInSharingFbm");
        m_Ec.Send(SucceedInSharingFbm.Create());
    }

    public void ElsaDex_CancelShareFbm() {
        Debug.LogFormat("ElsaDex_CancelShareFbm");
        m_Ec.Send(CancelShareFbm.Create());
    }

    public void ElsaDex_GdprAgree() {
        Debug.LogFormat("ElsaDex_GdprAgree");
        // With no action registered the answer is only logged; no event is sent as a fallback.
        if (m_onGdprAgree != null) {
            m_onGdprAgree();
        }
    }

    public void ElsaDex_GdprCancel() {
        Debug.LogFormat("ElsaDex_GdprCancel");
        if (m_onGdprCancel != null) {
            m_onGdprCancel();
        }
    }

    public void ElsaDex_OpenGdprUrl() {
        Debug.LogFormat("ElsaDex_OpenGdprUrl");
        if (m_onGdprOpenUrl != null) {
            m_onGdprOpenUrl();
        }
    }
}
