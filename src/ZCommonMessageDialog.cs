/*
 * A generic message dialog pushed through the UI manager. Show switches between the one-button and
 * two-button layouts and shows or hides the close button. OnButton passes the pressed index to the
 * callback and then closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZCommonMessageDialog : FennoDorDialogBase
{
    public static int CLOSE_INDEX = -1;

    public Text titleLabel;
    public Text messageLabel;
    public Text buttonOneLabel;
    public Text buttonLeftLabel;
    public Text buttonRightLabel;
    public GameObject buttonOne;
    public GameObject buttonTwo;
    public GameObject titleBar;
    public GameObject closeButtonGo;

    /// <summary>
    /// Set by Show and may be null, in which case a button press only closes the dialog.
    /// </summary>
    Action<int> _callback;
    bool _responseBackKey = true;

    public void DisableBackKey() { _responseBackKey = false; }

    public static ZCommonMessageDialog Show(bool isTwoButton, System.Action<int> callback = null)
    {
        return Show(isTwoButton, false, callback);
    }

    public static ZCommonMessageDialog Show(bool isTwoButton, bool showClose, System.Action<int> callback = null)
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Common_Message_text_Dialog") as ZCommonMessageDialog;
        dialog._callback = callback;
        dialog.buttonOne.SetActive(!isTwoButton);
        dialog.buttonTwo.SetActive(isTwoButton);
        dialog.closeButtonGo.SetActive(showClose);

        return dialog;
    }

    /// <summary>
    /// The callback runs before OnClose, so it is called while the dialog is still open.
    /// </summary>
    public void OnButton(int index)
    {
        if (_callback != null)
            _callback(index);

        OnClose();
    }

    /// <summary>
    /// Once DisableBackKey has been called, the back key is ignored entirely; otherwise the base
    /// handling applies.
    /// </summary>
    public override void OnBackKey()
    {
        if (!_responseBackKey)
            return;

        base.OnBackKey();
    }
}
