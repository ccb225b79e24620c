/*
 * Fills one reward slot in the daily quest view with an item's icon, amount and, where a name
 * label is wired, its localized title.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainDailyQuestRewardItem : ZComponentBase
{
	public Image imgReward;
	public Text txtNum;
	public Text txtName;

	public void Init(ZTableItem.Entry cfg, int num)
	{
		Sprite sprite = ZResourceManager.Instance.CreateSync<Sprite>(cfg.Icon);
		imgReward.sprite = sprite;
		txtNum.text = num.ToString();
		// The name label is optional on this prefab, so slots without one show only the icon and
		// amount.
		if(txtName != null)
		{
			ZLocalizeLabel.SetText(txtName, cfg.Title);
		}
	}
}
