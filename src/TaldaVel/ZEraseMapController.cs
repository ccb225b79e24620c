/*
 * Runs one erase-puzzle level over one or more pages: it builds a map per page, loads and fits the
 * board, and hands play to a ZEraseFlow that reports back through WaitForInput and EraseEnd.
 * Gestures arrive through DragElement, DoubleTapElement and BoosterTapElement, which check
 * canOperate and the armed-booster flag before calling the flow; each accepted move resets the
 * idle timer and turns INIT into RUNNING. Update and FixedUpdate tick the timeline, the drop
 * driver, the countdown and the idle hint. On an end report, DealEndGame chooses bonus mode, the
 * next page, or the success dialog and finish event that fit the game mode.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEvents;

namespace TaldaVel
{

    /* ABOUT FLOW
     * 
     *   start --> init --+--> run ------------+--> end
     *                    |     ^               |
     *                    +-- hint              |
     *                    |                     |
     *                    +--  < - - - - - - - -+
     * 
     */
    public class ZEraseMapController : IEraseFlowListener
    {

        /// <summary>
        /// INIT lasts from StartGame or Restart until the first accepted move. PAUSED is reached
        /// only from RUNNING, and BONUS_TIME only when the flow reports a bonus end. ENDED stops
        /// the timeline and all per-frame work except the drop driver.
        /// </summary>
        enum State
        {
            INIT,
            RUNNING,
            PAUSED,
            BONUS_TIME,
            ENDED,

        }

        private int _currentPage;

        private ZEraseMap[] _eraseMaps;

        private ZEraseRuntimeData _eraseRuntime;
        private ZEraseMapBoard _eraseMapBoard;

        /// <summary>
        /// Seconds of idle time before HintErase runs. Idle time counts only while hints are
        /// allowed and the flow waits for input.
        /// </summary>
        private float _hintTime = 5f;
        /// <summary>
        /// The largest appearance delay, in seconds, that Spread and Gather hand out; it is reached
        /// at the greatest Manhattan distance.
        /// </summary>
        private float initAnimationDelay = 0.3f;

        private ZAnimationPlayer _animPlayer;

        private ZPredefinedAnim _predefinedAnim;
        private ZEraseDropDriver _dropDriver;

        private ZEraseFlow _eraseFlow;

        private ZEraseGameDialog _gameUI;

        /// <summary>
        /// Set by OnBooster, and cleared by OnEndBooster or by the next BoosterTapElement that
        /// passes canOperate. While it is set, drags and double taps are refused and no hint is
        /// shown.
        /// </summary>
        private bool _boosterButtonPressed;

        private string _boosterId;
        /// <summary>
        /// For in_line_erase, 0 picks the horizontal line and any other value picks the vertical
        /// one.
        /// </summary>
        private int _itemIndex;

        private float _noOperationTime;

        public bool isEditor { get; set; }

        private State _state; // 게임 상태. 완료상태=ENDED 일때 이외는 무조건 갱신해줌.

        ////////////// from MapController.////////////////
        public ZEraseRuntimeData eraseRuntime { get { return _eraseRuntime; } }
        public ZEraseMap eraseMap { get { return _eraseMaps[_currentPage]; } }

        public ZEraseFlow eraseFlow { get { return _eraseFlow; } }

        public ZEraseMapBoard eraseMapBoard { get { return _eraseMapBoard; } }

        public bool isWaitingForInput { get { return _eraseFlow.isWaitingForInput; } }

        /////////////////////////////////////////////////

        // 초기화 함수.
        // 1. Runtime 정보로 초기화.
        // 2. Runtime 정보로 Screen View 초기화.

        public ZEraseMapController(ZEraseRuntimeData runtime, ZEraseGameDialog gameUI, bool isEditor)
        {

            this.isEditor = isEditor;

            _eraseRuntime = runtime;
            _gameUI = gameUI;
            _gameUI.Init(this);

            // One ZEraseMap per page, each built from that page's map data plus the shared extra
            // data. runtime.mapDatas must hold at least totalPage entries.
            _eraseMaps = new ZEraseMap[runtime.totalPage];
            for (int i = 0; i < runtime.totalPage; ++i)
            {
                _eraseMaps[i] = new ZEraseMap(runtime.mapDatas[i], runtime.extraMapData);
            }
            _currentPage = 0;


            // The board is loaded, filled with every page's map and fitted to the dialog's map
            // area before gestures are registered on its input.
            _eraseMapBoard = Singleton<ZEraseManager>.Instance.LoadMapBoard<ZEraseMapBoard>();
            _eraseMapBoard.InitMap(runtime.mapDatas);
            _eraseMapBoard.FullFillMap(_eraseMaps);
            _eraseMapBoard.FixBoardIntoRect(gameUI.mapArea);

            _eraseMapBoard.input.RegisterGesture(new ZGestureRecognizer2d.GestureType[] { ZGestureRecognizer2d.GestureType.TAP, ZGestureRecognizer2d.GestureType.DOUBLE_TAP, ZGestureRecognizer2d.GestureType.DRAG });


            _animPlayer = _eraseMapBoard.animPlayer;
            _predefinedAnim = _eraseMapBoard.prefinedAnim;
            // The predefined animations are initialised before ZEraseFlow is built, because the
            // flow takes them along with the animation player and this controller as listener.
            _predefinedAnim.Init(gameUI, _eraseRuntime);

            _eraseFlow = new ZEraseFlow(_eraseRuntime, _predefinedAnim, _animPlayer, this);

            _dropDriver = new ZEraseDropDriver();
            _dropDriver.Init(eraseMap);

            _noOperationTime = 0;

            _eraseFlow.isEditor = isEditor;
        }

        public void Start()
        {
            // The dialog stays hidden until StartGame makes it appear. With more than one page,
            // the board first runs Wander, and StartGame runs as its callback.
            _gameUI.SetVisible(false);
            if (_eraseRuntime.totalPage > 1)
            {
                _eraseMapBoard.Wander(StartGame);
            }
            else
            {
                StartGame();
            }
        }

        private void StartGame()
        {
            // The state goes back to INIT, so a timed map's clock does not run until the first
            // move sets RUNNING.
            _state = State.INIT;

            _eraseRuntime.Start();
            _gameUI.UpdateNewLevel();

            // The map, the flow start, the dialog events and the boosters are applied only in the
            // appear callback, after the target display has finished.
            _gameUI.AppearWithTargetDisplay(() =>{
                _predefinedAnim.SetCurrentMap(eraseMap);
                _eraseFlow.Start(eraseMap, _eraseRuntime.isInMainPage);
                Singleton<ZEventManager>.Instance.Send(ZUIEvents.DialogPush.Create("Game_Dialog"));
                Singleton<ZEventManager>.Instance.Send(ZUIEvents.DialogPushFinish.Create("Game_Dialog"));

                if (_eraseRuntime.gameMode == FennoDorMode.NORMAL)
                {
                    // The page key is the level id and the page joined by an underscore, so level
                    // 12 on page 1 gives 12_1.
                    Singleton<ZEventManager>.Instance.Send(GameLevelPageStarted.Create(_eraseRuntime.levelId + "_" + _eraseRuntime.currentPage));
                }
                // Pre-level boosters are applied only on the main page, with the true flag. One
                // UseBoosterItemDone event is sent for each item.
                if (_eraseRuntime.isInMainPage)
                {
                    _eraseFlow.ReplaceBoosterItems(_eraseRuntime.usedItems, true);
                    foreach (var item in _eraseRuntime.usedItems)
                    {
                        Singleton<ZEventManager>.Instance.Send(UseBoosterItemDone.Create(true, item));
                    }
                }
            });
        }

        public void NextPage()
        {
            // The runtime advances first, so _currentPage and eraseMap already point at the new
            // page when the board moves and StartGame runs.
            _eraseRuntime.NextPage();
            _currentPage = _eraseRuntime.currentPage;

            _gameUI.SetVisible(false);
            eraseMapBoard.MoveToPage(_currentPage, ()=>{
                
                _dropDriver.Init(eraseMap);
                StartGame();
            });            
        }

        public void Restart(string[] boosters)
        {
            // Restarts the current page in place: there is no appear animation and no dialog
            // event, and the given boosters are applied with the false flag.
            _state = State.INIT;

            _eraseRuntime.Restart();
            _eraseFlow.Start(eraseMap, _eraseRuntime.isInMainPage);
            _eraseFlow.ReplaceBoosterItems(boosters, false);
        }

        public void Release()
        {
            if (_eraseMapBoard != null)
            {
                // After this the board field is null, so members that read the board, such as
                // canOperate, Pause and Resume, can no longer be used.
                GameObject.DestroyImmediate(_eraseMapBoard.gameObject);
            }
            _eraseMapBoard = null;
        }

        private void OnOperate()
        {
            // Runs only after the flow has accepted a move. It resets the idle counter, leaves
            // INIT for RUNNING and announces the operation.
            _noOperationTime = 0;
            if (_state == State.INIT)
            {
                _state = State.RUNNING;
            }
            Singleton<ZEventManager>.Instance.Send(EraseLevelOperated.Create());
        }

        public bool canOperate
        {
            get
            {
                // If the flow does not allow moves while segments are queued, more than one
                // timeline segment blocks input and logs a warning. Otherwise input needs a still
                // board, a level that has not ended and an unfinished target.
                if (!eraseFlow.operatableWhileSegmentsNotEmpty && eraseFlow.timeline.AllSegmentCount() > 1)
                {
                    Debug.LogWarning("Operation check " + eraseFlow.timeline.AllSegmentCount());
                    return false;
                }
                return !_eraseMapBoard.isMoving && !_eraseRuntime.IsLevelEnded() && !_eraseRuntime.goal.IsTargetFinished();

            }
        }

        public bool CanUserBooster()
        {
            if (!canOperate)
                return false;

            if (_animPlayer.isRunning)
                return false;

            if (!eraseFlow.isWaitingForInput)
                return false;

            // Unlike canOperate, this segment limit applies whatever
            // operatableWhileSegmentsNotEmpty says. Boosters also wait for animations to stop and
            // for the flow to wait for input.
            if (eraseFlow.timeline.AllSegmentCount() > 1)
                return false;

            return true;
        }

        public void OnBooster(string boosterId, int itemIndex)
        {
            _boosterId = boosterId;
            _itemIndex = itemIndex;
            _boosterButtonPressed = true;
        }

        public void OnEndBooster()
        {
            _boosterId = string.Empty;
            _itemIndex = 0;
            _boosterButtonPressed = false;
        }


        public bool DragElement(ZCoordinate co, ZDirection dir)
        {
            if (!canOperate || _boosterButtonPressed)
                return false;


            // The target cell is the start cell moved one step in the drag direction.
            return Swap(co, co + dir);
        }

        public bool Swap(ZCoordinate cf, ZCoordinate ct)
        {
            if (_eraseFlow.Swap(cf, ct))
            {
                OnOperate();
                return true;
            }

            return false;
        }

        public bool DoubleTapElement(ZCoordinate co)
        {
            if (!canOperate || _boosterButtonPressed)
                return false;

            return Tap(co);
        }

        public bool Tap(ZCoordinate c)
        {
            if (_eraseFlow.Tap(c))
            {
                OnOperate();
                return true;
            }

            return false;
        }

        public bool BoosterTapElement(ZCoordinate co, out string boosterId)
        {
            // Set before any check, so the caller learns the armed id even when this returns
            // false.
            boosterId = _boosterId;
            if (!canOperate)
            {
                return false;
            }

            if(!_boosterButtonPressed)
            {
                return false;
            }

           

            // The armed booster is used up here, before the flow runs it. A booster the flow
            // rejects, or an unknown id, is not retried on the next tap.
            _boosterButtonPressed = false;

            if (boosterId.Equals("in_one_erase"))
            {
                if (_eraseFlow.Spade(co))
                {
                    OnOperate();
                    return true;
                }
            }
            else if (boosterId.Equals("in_bomb_set"))
            {
                if (_eraseFlow.BoomSet(co))
                {
                    OnOperate();
                    return true;
                }
            }
            else if (boosterId.Equals("in_shuffle"))
            {
                if (_eraseFlow.Shuffle())
                {
                    OnOperate();
                    return true;
                }
            }
            else if (boosterId.Equals("in_line_erase"))
            {
                if (_itemIndex == 0)
                {
                    if (_eraseFlow.LineEraseH(co))
                    {
                        OnOperate();
                        return true;
                    }
                }
                else
                {
                    if (_eraseFlow.LineEraseV(co))
                    {
                        OnOperate();
                        return true;
                    }
                }
            }

            return false;
        }


        // from FlowListener
        public void EraseEnd(EraseEndType type)
        {
            // A coin goal gets an offer of extra time unless the end comes during bonus time. If
            // the player continues, nothing ends here; only a refusal reaches DealEndGame.
            if (_state != State.BONUS_TIME && _eraseRuntime.goal.IsCoinGoal)
            {
                // pop dialog.
                FennoDorGoldLevelAddTimeDialog dialog = (FennoDorGoldLevelAddTimeDialog)Singleton<ZUIManager>.Instance.PushDialog("Game_Gold_Level_Add_Time_Dialog");
                dialog.Init(_eraseRuntime, (continuePlay)=>{
                    if (!continuePlay)
                    {
                        DealEndGame(type);
                    }
                });
            } else
            {
                DealEndGame(type);
            }
        }

        private void DealEndGame(EraseEndType type)
        {
            // Read before the state changes, because a NORMAL level that ends after bonus time
            // already showed the success dialog when the bonus began.
            bool wasBonusTime = _state == State.BONUS_TIME;

            // A bonus end does not end the runtime. It switches to BONUS_TIME, shows the success
            // dialog and enters bonus mode from that dialog's callback.
            if (type == EraseEndType.BONUS)
            {
                _state = State.BONUS_TIME;

                ShowLevelSuccess(() =>
                {
                    _eraseFlow.EnterBonusMode();
                });
                return;
            }

            _eraseRuntime.End();
            _state = State.ENDED;

            bool success = (type == EraseEndType.SUCCESS);

            // A passed page with more pages left waits for the next-page dialog to close and then
            // calls NextPage, whose StartGame sets INIT again.
            if (success && _eraseRuntime.HasNextPage())
            {
                Singleton<ZEventManager>.Instance.Send(GameMatchWaitForInput.Create());
                Singleton<ZUIManager>.Instance.PushDialog("Game_image_Next_Page_Dialog").ClosedEvent += ()=> {
                    NextPage();
                };
            } 
            else if (_eraseRuntime.gameMode == FennoDorMode.NORMAL)
            {
                // Failures and ends after bonus time finish at once. A plain success shows the
                // success dialog first and finishes from its callback.
                if (wasBonusTime || !success)
                {
                    Singleton<ZEventManager>.Instance.Send(GameMatchWaitForInput.Create());
                    FinishGame(success);
                }
                else
                {
                    ShowLevelSuccess(() =>
                    {
                        FinishGame(success);
                    });
                }

            } else {
                if (!success)
                {
                    Singleton<ZEventManager>.Instance.Send(GameMatchWaitForInput.Create());
                    FinishChallenge(success);
                }
                else
                {
                    ShowWeeklySuccess(() =>
                    {
                        FinishChallenge(success);
                    });
                }                
            }     
            
        }

        private void FinishGame(bool success)
        {
            // If the success dialog is on top, the finish event waits for that dialog's Finish
            // callback; otherwise it is sent at once.
            ZM3GameSuccessDialog dialog = Singleton<ZUIManager>.Instance.GetTop() as ZM3GameSuccessDialog;
            if(dialog != null)
            {
                dialog.Finish(()=>{
                    Singleton<ZEventManager>.Instance.Send(EraseGameFinish.Create(_eraseRuntime, success));
                });
            } else
            {
                Singleton<ZEventManager>.Instance.Send(EraseGameFinish.Create(_eraseRuntime, success));
            }
        }

        private void FinishChallenge(bool success)
        {
            ZM3WeeklySuccessDialog dialog = Singleton<ZUIManager>.Instance.GetTop() as ZM3WeeklySuccessDialog;
            if (dialog != null)
            {
                dialog.Finish(()=> {
                    Singleton<ZEventManager>.Instance.Send(EraseChallengeFinish.Create(_eraseRuntime, success));
                });
            }
            else
            {
                Singleton<ZEventManager>.Instance.Send(EraseChallengeFinish.Create(_eraseRuntime, success));
            }
        }


        private void ShowLevelSuccess(System.Action callback)
        {
            ZM3GameSuccessDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Success_Dialog", callback) as ZM3GameSuccessDialog;
            dialog.Init(this);
        }

        private void ShowWeeklySuccess(System.Action callback)
        {
            ZM3WeeklySuccessDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_Success_Dialog", callback) as ZM3WeeklySuccessDialog;
        }

        public void WaitForInput()
        {
            // Picks the praise entry with the highest MatchRound not above autoEraseRound. With
            // rounds 2, 4 and 6 and autoEraseRound 5, the entry for 4 wins. Entries with
            // MatchRound 0 or below never win, and on equal rounds the first entry is kept.
            List<ZTableM3Praise.Entry> praiseEntries = ZTableManager.Instance.GetM3Praise().entries;

            string playAnimation = null;
            var praiseCount = 0;
            for (int i = 0; i < praiseEntries.Count; i++)
            {
                if (_eraseFlow.autoEraseRound >= praiseEntries[i].MatchRound && praiseEntries[i].MatchRound > praiseCount)
                {
                    playAnimation = praiseEntries[i].AniRes;
                    praiseCount = praiseEntries[i].MatchRound;
                }
            }

            if (!string.IsNullOrEmpty(playAnimation))
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowImage.Create(playAnimation));
                Singleton<ZEventManager>.Instance.Send(PlaySound.Create("word_" + playAnimation));
            }

            Singleton<ZEventManager>.Instance.Send(EraseWaitForInput.Create());
        }

        private bool IsInHintState()
        {
            // Hints and idle counting need INIT or RUNNING, a still board and no running
            // animation.
            return (_state == State.RUNNING || _state == State.INIT) && (!_eraseMapBoard.isMoving) && (!_animPlayer.isRunning);
        }


        public void FixedUpdate()
        {
            if (_state == State.ENDED)
            {
                return;
            }
            _eraseFlow.timeline.Tick();
        }

        public void Update()
        {
            
            // The drop driver runs before the ENDED check, so it keeps updating after the level
            // ends.
            _dropDriver.Update(Time.deltaTime);

            if (_state == State.ENDED)
            {
                return;
            }

            // Timed maps lose time only while RUNNING. The clock therefore waits for the first
            // move and stops while paused or in bonus time.
            if (_eraseRuntime.mode == ZMapMode.TIME && _state == State.RUNNING)
            {
                _eraseFlow.DecreaseTime(Time.deltaTime);
            }

            
            if (IsInHintState() && isWaitingForInput)
            {
                _noOperationTime += Time.deltaTime;
            }


            // Idle time must pass _hintTime (5 seconds) with no booster armed. The counter is
            // reset before the hint, so the next hint needs another full interval.
            if (!_boosterButtonPressed && IsInHintState() && _noOperationTime > _hintTime)
            {
                _noOperationTime = 0;
                HintErase();
            }

        }

        public void Pause(bool disableInput = true)
        {
            if (disableInput)
            {
                // Input is disabled even when the state is not RUNNING. Resume always enables
                // input again, also after Pause(false).
                _eraseMapBoard.input.enabled = false;
            }
            if (_state == State.RUNNING)
            {
                _state = State.PAUSED;
            }
        }

        public void Resume()
        {
            _eraseMapBoard.input.enabled = true;
            if (_state == State.PAUSED)
            {
                _state = State.RUNNING;
            }
        }

        private void InitViews()
        {
        }

        private void HintErase()
        {
            // Each coordinate of the hint move gets a hint animation on its centre object element,
            // passing whether the cell's top sand element can swap. Cells with no centre object
            // are skipped.
            var cos = eraseMap.GetHintMove();

            if (cos != null)
            {
                for(int i = 0; i < cos.Length; i++)
                {
                    var co0 = cos[i];

                    ZEraseCell cell0 = eraseMap.GetCell(co0);
                    ZEraseElement ele0 = cell0.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);

                    if (ele0 != null)
                    {
                        _animPlayer.AddAnim(_predefinedAnim.Hint(ele0, cell0.GetTopElement(ZElementLayer.SAND).canSwap));
                    }
                }
            }

        }

        private void Spread(List<ZEraseElement> eles)
        {

            // The delay grows with Manhattan distance from the map centre. On a 9 by 9 map the
            // centre is (4,4) and maxDist is 8, so (0,0) waits 8 × 0.3 / 8 = 0.3 s and the centre
            // waits 0 s.
            ZCoordinate origin = new ZCoordinate(eraseMap.width / 2, eraseMap.height / 2);
            int maxDist = origin.x + origin.y;
            for (int i = 0; i < eles.Count; ++i)
            {
                ZEraseElement element = eles[i];
                int d = Mathf.Abs(element.coordinate.x - origin.x) + Mathf.Abs(element.coordinate.y - origin.y);
                float delay = (float)d * initAnimationDelay / maxDist;

                _animPlayer.AddAnim(_predefinedAnim.Appearance(element, delay));
            }
        }

        private void Gather(List<ZEraseElement> eles)
        {
            int w = eraseMap.width;
            int h = eraseMap.height;
            int originX = w / 2;
            int originY = h / 2;

            int maxDist = originX + originY;

            ZCoordinate originLB = new ZCoordinate(0, h - 1);
            ZCoordinate originRB = new ZCoordinate(w - 1, h - 1);
            ZCoordinate originLT = new ZCoordinate(0, 0);
            ZCoordinate originRT = new ZCoordinate(w - 1, 0);


            for (int i = 0; i < eles.Count; ++i)
            {
                ZEraseElement ele = eles[i];
                ZCoordinate origin;
                // Each element measures its distance from the corner of its own quadrant, so
                // corners appear first and the centre last. On an 8 by 8 map, (1,2) uses corner
                // (0,0), d = 3, and the delay is 3 × 0.3 / 8 = 0.1125 s.
                if (ele.coordinate.x < originX)
                {
                    if (ele.coordinate.y < originY)
                    {
                        origin = originLT;
                    }
                    else
                    {
                        origin = originLB;
                    }
                } else
                {
                    if (ele.coordinate.y < originY)
                    {
                        origin = originRT;
                    }
                    else
                    {
                        origin = originRB;
                    }
                }

                int d = Mathf.Abs(ele.coordinate.x - origin.x) + Mathf.Abs(ele.coordinate.y - origin.y);
                float delay = (float)d * initAnimationDelay / maxDist;

                _animPlayer.AddAnim(_predefinedAnim.Appearance(ele, delay));
            }
        }


        private void ObliqueBelow(List<ZEraseElement> eles)
        {
            // Distance is measured from corner (0, height-1) but divided by height-1 alone, so far
            // elements wait longer than initAnimationDelay. On an 8 by 8 map, (7,0) has d = 14 and
            // waits 0.6 s.
            ZCoordinate origin = new ZCoordinate(0, eraseMap.height - 1);
            int maxDist = origin.x + origin.y;
            for (int i = 0; i < eles.Count; ++i)
            {
                ZEraseElement element = eles[i];
                int d = Mathf.Abs(element.coordinate.x - origin.x) + Mathf.Abs(element.coordinate.y - origin.y);
                float delay = (float)d * initAnimationDelay / maxDist;

                _animPlayer.AddAnim(_predefinedAnim.Appearance(element, delay));
            }
        }
    }
}
