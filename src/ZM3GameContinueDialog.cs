/*
 * Out-of-moves dialog for a running level. Init picks the price row for the next continue, titles
 * the dialog by time or move mode, and shows the life or move cost, the gem price, an optional
 * extra booster icon, and the progress of each goal. Buying goes through the base OnPurchase.
 * Closing ends the game in normal mode, or reports false to the callback in challenge mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using TaldaVel;

public class ZM3GameContinueDialog : ZM3ContinueBaseDialog
{
    [Serializable]
    public class ExtraItem
    {
        public GameObject extra;
        public Image extraIcon;
    }

    public M3Target[] targets;                          // top three targets
    public GameObject time;                             // time mode
    public GameObject move;                             // move mode
    public ExtraItem extra;
    public Text power;                                  // power number text
    public Text costGem;                                // cost gem text
    public Text title;

    private void Start()
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("m_fail"));
    }

    public override void Init(ZEraseRuntimeData runtime, System.Action<bool> callback)
    {
        base.Init(runtime, callback);

        // Row ids count continues from 1, so a first continue looks up id 1.
        int times = runtime.ContinueTimes + 1;
        TaldaVel.ZMapMode mode = runtime.mode;

        // get configuration by current continue times
        entry = ZTableManager.Instance.GetM3TimesPriceByID(times);
        // force to get last price if current times is not ettached yet
        if (entry == null)
        {
            // Past the last configured continue, the highest id is reused: with rows 1 to 3, a
            // fifth continue is priced like the third.
            List<ZTableM3TimesPrice.Entry> li = ZTableManager.Instance.GetM3TimesPrice().entries;
            int maxId = -1;
            li.ForEach((ZTableM3TimesPrice.Entry e) => {
                if (e.Id > maxId)
                {
                    maxId = e.Id;
                }
            });                                    
            entry = ZTableManager.Instance.GetM3TimesPriceByID(maxId);
        }

        // init title
        string titleTid = "TID_CODE_NO_MORE_STEP";
        if (mode == TaldaVel.ZMapMode.TIME)
        {
            titleTid = "TID_CODE_NO_MORE_TIME";
        }
        ZLocalizeLabel.SetText(title, titleTid);

        // init three button
        // set power
        if (runtime.gameMode == FennoDorMode.NORMAL)
        {
            // Normal levels show the fixed entry life cost as a negative number, and challenge
            // levels show the moves used so far; other modes leave the text unchanged.
            power.text = (-Singleton<FennoDorRuntime>.Instance.GameConfig.EnterLife).ToString();
        }
        else if (runtime.gameMode == FennoDorMode.CHALLENGE)
        {
            power.text = (-runtime.moveUsed).ToString();
        }
        // set cost gem
        costGem.text = entry.CostGem.ToString();
        // set time mode
        time.SetActive(mode == TaldaVel.ZMapMode.TIME);
        // set move mode
        move.SetActive(mode == TaldaVel.ZMapMode.MOVE);
        // set extra item
        bool hasExtraBooster = false;
        // One non-empty extra booster id is enough to show the icon, which comes from the row's
        // ExtraBoosterIcon rather than from that id.
        int extraBoosterCnt = entry._ExtraBoosterCount;
        for (int i = 0; i < extraBoosterCnt; ++i)
        {
            string id = entry.GetExtraBoosterByIndex(i);
            if (!string.IsNullOrEmpty(id))
            {
                hasExtraBooster = true;
                break;
            }
        }
        extra.extra.SetActive(hasExtraBooster);
        if (hasExtraBooster)
        {
            extra.extraIcon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.ExtraBoosterIcon, false);
        }

        // init three goals
        ZLevelTargetData[] ltdArr = runtime.goal.targets;
        // All slots are hidden first so unused ones stay hidden. Goal i then fills slot i, so the
        // goal list must not be longer than targets.
        for (int i = 0; i < targets.Length; ++i)
        {
            targets[i].root.SetActive(false);
        }

        string iconPath = "Match3/Texture/elements/";
        for (int i = 0; i < ltdArr.Length; ++i)
        {
            M3Target m3t = targets[i];
            m3t.root.SetActive(true);
            ZTableM3Goal.Entry tblEntry = ZTableManager.Instance.GetM3GoalByID(ltdArr[i].target);
            if (tblEntry != null && !string.IsNullOrEmpty(tblEntry.Resource))
            {
                m3t.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath + tblEntry.Resource, false);
                m3t.icon.transform.localScale = new Vector3(tblEntry.Scale, tblEntry.Scale, tblEntry.Scale);
            }
            // A finished goal shows its reach mark with no number and skips the rest, so the mark
            // stays on.
            if (ltdArr[i].isFinished())
            {
                m3t.reach.SetActive(true);
                m3t.num.text = string.Empty;
                continue;
            }
            if (ltdArr[i].target == ZLvTarget.COIN)
            {
                // Coin goals display current times ten, so 12 becomes "120"; other goals show
                // "current/need", such as "3/10".
                m3t.num.text = (ltdArr[i].current * 10).ToString();
            }
            else
            {
                m3t.num.text = ltdArr[i].current.ToString() + "/" + ltdArr[i].need.ToString();
            }

            m3t.reach.SetActive(false);
        }
    }

    public override void OnClose()
    {
        if (runtimeData.gameMode == FennoDorMode.NORMAL)
        {
            base.OnClose();
        }
        else if (runtimeData.gameMode == FennoDorMode.CHALLENGE)
        {
            // Challenge mode skips EraseTryEndGame and reports false straight to the callback once
            // the dialog is popped.
            Singleton<ZUIManager>.Instance.PopDialog(this, () => { callback(false); });
        }
    }
}
