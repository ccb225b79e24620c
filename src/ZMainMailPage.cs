/*
 * Owns the list of inbox mails and the rules for consuming them. Init must run before Start,
 * because Start sizes the scrolling list from the mails and reports all of their ids as read. Rows
 * call ConsumeMail for one mail, and OnCollectAll tries every mail. Both go through
 * CheckAndConsumeMail, which refuses mails with unknown items or energy over the limits, shows
 * reward dialogs for furniture and removes accepted mails from the list. The _energyCount and
 * _hasHint fields are batch state that the two entry points reset before each run and that
 * CheckAndConsumeMail reads and updates across the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SuperScrollView;
using UnityEngine.UI;

public class ZMainMailPage : ZComponentBase
{
    public GameObject root;
    public GameObject selectRoot;
    public GameObject unselectRoot;
    public LoopListView2 listView;
    public GameObject redPoint;
    public GameObject numRoot;
    public Text numLabel;
    public GameObject emptyObject;

    /// <summary>
    /// The list passed to Init is kept as given and GetMails returns that same list, so removals
    /// here show in the caller's reference too.
    /// </summary>
    private List<ZJson.Mail> _mails;

    /// <summary>
    /// Friend energy accepted so far in the current batch; it counts toward both limits before
    /// being added to the user's daily total.
    /// </summary>
    private int _energyCount;

    /// <summary>
    /// Keeps a batch to at most one full-energy or daily-limit tip, however many mails are refused.
    /// </summary>
    private bool _hasHint;

    public void Init(List<ZJson.Mail> list)
    {
        _mails = list;

        UpdateNumber();
    }

    public List<ZJson.Mail> GetMails()
    {
        return _mails;
    }

    public void Select()
    {
        selectRoot.SetActive(true);
        unselectRoot.SetActive(false);
        root.SetActive(true);
        // Opening the page clears the red point without marking anything read here; UpdateNumber
        // may show it again.
        redPoint.SetActive(false);
    }

    public void Unselect()
    {
        selectRoot.SetActive(false);
        unselectRoot.SetActive(true);
        root.SetActive(false);
    }

    private bool HasNewMail()
    {
        var mailData = FennoDorRuntime.Instance.userData.userMailData;

        // Any mail whose id is not yet in the user's read set counts as new.
        foreach (var mail in _mails)
        {
            if (!mailData.IsReadId(mail.id))
            {
                return true;
            }
        }

        return false;
    }

    private void Start()
    {
        listView.InitListView(_mails.Count, OnGetItemByIndex);

        // Every mail present when the page starts is reported as read in one event.
        GetEventComp().Send(GameEvents.MailRead.Create(GetIds()));
    }

    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        // Out-of-range indexes return null, which the list view takes as no item at that index.
        if (index < 0 || index >= _mails.Count)
        {
            return null;
        }

        var data = _mails[index];
        var item = listView.NewListViewItem("item1");
        var controller = item.GetComponent<ZMainMailItem>();

        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // Init runs on every fetch, not only on first creation, because the list view reuses item
        // objects for different mails.
        controller.Init(data, this);

        return item;
    }

    private List<string> GetIds()
    {
        return (from mail in _mails select mail.id).ToList();
    }

    public bool CheckUnknownItem(ZJson.Mail mail)
    {
        // A mail without data or rewards has nothing unknown and passes this check.
        if (mail.content.data == null || mail.content.data.rewards == null)
        {
            return false;
        }

        var rewards = mail.content.data.rewards;
        foreach (var reward in rewards)
        {
            // Any reward whose id has no table entry makes the whole mail count as unknown.
            var itemCfg = ZTableManager.Instance.GetItemByID(reward.itemId);
            if (itemCfg == null)
            {
                return true;
            }
        }

        return false;
    }

    private bool CheckAndConsumeMail(ZJson.Mail mail)
    {
        // Mails with unknown items are never consumed and stay in the list.
        if (CheckUnknownItem(mail))
        {
            return false;
        }

        var rewards = mail.content.data != null ? mail.content.data.rewards : null;

        if (mail.content.type == "friend_energy")
        {
            if (rewards != null && rewards.Count > 0)
            {
                // The limits come from game config row 1.
                var gameConfigCfg = ZTableManager.Instance.GetGameConfigByID(1);
                var maxEnergy = gameConfigCfg.MaxEnergy;
                var energyData = FennoDorRuntime.Instance.userData.energyData;
                var mailEnergy = rewards[0].itemCount;
                var maxMailEnergy = gameConfigCfg.FriendEverydayEnergyLimit;
                var todayReceivedEnergy = FennoDorRuntime.Instance.userData.userMailData.todayReceivedEnergy;

                // The full check uses current energy plus this batch's earlier mails, before this
                // mail's own amount is counted.
                if (energyData.curValue + _energyCount >= maxEnergy)
                {
                    if (!_hasHint)
                    {
                        GetEventComp().Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_UI_ENERGY_IS_FULL")));
                        _hasHint = true;
                    }
                    return false;
                }
                else
                {
                    // 每日领取上限
                    if (todayReceivedEnergy + _energyCount + mailEnergy > maxMailEnergy)
                    {
                        if (!_hasHint)
                        {
                            GetEventComp().Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_UI_FRIEND_ENERGY_IS_LIMITED")));
                            _hasHint = true;
                        }
                        return false;
                    }

                    // Only the batch counter grows here; the user's daily total is updated by the
                    // caller after the batch.
                    _energyCount += mailEnergy;
                }
            }
        }
        else
        {
            bool isFurnitureGroup = false;
            // Only the first reward is inspected; the out parameter tells whether that item is a
            // furniture group or a single piece of furniture.
            if (rewards != null && rewards.Count > 0
            && FennoDorTableTools.IsItemFurnitureOrGroup(rewards[0].itemId, out isFurnitureGroup)
            )
            {
                if (isFurnitureGroup)
                {
                    // Coin syncing is paused before the coin reward dialog is shown.
                    GetEventComp().Send(GameEvents.UserResSyncPause.Create(ZUserData.ItemType.COIN));

                    var coinCount = ZTableManager.Instance.GetGameConfigByID(1).MailFurnitureExchangeCoin;
                    var getRewardDialog = ZCommonGetRewardDialog.Show(ZUserData.ItemType.COIN, coinCount, false);
                    ZLocalizeLabel.SetText(getRewardDialog.messageLabel, "TID_UI_MAIL_FURNITURE_COMMON_REWARD_DESC");
                }
                else
                {
                    var dialog = ZUIManager.Instance.PushDialog("Main_Monthly_Reward_Dialog") as ZMainMonthlyRewardDialog;
                    dialog.Init(rewards[0].itemId, null, true);
                }
            }
        }

        // Reaching this point accepts the mail, including friend energy mails with no rewards and
        // mails of any other type.
        _mails.Remove(mail);

        return true;
    }

    public void ConsumeMail(ZJson.Mail mail)
    {
        // Resetting the batch state lets a single consumption show its tip again and count energy
        // from zero.
        _energyCount = 0;
        _hasHint = false;

        if (CheckAndConsumeMail(mail))
        {
            if (_energyCount > 0)
            {
                FennoDorRuntime.Instance.userData.userMailData.todayReceivedEnergy += _energyCount;
            }

            GetEventComp().Send(GameEvents.MailConsumeOne.Create(mail.id));
            // The list view is resized to the remaining mails and its shown rows redrawn, because
            // the removed mail shifts later indexes.
            listView.SetListItemCount(_mails.Count, false);
            listView.RefreshAllShownItem();

            UpdateNumber();
        }
    }

    private void UpdateNumber()
    {
        // An empty list hides the count and red point and shows the empty placeholder.
        if (_mails.Count == 0)
        {
            numRoot.SetActive(false);
            redPoint.SetActive(false);
            emptyObject.SetActive(true);
        }
        else
        {
            numLabel.text = _mails.Count.ToString();
            redPoint.SetActive(HasNewMail());
            numRoot.SetActive(true);
            emptyObject.SetActive(false);
        }
    }

    public void OnCollectAll()
    {
        _energyCount = 0;
        _hasHint = false;

        var ids = new List<string>();
        // Walking backwards keeps the indexes of unvisited mails valid while CheckAndConsumeMail
        // removes accepted ones from the list.
        for (var i = _mails.Count - 1; i >= 0; i--)
        {
            var mail = _mails[i];
            if (CheckAndConsumeMail(mail))
            {
                ids.Add(mail.id);
            }
        }

        // When no mail was accepted, nothing is sent and the view is left as it was.
        if (ids.Count > 0)
        {
            if (_energyCount > 0)
            {
                FennoDorRuntime.Instance.userData.userMailData.todayReceivedEnergy += _energyCount;
            }

            GetEventComp().Send(GameEvents.MailConsume.Create(ids));
            listView.SetListItemCount(_mails.Count, false);
            listView.RefreshAllShownItem();

            UpdateNumber();
        }
    }
}
