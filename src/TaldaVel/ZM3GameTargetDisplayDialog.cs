/*
 * Shows a level's goals before play. Init hides every section, then builds either the coin-level
 * view or the normal target list. On a normal level, and on a coin level where multipliers are not
 * offered, _autoContinue makes the dialog close itself once its appear animation ends. When
 * multipliers are offered, the dialog waits for X1, X2 or X3. X2 and X3 spend gems through an
 * event before sending the gold multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
public class ZM3GameTargetDisplayDialog : FennoDorDialogBase {
    public M3Target[] targets;

    public GameObject normalLevelRoot;
    public GameObject gemIcon;
    public GameObject[] btnX;
    public Text[] gemText;

    public Text coinDescText;

    public GameObject coinLevelRoot;

    private bool _isEditor;

    private bool _isCoinLevel;

    private bool _autoContinue;

    string iconPath = "Match3/Texture/elements/";

    public void Init(TaldaVel.ZEraseRuntimeData eraseRuntimeData, bool isEditor)
    {
        // In editor mode X2 and X3 skip payment and behave like X1.
        _isEditor = isEditor;

        _isCoinLevel = eraseRuntimeData.goal.IsCoinGoal;

        normalLevelRoot.SetActive(false);
        coinLevelRoot.SetActive(false);
        gemIcon.SetActive(false);

        if (_isCoinLevel)
        {
            InitCoinLevel(eraseRuntimeData.levelId);
        }
        else
        {
            InitNormalLevel(eraseRuntimeData);
        }
    }

    private void InitCoinLevel(int levelId)
    {
        gemIcon.SetActive(true);
        coinLevelRoot.SetActive(true);

        var gameConfig = ZTableManager.Instance.GetGameConfigByID(1);

        // Multiplier buttons appear only from the configured start level onward.
        bool showX2 = levelId >= gameConfig.M3CoinLevelMultiplyStart;

        // There is one more button than there are configured ratios, because X1 is free. For
        // example, 2 ratios give buttons 0 to 2, and gemText[0] and gemText[1] hold the prices for
        // buttons 1 and 2.
        int levelCount = gameConfig._M3CoinLevelMultiplyRatioCount + 1;

        if (showX2)
        {
            ZLocalizeLabel.SetText(coinDescText, "TID_UI_MULTIPLY_COINS_DESC_2");
        }
        else
        {
            ZLocalizeLabel.SetText(coinDescText, "TID_UI_MULTIPLY_COINS_DESC");
        }

        for (int i = 0; i < levelCount; i++)
        {
            if (showX2)
            {
                // Button 0 (X1) has no price label, so button i uses gemText[i - 1].
                if (i != 0)
                {
                    gemText[i - 1].text = gameConfig.GetM3CoinLevelMultiplyGemByIndex(i - 1).ToString();
                }
                btnX[i].SetActive(true);
            }
            else
            {
                btnX[i].SetActive(false);
            }
        }

        // Without multiplier buttons there is nothing to click, so the dialog continues on its
        // own.
        _autoContinue = !showX2;
    }

    private void InitNormalLevel(TaldaVel.ZEraseRuntimeData eraseRuntimeData)
    {
        normalLevelRoot.SetActive(true);

        var ts = eraseRuntimeData.goal.targets;
        for (int i = 0; i < targets.Length; i++)
        {
            // Slots beyond the goal's target count are hidden. Goals with more targets than slots
            // show only the first targets.Length of them.
            if(i < ts.Length)
            {
                targets[i].root.gameObject.SetActive(true);
                targets[i].num.text = ts[i].need.ToString();
                ZTableM3Goal.Entry entry = ZTableManager.Instance.GetM3GoalByID(ts[i].target);
                targets[i].icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath + entry.Resource, false);
                targets[i].icon.transform.localScale = new Vector3(entry.Scale, entry.Scale, entry.Scale);
            }
            else
            {
                targets[i].root.gameObject.SetActive(false);
            }
        }

        _autoContinue = true;
    }

    /// <summary>
    /// Runs after the appear animation and closes the dialog only when no choice is needed.
    /// </summary>
    protected override void OnAppearFinished()
    {
        if (_autoContinue)
        {
            OnClose();
        }
    }

    public void OnClickX1()
    {
        GetEventComp().Send(GameEvents.GoldMultiply.Create(1));
        OnClose();
    }

    public void OnClickX2()
    {
        var gameConfig = ZTableManager.Instance.GetGameConfigByID(1);
        // X2 costs the gem price at index 0, and X3 the price at index 1.
        int need = gameConfig.GetM3CoinLevelMultiplyGemByIndex(0);
        if (_isEditor)
        {
            OnClickX1();
            return;
        }

        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, need, (bool succcess) =>
        {
            // On failure the dialog stays open, so the player can still pick another option.
            if (!succcess)
            {
                return;
            }
            GetEventComp().Send(GameEvents.PlaySound.Create("ui_purchase", 1.0f));
            GetEventComp().Send(GameEvents.GoldMultiply.Create(2));
            OnClose();
        }, "coin_level_x2"));
    }

    public void OnClickX3()
    {
        var gameConfig = ZTableManager.Instance.GetGameConfigByID(1);
        int need = gameConfig.GetM3CoinLevelMultiplyGemByIndex(1);
        if (_isEditor)
        {
            OnClickX1();
            return;
        }

        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, need, (bool succcess) =>
        {
            if (!succcess)
            {
                return;
            }
            GetEventComp().Send(GameEvents.PlaySound.Create("ui_purchase", 1.0f));
            GetEventComp().Send(GameEvents.GoldMultiply.Create(3));
            OnClose();
        }, "coin_level_x3"));
    }
}
}
