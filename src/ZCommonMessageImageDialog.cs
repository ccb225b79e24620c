/*
 * Fills and shows a message dialog with a title, image, description and button text. Show pushes
 * the dialog by name and clears it, and the setters return the dialog so calls can be chained.
 * OnDone or OnClose then pops it, passing whichever action was set for that path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ZCommonMessageImageDialog : FennoDorDialogBase {
    public Text         title;
    public Image        image;
    public Text         desc;
    public Text         buttonText;

    Action _closeAction = null;
    Action _doneAction = null;

    public static ZCommonMessageImageDialog Show() {

        var dlg = Singleton<ZUIManager>.Instance.PushDialog("Common_Message_Image_Dialog") as ZCommonMessageImageDialog;
        dlg.Reset();
        return dlg;
    }

    public ZCommonMessageImageDialog SetTitle(string titleValue) {

        // A missing label or an empty value leaves the text that Reset cleared, so a skipped
        // setter shows blank.
        if (null == title || string.IsNullOrEmpty(titleValue))
            return this;
        SetText(title, titleValue);
        return this;
    }
    
    public ZCommonMessageImageDialog SetImage(Sprite sprite, bool isNativeSize = false) {
        
        if (null != image) {

            image.overrideSprite = sprite;
            if (isNativeSize) {
                image.SetNativeSize();
            }
        }

        return this;
    }

    public ZCommonMessageImageDialog SetImage(string spritePath, bool isNativeSize = false) {

        // Loads the sprite synchronously; a null result leaves the image as it was.
        var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(spritePath) as Sprite;
        if (null != sprite) {
            image.overrideSprite = sprite;

            if (isNativeSize) {
                image.SetNativeSize();
            }
        }

        return this;
    }

    public ZCommonMessageImageDialog SetDesc(string descValue) {
        if (null == desc || string.IsNullOrEmpty(descValue))
            return this;

        SetText(desc, descValue);
        return this;
    }

    public ZCommonMessageImageDialog SetButtonText(string buttonTextValue) {
        if (null == buttonText || string.IsNullOrEmpty(buttonTextValue))
            return this;
        SetText(buttonText, buttonTextValue);
        return this;
    }

    public ZCommonMessageImageDialog SetCloseAction(Action closeAction) {
        _closeAction = closeAction;
        return this;
    }

    public ZCommonMessageImageDialog SetDoneAction(Action doneAction) {
        _doneAction = doneAction;
        return this;
    }

    public void OnDone() {
        // OnDone and OnClose pop the same dialog but hand PopDialog different actions, so the done
        // path and the close path can run separate code.
        Singleton<ZUIManager>.Instance.PopDialog(this, _doneAction);
    }

    public override void OnClose() {
        Singleton<ZUIManager>.Instance.PopDialog(this, _closeAction);
    }

    private void SetText(Text text, string val) {
        // Values starting with TID_ are treated as localization keys and resolved by
        // ZLocalizeLabel; any other value is shown as given.
        if (val.StartsWith("TID_")) {
            ZLocalizeLabel.SetText(text, val);
        }
        else {
            text.text = val;
        }
    }

    /// <summary>
    /// Clears every label, the sprite override and both actions, so nothing set earlier on this
    /// instance carries into the next Show.
    /// </summary>
    private void Reset() {
        if (null != title)
            title.text = string.Empty;
        if (null != image)
            image.overrideSprite = null;
        if (null != desc)
            desc.text = string.Empty;
        if (null != buttonText)
            buttonText.text = string.Empty;

        _closeAction = null;
        _doneAction = null;
    }
}
