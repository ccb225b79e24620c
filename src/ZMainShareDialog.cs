/*
 * Shows a rendered picture with its message and runs the caller's share action once, after the
 * dialog closes. Init must come before the button is tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers to share the picture ZShareLogic rendered, with its message.
/// </summary>
public class ZMainShareDialog : FennoDorDialogBase
{
    public RawImage imgPicture;
    public Text txtMessage;

    private Action _shareCallback;

    public void Init(string message, RenderTexture picture, Action shareCallback)
    {
        if (imgPicture != null)
        {
            imgPicture.texture = picture;
        }
        if (txtMessage != null)
        {
            txtMessage.text = message;
        }
        _shareCallback = shareCallback;
    }

    public void BtnShare_OnClick()
    {
        // The callback is cleared before closing, so a second tap finds null and does nothing.
        Action cb = _shareCallback;
        _shareCallback = null;
        OnClose();
        if (cb != null)
        {
            cb();
        }
    }
}
