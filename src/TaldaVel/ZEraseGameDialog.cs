/*
 * Drives the in-game HUD of the erase match-3 mode: remaining moves or time, level goals, coin
 * count, energy bar, booster buttons and the booster guide masks. Init binds it to a
 * ZEraseMapController and subscribes to the runtime's move and energy events, and Start, which
 * needs Init to have run first, then listens for gold-multiplier, add-move and goal-progress
 * events and builds the booster buttons. Goal counters are kept as separate display numbers that
 * are counted down one event at a time, so the HUD can trail the runtime's goal data. Move and
 * time gains are animated from a value captured just before the runtime changes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    public class ZEraseGameDialog : FennoDorDialogBase
    {
        //table
        public GameObject left;
        public GameObject normal;
        public GameObject challenge;
        public Text levelLabel;
        public Text stageLabel;
        public GameObject moveFlag;
        public GameObject timeFlag;
        public RectTransform mapArea;
        public Text limitLabelMove;
        public Text limitLabelTime;
        public Text challengeMove;
        public Text challengeUsedMove;
        public GameObject fxMove;
        /// <summary>
        /// Holds the per-goal slots; it is hidden on coin-goal levels, where coinTarget is shown
        /// instead.
        /// </summary>
        public GameObject targetGrid;

        //target 实时显示表现
        public M3Target[] targetsRealTime;
        //金币
        public GameObject coinTarget;
        public Text coinText;
        public GameObject[] goldMuls;
        //能量
        public GameObject energyRoot;
        public GameObject energyLocked;
        public Animation eneryAni;
        public Image energy;
        //道具
        public Transform boosterGrid;
        public ZM3BoosterBtn boosterTemplate;
        /// <summary>
        /// Buttons created from boosterTemplate, one per booster entry whose id starts with "in",
        /// kept in Order sequence.
        /// </summary>
        private List<ZM3BoosterBtn> boosterBtnList = new List<ZM3BoosterBtn>();
        public ZIntroMask mask;
        public RectTransform maskArea;
        public ZM3BoosterGuidPage guidPage;
        public Text energyValue;
        public GameObject energyPrepareEffect;
        public Animation energyAnim;
        /// <summary>
        /// Seconds between starting the energy prepare animation and hiding its object.
        /// </summary>
        public readonly float ENERGY_PREPARE_TIME = 0.4f;


        /// <summary>
        /// Inspector config that names which booster button or sub-button gets intro highlight
        /// components and which intro steps they bind to.
        /// </summary>
        public BoosterHightlightCfg[] introHighlights;


        private ZEraseRuntimeData _runtime;
        private ZEraseMapController _controller;
        /// <summary>
        /// When true, regaining the top of the dialog stack does not resume the controller.
        /// </summary>
        private bool _boosterButtonPressed = false;
        private Canvas canvas;
        /// <summary>
        /// Count of coin events shown so far; the label shows it multiplied by 10.
        /// </summary>
        private int _coinLevelDisplayNum;
        /// <summary>
        /// Value the moves/time label should animate from; -1 means no animation is pending and the
        /// label is set directly.
        /// </summary>
        private int from = -1;

        /// <summary>
        /// 打开设置次数
        /// </summary>
        private int openSettingTimes;

        /// <summary>
        /// Id of the booster in use; OnMask finishes it when the mask is tapped.
        /// </summary>
        public string boosterId
        {
            get; set;
        }

        public ZEraseMapController controller
        {
            get { return _controller; }
        }

        void Start()
        {

            FennoDorEventComponent eventComponent = GetEventComp();
            // Only the badge for the current multiplier stays on; multiplier n picks goldMuls[n -
            // 1], so values must run from 1 to goldMuls.Length.
            eventComponent.Listen<GameEvents.GoldMultiply>(evt =>
            {
                for (var i = 0; i < goldMuls.Length; i++)
                {
                    goldMuls[i].SetActive(false);
                }
                _runtime.glodMultiply = evt.multiply;
                goldMuls[evt.multiply - 1].SetActive(true);
            });

            // Captures the value before the runtime adds moves or time, so the MoveChangeEvent
            // that follows animates from it (time is rounded up, e.g. 12.3 s gives 13).
            eventComponent.Listen<GameEvents.AddMoveOrTime>(evt =>
            {
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    from = _runtime.moveLeft;
                }
                else if (_runtime.mode == ZMapMode.TIME)
                {
                    from = Mathf.CeilToInt(_runtime.timeLeft);
                }
            });

            eventComponent.Listen<GameEvents.EraseIncreaseTargetDisplay>(evt =>
            {
                IncreaseTargetDisplay(evt.target);
            });

            InitBooster();

            CheckUnlockEnergy();
        }

        public void Init(ZEraseMapController controller)
        {
            boosterTemplate.gameObject.SetActive(false);
            _controller = controller;
            _runtime = controller.eraseRuntime;
            _runtime.MoveChangeEvent += MoveChanged;
            _runtime.EnergyScoreUpdateEvent += UpdateEnergy;

            normal.SetActive(_runtime.gameMode == FennoDorMode.NORMAL);
            challenge.SetActive(_runtime.gameMode == FennoDorMode.CHALLENGE);

            limitLabelMove.gameObject.SetActive(_runtime.mode == ZMapMode.MOVE);
            limitLabelTime.gameObject.SetActive(_runtime.mode == ZMapMode.TIME);

            UpdateNewLevel();

            left.SetActive(true);

            moveFlag.SetActive(_runtime.mode == ZMapMode.MOVE);
            timeFlag.SetActive(_runtime.mode == ZMapMode.TIME);

            guidPage.gameObject.SetActive(false);

            if (_runtime.gameMode == FennoDorMode.NORMAL)
            {
                ZLocalizeLabel.SetText(levelLabel, "TID_CODE_LEVEL", _runtime.levelId);
            }
            else if (_runtime.gameMode == FennoDorMode.CHALLENGE)
            {
                ZLocalizeLabel.SetText(stageLabel, "TID_CODE_STAGE_NUM", _runtime.stageId);
            }
        }

        /// <summary>
        /// With init true it sets up the first look; with false it plays the unlock animation.
        /// Outside the editor the animation plays only once per user: on the non-init pass the
        /// PlayerPrefs flag "energyItem" + user id is set to 1. Example: on the first level at or
        /// above M3EnergyOpenLevel, Start shows the lock, closing the target dialog plays the
        /// unlock animation and writes the flag, and on later levels the flag makes condition
        /// false, so the lock stays hidden because energy is enabled. Below that level the lock
        /// stays shown.
        /// </summary>
        private void CheckUnlockEnergy(bool init = true)
        {
            int level = _runtime.levelId;

            bool enableEnergy = _controller.isEditor ? true : level >= ZTableManager.Instance.GetGameConfigByID(1).M3EnergyOpenLevel;


            bool condition = enableEnergy;

            if (_controller.isEditor)
            {
                condition = true;
            }
            else
            {
                string key = "energyItem" + Singleton<FennoDorRuntime>.Instance.userData.GetUserId();
                condition = enableEnergy && PlayerPrefs.GetInt(key, 0) == 0;

                if (condition && !init)
                {
                    PlayerPrefs.SetInt(key, 1);
                }
            }

            if (condition)
            {
                if (init)
                {
                    energyLocked.SetActive(true);
                }
                else
                {
                    eneryAni.Play("Game_energy_unlock");
                }
            }
            else
            {
                energyLocked.SetActive(!enableEnergy);
            }
        }

        /// <summary>
        /// Refreshes the moves/time label, rebuilds the goal slots and retweens the energy bar from
        /// the current runtime values.
        /// </summary>
        public void UpdateNewLevel()
        {
            MoveChanged();
            InitTarget();
            UpdateEnergy();
        }

        /// <summary>
        /// The goal overview dialog is pushed on top of this one; once it closes, the energy unlock
        /// check runs, the close event is sent and the callback is called.
        /// </summary>
        public void AppearWithTargetDisplay(Action callback)
        {
            Appear(null);

            ZM3GameTargetDisplayDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Target_Display_Dialog", null) as ZM3GameTargetDisplayDialog;
            dialog.Init(_runtime, _controller.isEditor);
            dialog.ClosedEvent += () =>
            {
                // Unity's null check skips the work if this dialog was destroyed before the
                // overview dialog closed.
                if (this != null)
                {
                    CheckUnlockEnergy(false);
                    GetEventComp().Send(GameEvents.GameTargetDisplayDialogClosed.Create());
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            };
        }


        /// <summary>
        /// Buttons are reused by index and only created when the list is shorter than the number of
        /// "in" entries; each button is then matched against every introHighlights entry with the
        /// same booster name before its Init runs.
        /// </summary>
        private void InitBooster()
        {
            var list = ZTableManager.Instance.GetBooster().entries;
            List<ZTableBooster.Entry> list_in = new List<ZTableBooster.Entry>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Id.StartsWith("in"))
                {
                    list_in.Add(list[i]);
                }
            }
            // Sorts ascending by Order, e.g. Order 3, 1, 2 becomes 1, 2, 3, which fixes the button
            // order in the grid.
            list_in.Sort((A, B) => { return A.Order - B.Order; });
            for (int i = 0; i < list_in.Count; i++)
            {
                if (i >= boosterBtnList.Count)
                {
                    GameObject go = GameObject.Instantiate(boosterTemplate.gameObject, boosterGrid) as GameObject;
                    ZM3BoosterBtn btn = go.GetComponent<ZM3BoosterBtn>();
                    go.gameObject.SetActive(true);
                    boosterBtnList.Add(btn);
                }

                //highlight init
                for (int kk = 0; kk < introHighlights.Length; kk++)
                {
                    if (introHighlights[kk].boosterName == list_in[i].Id)
                    {
                        GameObject gg = null;
                        // TOP uses the button itself, SUB_1 its first sub-booster, and any other
                        // type its second sub-booster.
                        if (introHighlights[kk].type == BoosterPositionType.TOP)
                        {
                            gg = boosterBtnList[i].gameObject;
                        }
                        else if (introHighlights[kk].type == BoosterPositionType.SUB_1)
                        {
                            gg = boosterBtnList[i].GetSubBooster(0);
                        }
                        else
                        {
                            gg = boosterBtnList[i].GetSubBooster(1);
                        }

                        ZIntroHighlight kn = GameUtils.GetOrAddComponent<ZIntroHighlight>(gg);
                        ZIntroTargetButton it = GameUtils.GetOrAddComponent<ZIntroTargetButton>(gg);
                        List<string> steps = new List<string>();
                        foreach (var step in introHighlights[kk].introSteps)
                        {
                            steps.Add(step);
                        }
                        // The highlight gets its own copy of the steps, while the target button
                        // gets the config array itself.
                        kn.bindIntroSteps = steps;
                        it.bindIntroSteps = introHighlights[kk].introSteps;
                    }
                }
                boosterBtnList[i].Init(this, list_in[i], _controller.isEditor);
            }
        }

        private ZM3BoosterBtn GetBoosterBtnById(string id)
        {
            for (int i = 0; i < boosterBtnList.Count; i++)
            {
                if (boosterBtnList[i].boosterId == id)
                {
                    return boosterBtnList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The button is told to finish even on failure; a failed use also sends a localized tip,
        /// and an id without a listed prompt translates an empty key.
        /// </summary>
        public void FinishBooster(string boosterId, bool success)
        {
            ZM3BoosterBtn btn = GetBoosterBtnById(boosterId);
            if (btn != null)
            {
                btn.FinishBooster();
            }
            if (!success)
            {
                string prompt = string.Empty;
                if (boosterId == "in_one_erase" || boosterId == "in_line_erase")
                {
                    prompt = "TID_CODE_ONE_INCORRECT_USE";
                }
                else if (boosterId == "in_bomb_set")
                {
                    prompt = "TID_CODE_BOMB_INCORRECT_USE";
                }
                prompt = Singleton<ZLocalizationManager>.Instance.Translate(prompt);
                Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(prompt));
            }
        }


        /// <summary>
        /// If an add event captured a start value and the dialog is active, the gain is animated
        /// and the captured value cleared; otherwise the label jumps straight to the current moves,
        /// or to the time left rounded up.
        /// </summary>
        private void MoveChanged()
        {
            if (from >= 0 && gameObject.activeSelf)
            {
                StopCoroutine(UpdateMove(from));
                StartCoroutine(UpdateMove(from));
                from = -1;
            }
            else
            {
                int move = 0;
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    move = _runtime.moveLeft;
                }
                else if (_runtime.mode == ZMapMode.TIME)
                {
                    move = Mathf.CeilToInt(_runtime.timeLeft);
                }
                SetMoveText(move);
            }
        }

        /// <summary>
        /// The step count and durations are worked out from the field from, which still holds the
        /// captured value because StartCoroutine runs this code up to its first yield before
        /// MoveChanged resets it. In move mode the label counts up by one every 0.15 s, e.g. 5 to 8
        /// shows 5, 6, 7, then 8. In time mode the gain is spread over roughly one step per five
        /// seconds gained, rounded down, with each shown value interpolated between the start and
        /// the end.
        /// </summary>
        IEnumerator UpdateMove(int fromValue)
        {
            int to = 0;
            float time = 0;
            if (_runtime.mode == ZMapMode.MOVE)
            {
                to = _runtime.moveLeft;
                time = ((to - from) * 0.15f);
            }
            else if (_runtime.mode == ZMapMode.TIME)
            {
                to = Mathf.CeilToInt(_runtime.timeLeft);
                time = ((to - from) * 0.03f);
            }
            // No gain (or a loss) sets the final value at once, without the effect or the sound.
            if (to <= fromValue)
            {
                SetMoveText(to);
            }
            else
            {
                float interval = 0.15f;
                int step = (_runtime.mode == ZMapMode.MOVE ? (to - from) : (int)(time / interval));
                fxMove.SetActive(true);
                for (int i = 0; i < step; i++)
                {

                    if (_runtime.mode == ZMapMode.MOVE)
                    {
                        SetMoveText(i + fromValue);
                    }
                    else
                    {
                        SetMoveText((int)Mathf.Lerp(fromValue, to, (1f * i / step)));
                    }

                    // Stop then Play restarts the particle burst for each step, even when the
                    // previous one has not finished.
                    ParticleSystem ps = fxMove.GetComponent<ParticleSystem>();
                    ps.Stop();
                    ps.Play();

                    GetEventComp().Send(GameEvents.PlaySound.Create("m_add_steps"));
                    yield return new WaitForSeconds(interval);
                }
                SetMoveText(to);
            }
        }

        /// <summary>
        /// Time is shown as minutes and zero-padded seconds, e.g. 125 gives "2 : 05". In challenge
        /// mode the remaining count and the negated moves used are shown, and moves used are stored
        /// on every call.
        /// </summary>
        private void SetMoveText(int value)
        {
            if (_runtime.gameMode == FennoDorMode.NORMAL)
            {
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    limitLabelMove.text = value.ToString();
                }
                else if (_runtime.mode == ZMapMode.TIME)
                {
                    int second = value;
                    int m = second / (60);
                    int s = Mathf.Max(second - m * (60), 0);

                    string timeStr = string.Format("{0} : {1:D2}", m, s);

                    limitLabelTime.text = timeStr;
                }
            }
            else if (_runtime.gameMode == FennoDorMode.CHALLENGE)
            {
                challengeMove.text = value.ToString();
                challengeUsedMove.text = (-_runtime.moveUsed).ToString();
                //挑战模式，密码使用的步数通过plux保存，设备和用户id隔离
                var userData = Singleton<FennoDorRuntime>.Instance.userData;
                // The key joins the user id and the challenge id, so each user keeps a separate
                // count per challenge.
                string key = $"{userData.GetUserId()}{userData.challengeData.id}";
                PlayerPrefs.SetInt(key, _runtime.moveUsed);
            }
        }

        /// <summary>
        /// All slots are hidden first, then one is filled per goal, so slots left over from a
        /// previous level disappear. The number shown is need minus current, left blank once it
        /// reaches zero or below, and the same number seeds displayNum for the countdown.
        /// </summary>
        private void InitTarget()
        {
            bool coinGoal = _runtime.goal.IsCoinGoal;
            targetGrid.SetActive(!coinGoal);
            coinTarget.SetActive(coinGoal);
            if (!coinGoal)
            {
                ZLevelTargetData[] targets = _runtime.goal.targets;
                int i;
                for (i = 0; i < targetsRealTime.Length; i++)
                {
                    targetsRealTime[i].root.SetActive(false);
                }
                string M3_ELEMENT_PATH = "Match3/Texture/elements/";
                for (i = 0; i < targets.Length; i++)
                {
                    M3Target element = targetsRealTime[i];
                    element.root.SetActive(true);
                    var entry = ZTableManager.Instance.GetM3GoalByID(targets[i].target);
                    if (entry != null && !string.IsNullOrEmpty(entry.Resource))
                    {
                        element.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(M3_ELEMENT_PATH + entry.Resource, false);
                        element.icon.transform.localScale = new Vector3(entry.Scale, entry.Scale, entry.Scale);
                    }
                    int num = targets[i].need - targets[i].current;
                    element.num.text = num <= 0 ? string.Empty : num.ToString();
                    targetsRealTime[i].displayNum = num;
                    element.reach.SetActive(targets[i].isFinished());
                }
            }
            else
            {
                _coinLevelDisplayNum = 0;
                coinText.text = _coinLevelDisplayNum.ToString();
            }
        }

        /// <summary>
        /// Returns the index of the last goal of that type, or -1 if the level has no such goal.
        /// </summary>
        private int GetTargetIndex(ZLvTarget target)
        {
            ZLevelTargetData[] targets = _runtime.goal.targets;
            var targetIndex = -1;
            for (var i = 0; i < targets.Length; i++)
            {
                if (targets[i].target == target)
                {
                    targetIndex = i;
                }
            }
            return targetIndex;
        }

        /// <summary>
        /// Coin goals never count as finished here; a type the level doesn't have counts as
        /// finished.
        /// </summary>
        public bool IsTargetDisplayFinished(ZLvTarget target)
        {
            if (target == ZLvTarget.COIN)
            {
                return false;
            }
            var targetIndex = GetTargetIndex(target);
            if (targetIndex == -1)
            {
                return true;
            }
            return targetsRealTime[targetIndex].displayNum <= 0;
        }

        /// <summary>
        /// Goal types whose finish sound has been played, so each plays it at most once while this
        /// dialog exists.
        /// </summary>
        private Dictionary<ZLvTarget, bool> targetSoundPlayed = new Dictionary<ZLvTarget, bool>();
        /// <summary>
        /// Called once per collected item: the slot counts displayNum down by one until the runtime
        /// marks the goal finished, then shows the reached mark, clears the number and sets
        /// displayNum to 0. A coin event only reaches the coin branch when COIN is one of the
        /// goals.
        /// </summary>
        private void IncreaseTargetDisplay(ZLvTarget target)
        {
            int targetIndex = GetTargetIndex(target);
            if (targetIndex == -1)
            {
                return;
            }
            ZLevelTargetData[] targets = _runtime.goal.targets;
            ZLevelTargetData targetData = targets[targetIndex];
            if (target != ZLvTarget.COIN)
            {
                M3Target targetView = targetsRealTime[targetIndex];
                if (targetData.isFinished())
                {
                    targetsRealTime[targetIndex].displayNum = 0;
                    targetView.reach.SetActive(true);
                    targetView.num.text = string.Empty;
                    if (!targetSoundPlayed.ContainsKey(target))
                    {
                        targetSoundPlayed.Add(target, true);
                        GetEventComp().Send(GameEvents.PlaySound.Create("m_goal_finish"));
                    }
                }
                else
                {
                    targetsRealTime[targetIndex].displayNum--;
                    targetView.num.text = targetsRealTime[targetIndex].displayNum.ToString();
                    targetView.reach.SetActive(false);
                }
            }
            else
            {
                _coinLevelDisplayNum++;
                coinText.text = (_coinLevelDisplayNum * 10).ToString();
            }
        }

        /// <summary>
        /// A type not found among the goals falls back to the first slot.
        /// </summary>
        public Vector3 GetTargetPosition(ZLvTarget target)
        {
            if (target == ZLvTarget.COIN)
            {
                return coinTarget.transform.position;
            }

            else
            {
                var targetIndex = 0;
                for (var i = 0; i < _runtime.goal.targets.Length; i++)
                {
                    if (_runtime.goal.targets[i].target == target)
                    {
                        targetIndex = i;
                        break;
                    }
                }
                return targetsRealTime[targetIndex].icon.transform.position;
            }
        }

        /// <summary>
        /// Coins get a fixed 128 by 128; other goals get the icon's world-space width and height
        /// from its corners, with the same first-slot fallback as GetTargetPosition.
        /// </summary>
        public Vector2 GetTargetSize(ZLvTarget target)
        {
            if (target == ZLvTarget.COIN)
            {
                return new Vector2(128, 128);
            }
            else
            {
                var targetIndex = 0;
                for (var i = 0; i < _runtime.goal.targets.Length; i++)
                {
                    if (_runtime.goal.targets[i].target == target)
                    {
                        targetIndex = i;
                        break;
                    }
                }
                Image icon = targetsRealTime[targetIndex].icon;
                RectTransform rectTransform = icon.GetComponent<RectTransform>();
                Vector3[] corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                return new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y);
            }
        }

        /// <summary>
        /// Tweens the bar fill from where it is now to energyScore / M3MaxEnergy, capped at 1, e.g.
        /// 30 of 100 fills to 0.3. Killing the tween by id first stops two overlapping updates from
        /// fighting over the fill.
        /// </summary>
        private void UpdateEnergy()
        {
            int energy = _runtime.energyScore;
            int max = ZTableManager.Instance.GetGameConfigByID(1).M3MaxEnergy;
            float from = this.energy.fillAmount;
            float to = Mathf.Min(1, energy * 1.0f / max);

            string Id_Energy = "UpdateEnergy";
            DOTween.Kill(Id_Energy);
            float t = 0f;
            DOTween.To(() => t, (float param) =>
            {
                var val = Mathf.Lerp(from, to, param);
                this.energy.fillAmount = val;
            }, 1f, 1f).SetId(Id_Energy).SetEase(Ease.OutSine);

            if (this.energyValue != null)
            {
                this.energyValue.text = _runtime.energyScore.ToString();
            }
        }

        /// <summary>
        /// Turning the effect off and on restarts it; the animation object is hidden after
        /// ENERGY_PREPARE_TIME and shown again by EnergyEnd.
        /// </summary>
        public void EnergyPrepare()
        {
            energyPrepareEffect.SetActive(false);
            energyPrepareEffect.SetActive(true);
            energyAnim.Play("zhifeiji_A", PlayMode.StopAll);
            UpdateEnergy();
            this.Delay(ENERGY_PREPARE_TIME, () =>
            {
                energyAnim.gameObject.SetActive(false);
            });
        }


        public void EnergyEnd()
        {
            energyAnim.gameObject.SetActive(true);
            energyAnim.Play("zhifeiji_B", PlayMode.StopAll);
        }

        /// <summary>
        /// Settings can't be opened while an intro group is running.
        /// </summary>
        public void OnSetting()
        {
            if (Singleton<ZIntroManager>.Instance.CurrentRunningGroupValue > 0)
            {
                //当前处于教学阶段无法打开设置页面
                return;
            }
            if (_runtime.gameMode == FennoDorMode.NORMAL)
            {
                ZM3GameSettingsDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Settings_Dialog", null) as ZM3GameSettingsDialog;
            }
            else if (_runtime.gameMode == FennoDorMode.CHALLENGE)
            {
                ZM3GameSettingsDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_Settings_Dialog", null) as ZM3GameSettingsDialog;

                // The count is passed before it is raised, so the first opening after moves were
                // used passes the count from before.
                dialog.Init(openSettingTimes);
                //有操作过
                if (_runtime.moveUsed > 0)
                {
                    openSettingTimes++;
                }
            }
        }

        public void OnMask()
        {
            if (!string.IsNullOrEmpty(boosterId))
            {
                FinishBooster(boosterId, true);
            }
        }



        /// <summary>
        /// Sizes maskArea to the board rectangle from GetMapBoardRect: the height is the local y
        /// span from corner 0 to corner 1, the width the local x span from corner 0 to corner 3,
        /// and the centre is their world midpoint. The canvas moves to the "Default" sorting layer
        /// until SetMaskDisable puts it back on "GameUI".
        /// </summary>
        public void SetBoosterMask()
        {
            canvas = GetCanvas();
            if (canvas != null)
            {
                canvas.sortingLayerName = "Default";
            }
            Vector3[] eraseMapBoardRect = _controller.eraseMapBoard.GetMapBoardRect();
            var height = maskArea.InverseTransformPoint(eraseMapBoardRect[1]).y - maskArea.InverseTransformPoint(eraseMapBoardRect[0]).y;
            var width = maskArea.InverseTransformPoint(eraseMapBoardRect[3]).x - maskArea.InverseTransformPoint(eraseMapBoardRect[0]).x;

            maskArea.position = new Vector3(eraseMapBoardRect[0].x / 2 + eraseMapBoardRect[3].x / 2, eraseMapBoardRect[0].y / 2 + eraseMapBoardRect[1].y / 2);
            maskArea.sizeDelta = new Vector2(width, height);
            mask.TouchableArea = maskArea;
            mask.gameObject.SetActive(true);
        }

        /// <summary>
        /// A null touchable area lets the mask cover the whole screen.
        /// </summary>
        public void SetExpandMask()
        {
            mask.gameObject.SetActive(true);
            mask.TouchableArea = null;
        }

        public void SetMaskDisable()
        {
            canvas = GetCanvas();
            if (canvas != null)
            {
                canvas.sortingLayerName = "GameUI";
            }
            mask.gameObject.SetActive(false);
        }

        /// <summary>
        /// Masks or unmasks every booster button except the one with the given id.
        /// </summary>
        public void SetOtherBoosterMask(string id, bool enable)
        {
            for (int i = 0; i < boosterBtnList.Count; i++)
            {
                if (boosterBtnList[i].boosterId != id)
                {
                    boosterBtnList[i].SetMask(enable);
                }
            }
        }

        public void SetBoosterGuidPage(ZTableBooster.Entry entry, bool enable)
        {
            // Turning the page off and on restarts it before Init fills it for the booster.
            if (enable)
            {
                guidPage.gameObject.SetActive(false);
                guidPage.gameObject.SetActive(true);
                guidPage.Init(entry);
            }
            else
            {
                // The shuffle booster's guide is hidden at once; others play the disappear
                // animation.
                if (!entry.Id.Equals("in_shuffle"))
                {
                    guidPage.PlayAnimation("UI_game_booster_guide_disappear", null);
                }
                else
                {
                    guidPage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The game is paused whenever another dialog covers this one.
        /// </summary>
        public override void OnLoseTop()
        {
            base.OnLoseTop();
            if (_controller != null)
            {
                _controller.Pause(true);
            }
        }

        public override void OnBecomeTop()
        {
            base.OnBecomeTop();
            if (_controller != null && !_boosterButtonPressed)
            {
                _controller.Resume();
            }
        }

        /// <summary>
        /// The canvas is looked up once on this object and cached for later calls.
        /// </summary>
        private Canvas GetCanvas()
        {
            if (canvas == null)
            {
                canvas = GetComponent<Canvas>();
            }
            return canvas;
        }


    }
}
