/*
 * Sets up the continue dialog for a gold level from the current runtime. It looks up the price row
 * for the next continue and shows its gem cost. It shows the extra-booster icon only when that row
 * has a non-empty booster tag. It then turns on exactly one of three gold multiplier markers. The
 * row is stored in the inherited entry field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TaldaVel;

public class FennoDorGoldLevelAddTimeDialog : ZM3ContinueBaseDialog
{
    public GameObject goldX1;
    public GameObject goldX2;
    public GameObject goldX3;
    public Text costGem;
    public Image extra;
    public GameObject extraRoot;

    public override void Init(ZEraseRuntimeData runtime, System.Action<bool> callback)
    {
        base.Init(runtime, callback);

        // The row id is one past the continues already used, so a run that has continued twice
        // asks for row 3.
        var id = runtime.ContinueTimes + 1;
        var mode = runtime.mode;
        entry = ZTableManager.Instance.GetM3TimesPriceByID(id);
        // When no row exists for that id, the row with the highest Id is used. With rows 1 to 5
        // and id 7, row 5 is used.
        if (entry==null)
        {
            var entrys = ZTableManager.Instance.GetM3TimesPrice().entries;
            int maxId = -1;
            entrys.ForEach((ZTableM3TimesPrice.Entry e) =>
            {
                if (e.Id > maxId)
                {
                    maxId = e.Id;
                }
            });
            entry = ZTableManager.Instance.GetM3TimesPriceByID(maxId);
        }
        costGem.text = "" + entry.CostGem;

        var showExtraIcon = false;
        // The loop stops at the first non-empty tag, since one is enough to show the icon.
        for (int i = 0; i < entry._ExtraBoosterCount; i++)
        {
            var extraTag = entry.GetExtraBoosterByIndex(i);
            if (!string.IsNullOrEmpty(extraTag))
            {
                showExtraIcon = true;
                break;
            }
        }
        extraRoot.SetActive(showExtraIcon);
        if (showExtraIcon)
        {
            extra.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.ExtraBoosterIcon);
        }

        goldX1.SetActive(false);
        goldX2.SetActive(false);
        goldX3.SetActive(false);
        // Only 1 and 2 have their own marker; any other value, such as 0 or 4, shows the X3
        // marker.
        if (runtime.glodMultiply==1)
        {
            goldX1.SetActive(true);
        }else if (runtime.glodMultiply==2)
        {
            goldX2.SetActive(true);
        }else
        {
            goldX3.SetActive(true);
        }
    }
}
