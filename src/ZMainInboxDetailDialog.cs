/*
 * Detail dialog for one inbox mail. Init receives the list row and the mail and fills the title
 * and message through the row's SetLableString. It then clones an item template once for each
 * reward, and the button text reads confirm or collect depending on whether there are rewards.
 * When the mail holds items this client's table doesn't know, the dialog is opened with
 * needUpdate. Then the main button reads update and opens the shop link instead of collecting;
 * otherwise collecting goes back through the row, so the mail page does the actual consumption.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainInboxDetailDialog : FennoDorDialogBase
{
    public Text titleLabel;
    public Text messageLabel;
    public Text buttonLabel;
    public GameObject itemPrefab;
    public GameObject itemRoot;

    /// <summary>
    /// buttonText and buttonLabel are separate labels: InitItems sets buttonText, and Init sets
    /// buttonLabel only when an update is needed.
    /// </summary>
    public Text buttonText;

    private ZJson.Mail _mail;
    private ZMainMailItem _mailItem;
    private bool _needUpdate;

    public void Init(ZMainMailItem mailItem, ZJson.Mail mail, bool needUpdate)
    {
        _mail = mail;
        _mailItem = mailItem;
        _needUpdate = needUpdate;

        var content = (ZJson.MailContent)mail.content;

        mailItem.SetLableString(titleLabel, content.title, content.title_id, content.title_params);
        mailItem.SetLableString(messageLabel, content.message, content.message_id, content.message_params);

        InitItems();

        // InitItems runs first, so this update label is applied after the collect or confirm text.
        if (needUpdate)
        {
            ZLocalizeLabel.SetText(buttonLabel, "TID_UI_UPDATE");
        }
    }

    private void InitItems()
    {
        // The prefab acts as a hidden template whose clones sit beside it under the same parent.
        itemPrefab.SetActive(false);

        // A null data block, a null reward list and an empty one are all treated as "no rewards":
        // the item area is hidden and the button only confirms.
        if (_mail.content.data == null || _mail.content.data.rewards == null || _mail.content.data.rewards.Count == 0)
        {
            itemRoot.SetActive(false);

            ZLocalizeLabel.SetText(buttonText, "TID_UI_MAIL_DETAIL_CONFIRM");

            return;
        }

        ZLocalizeLabel.SetText(buttonText, "TID_UI_MAIL_DETAIL_COLLECT");

        var rewards = _mail.content.data.rewards;
        for (var i = 0; i < rewards.Count; i++)
        {
            var reward = rewards[i];

            AddItem(reward.itemId, reward.itemCount);
        }
    }

    private void AddItem(int itemId, int count)
    {
        var go = Instantiate(itemPrefab, itemPrefab.transform.parent, false);

        go.SetActive(true);

        // Each clone must have children named "Text" and "Image"; here the icon sits on the child,
        // not on the clone's root.
        var text = go.transform.Find("Text").GetComponent<Text>();

        text.text = "x" + count;

        var image = go.transform.Find("Image").GetComponent<Image>();
        var cfg = ZTableManager.Instance.GetItemByID(itemId);
        if (cfg != null)
        {
            var sprite = ZResourceManager.Instance.CreateSync<Sprite>(cfg.Icon);
            if (sprite != null)
            {
                image.overrideSprite = sprite;
            }
        }
        else
        {
            // An unknown item id clears the override, so the clone shows the prefab's base sprite.
            image.overrideSprite = null;
        }
    }

    public void OnCollect()
    {
        if (_needUpdate)
        {
            // With needUpdate the dialog stays open and nothing is collected.
            Application.OpenURL(FennoDorConfig.ShopUpdateUrl);
        }
        else
        {
            // Collection goes through the row, which hands the mail to its page; the dialog closes
            // whether or not the page accepted the mail.
            _mailItem.OnCollect();
            OnClose();
        }
    }
}
