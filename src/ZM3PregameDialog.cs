/*
 * Start dialog for a level or weekly challenge. On top of the base setup, it swaps the goal list
 * for a gold panel on coin levels. Play starts the game with the selected boosters and closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;

public class ZM3PregameDialog : ZM3StartBaseDialog
{
    public GameObject targetParent;
    public Text goldTitle;
    public GameObject gold;
    private float lastClickTime;

    public override void Init(TaldaVel.FennoDorMode mode, int id, int index = 0)
    {
        base.Init(mode, id, index);
        gold.SetActive(_isCoinLevel);
        if (_isCoinLevel)
        {
            ZLocalizeLabel.SetText(goldTitle, "TID_CODE_LEVEL", _levelId);
            targetParent.SetActive(false);
        }
    }
    
    public void Play()
    {
        // Taps less than 3 seconds after the last accepted one are ignored, so the start event is
        // not sent twice.
        if (Time.time - lastClickTime > 3f)
        {
            lastClickTime = Time.time;
            if (_mode == FennoDorMode.NORMAL)
            {
                GetEventComp().Send(GameEvents.ErasePlayLevel.Create(_levelId, _eraseMapDatas, GetUsedBoosters()));
            }
            else
            {
                GetEventComp().Send(GameEvents.ErasePlayChallenge.Create(_stageId, _stageLevelindex, _eraseMapDatas, GetUsedBoosters()));
            }
            OnClose();
        }
    }

    public override void InitForDailyTask(int dailyTaskId)
    {
        // Only a dialog already in normal mode reacts, and it then reloads with the player's
        // current level.
        if (_mode == FennoDorMode.NORMAL)
        {
            base.InitForDailyTask(dailyTaskId);
            int curLevelId = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
            Init(FennoDorMode.NORMAL, curLevelId, 0);
        }
    }
}
