/*
 * One row of the inbox list. The mail page's list view calls Init for every row it shows, and Init
 * fills the date, title, sender icon and reward icons. OnButton decides between collecting at once
 * and opening the detail dialog, and both paths end in the page's ConsumeMail. SetLableString is
 * shared with the detail dialog: it turns a mail's literal text, or a localization id with
 * parameters, into a label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ZMainMailItem : ZComponentBase
{
    public Text titleLabel;
    public Image iconImg;
    public Text dateLabel;
    public Text buttonLabel;
    public GameObject itemPrefab;

    private ZJson.Mail _mail;
    private ZMainMailPage _page;

    public void Init(ZJson.Mail mail, ZMainMailPage page)
    {
        _mail = mail;
        _page = page;

        var content = (ZJson.MailContent)mail.content;

        // The created timestamp is converted to local time and shown as a short date in the
        // device's culture.
        var time = ZTimeUtils.TimeStampToLocalTime(_mail.createdTime);
        dateLabel.text = time.ToShortDateString();

        InitItems();

        // Friend energy mails get a fixed localized title filled with the sender's name instead of
        // the mail's own title fields.
        if (_mail.content.type == "friend_energy")
        {
            ZLocalizeLabel.SetText(titleLabel, "TID_CODE_INBOX_FRIEND_ENERGY_GET", _mail.content.from.name);
        }
        else
        {
            SetLableString(titleLabel, content.title, content.title_id, content.title_params);
        }
        // Both branches clear the old sprite first, so a recycled row never keeps the previous
        // sender's picture while the new one loads; a mail without a picture passes an empty URL.
        if (!string.IsNullOrEmpty(content.from.img)) {
            iconImg.overrideSprite = null;
            GameUtils.OverrideSpriteByURL(this, iconImg, content.from.img, true);
        }
        else {
            iconImg.overrideSprite = null;
            GameUtils.OverrideSpriteByURL(this, iconImg, string.Empty, true);
        }
    }

    private void InitItems()
    {
        itemPrefab.SetActive(false);

        var tform = itemPrefab.transform.parent;
        // Rows are reused by the list view, so clones left by an earlier Init are removed from the
        // end until one child, the first, remains. DestroyImmediate is needed because Destroy
        // waits until the end of the frame, so childCount would not drop and the loop would not
        // end.
        while (tform.childCount > 1)
        {
            DestroyImmediate(tform.GetChild(tform.childCount - 1).gameObject);
        }

        // Unlike the detail dialog, an empty list here just adds no clones and changes no other
        // state.
        if (_mail.content.data == null || _mail.content.data.rewards == null)
        {
            return;
        }

        var rewards = _mail.content.data.rewards;
        for (var i = 0; i < rewards.Count; i++)
        {
            var reward = rewards[i];

            AddItem(reward.itemId, reward.itemCount);
        }
    }

    private void AddItem(int itemId, int count)
    {
        var itemCfg = ZTableManager.Instance.GetItemByID(itemId);
        var go = Instantiate(itemPrefab, itemPrefab.transform.parent, false);

        go.SetActive(true);

        var text = go.transform.Find("Text").GetComponent<Text>();

        text.text = "x" + count;

        // In this prefab the icon Image is on the clone's root, unlike the detail dialog's "Image"
        // child.
        var image = go.GetComponent<Image>();
        if (itemCfg != null)
        {
            var sprite = ZResourceManager.Instance.CreateSync<Sprite>(itemCfg.Icon);
            if (sprite != null)
            {
                image.overrideSprite = sprite;
            }
        }
        else
        {
            image.overrideSprite = null;
        }
    }

    public void OnButton()
    {
        // Unknown items only produce a tip here; the code still goes on, and the page later
        // refuses to consume such a mail.
        var needUpdate = _page.CheckUnknownItem(_mail);
        if (needUpdate)
        {
            var hint = ZLocalizationManager.Instance.Translate("TID_CODE_MAIL_UPDATE_NEED");

            GetEventComp().Send(GameEvents.PromptShowTip.Create(hint));
        }

        // A mail with neither literal message text nor a message id has nothing to read, so it is
        // collected at once; anything else opens the detail dialog.
        if (string.IsNullOrEmpty(_mail.content.message) && string.IsNullOrEmpty(_mail.content.message_id))
        {
            OnCollect();
        }
        else
        {
            var dialog = ZUIManager.Instance.PushDialog("Main_Inbox_Detail_Dialog") as ZMainInboxDetailDialog;

            dialog.Init(this, _mail, needUpdate);
        }
    }

    /// <summary>
    /// A non-empty literal string always wins over the localization id.
    /// </summary>
    public void SetLableString(Text label, string str, string strTid, JSONObject tidParams)
    {
        if (!string.IsNullOrEmpty(str))
        {
            label.text = str;
        }
        else if (tidParams != null && tidParams.IsObject)
        {
            // Parameters are expected under the field "p" as an array. With one element it is
            // passed as its string form; with several the JSON values themselves go in an object
            // array. Without the field, with a non-array or with an empty array, the id is
            // localized with no parameters.
            var list = tidParams.GetField("p");
            if (list != null && list.IsArray && list.Count > 0)
            {
                if (list.Count == 1)
                {
                    ZLocalizeLabel.SetText(label, strTid, list[0].ToString());
                }
                else
                {
                    var objs = new object[list.Count];
                    for (var i = 0; i < list.Count; i++)
                    {
                        objs[i] = list[i];
                    }
                    ZLocalizeLabel.SetText(label, strTid, objs);
                }
            }
            else
            {
                ZLocalizeLabel.SetText(label, strTid);
            }
        }
        else
        {
            ZLocalizeLabel.SetText(label, strTid);
        }
    }

    /// <summary>
    /// The page decides whether the mail can be consumed; this row does not check the result.
    /// </summary>
    public void OnCollect()
    {
        _page.ConsumeMail(_mail);
    }
}
