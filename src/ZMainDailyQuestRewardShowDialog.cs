/*
 * Previews a daily chest's rewards without claiming them. It builds the same distinct-item reward
 * list as the collect dialog, clones the template for each item, and shows one of two plus-sign
 * objects depending on the reward count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZMainDailyQuestRewardShowDialog : FennoDorDialogBase
{
    public ZMainDailyQuestRewardItem rewardTemplate;
    public GameObject goPlus1;
    public GameObject goPlus2;
    List<ZMainDailyQuestRewardItem> _rewardItems = new List<ZMainDailyQuestRewardItem>();



    public void Init(ZTableQuestActivityReward.Entry cfg)
    {
        GameUtils.SetVisible(rewardTemplate, rewardTemplate.gameObject, false);
        Dictionary<int, int> rewards = new Dictionary<int, int>();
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
            // Without a false second argument, SetParent keeps the world transform while
            // reparenting. That is why the local scale is reset to one afterwards.
            quesItem.transform.SetParent(rewardTemplate.transform.parent);
            quesItem.transform.localPosition = rewardTemplate.transform.localPosition;
            quesItem.transform.localScale = Vector3.one;
            GameUtils.SetVisible(quesItem, quesItem.gameObject, true);
            _rewardItems.Add(quesItem);
        }
        goPlus1.SetActive(false);
        goPlus2.SetActive(false);
        // Two rewards show goPlus1 and three show goPlus2. Zero or one reward leaves both hidden.
        if (rewards.Keys.Count == 2)
        {
            goPlus1.SetActive(true);
        }
        else if (rewards.Keys.Count == 3)
        {
            goPlus2.SetActive(true);
        }
    }
}
