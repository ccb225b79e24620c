/*
 * Lists a daily chest's rewards and claims them. Init hides the template and clones it once per
 * distinct reward item. OnClaim sends ClaimDailyTaskChest with the stored config id and then
 * closes, so Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZMainDailyQuestRewardCollectDialog : FennoDorDialogBase
{
    public ZMainDailyQuestRewardItem rewardTemplate;
    ZTableQuestActivityReward.Entry _cfg;
    List<ZMainDailyQuestRewardItem> _rewardItems = new List<ZMainDailyQuestRewardItem>();
    public void Init(ZTableQuestActivityReward.Entry cfg)
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_daily_activity_reward"));
        _cfg = cfg;
        GameUtils.SetVisible(rewardTemplate, rewardTemplate.gameObject, false);
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        // Reads the config's three reward slots and skips counts of zero or less. Keys are item
        // ids, so if two slots share an item, the later count replaces the earlier one: slots (5,
        // 10) and (5, 3) give one entry, 5 to 3.
        for (int i = 0; i < 3; i++)
        {
            if (cfg.GetRewardItemNumByIndex(i) > 0)
            {
                rewards[cfg.GetRewardItemByIndex(i)] = cfg.GetRewardItemNumByIndex(i);
            }
        }
        foreach (var key in rewards.Keys)
        {
            ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(key);
            ZMainDailyQuestRewardItem quesItem = Instantiate<ZMainDailyQuestRewardItem>(rewardTemplate);
            quesItem.Init(item, rewards[key]);
            quesItem.transform.SetParent(rewardTemplate.transform.parent, false);
            quesItem.transform.localPosition = rewardTemplate.transform.localPosition;
            GameUtils.SetVisible(quesItem, quesItem.gameObject, true);
            _rewardItems.Add(quesItem);
        }
    }

    public void OnClaim()
    {
        Debug.LogWarning("Not claim implementation");

        FennoDorEventComponent eventComp = GetEventComp();
        eventComp.Send(GameEvents.ClaimDailyTaskChest.Create(_cfg.Id));
        OnClose();
    }
}
