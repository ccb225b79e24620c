/*
 * Drives one match-three board session. Player operations (swap, tap, spade, boom set, line
 * erases, shuffle and booster replacement) are checked against the map and turned into segments
 * queued on a ZTimelineExecutor. PlayRsp applies a ZEraseMsgResponse to the map, the runtime
 * scores and goals, and the animation player. DealOnePattern routes each message to the elements
 * it touches and adds follow-up patterns to the same response. Once the board settles, ChainOver
 * decides whether to wait for input, fail, finish or enter bonus mode, through a three-state bonus
 * machine that BonusModeChain moves from INIT to WAITING and EnterBonusMode moves from WAITING to
 * RUNNING. Start must run before any operation, because the map is only assigned there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TaldaVel;

namespace TaldaVel
{
    public class ZEraseFlow
    {
        /// <summary>
        /// Bonus phase: INIT until the level qualifies for bonus, WAITING after BONUS_TIME has been
        /// reported (time stops counting down), and RUNNING once EnterBonusMode is called; Start
        /// resets it to INIT.
        /// </summary>
        public enum BonusMode
        {
            INIT,
            WAITING,
            RUNNING,
        }

        private ZEraseMap _eraseMap;
        private ZEraseRuntimeData _eraseRuntime;
        private ZTimelineExecutor _timelineExecutor;
        private ZPredefinedAnim _prefinedAnim;
        private ZAnimationPlayer _animPlayer;

        /// <summary>
        /// Optional receiver of the WaitForInput and EraseEnd notifications; every use checks it
        /// for null first.
        /// </summary>
        private IEraseFlowListener _listener;

        private BonusMode _bonusMode = BonusMode.INIT;
        /// <summary>
        /// Set by each Start; when false, BonusModeChain never enters WAITING and EnterBonusMode
        /// always returns false.
        /// </summary>
        private bool _hasBonusMode = false;
        /// <summary>
        /// True while the board is idle and awaiting the player; each accepted operation clears it,
        /// and WaitForInput sets it once per idle period.
        /// </summary>
        private bool _isWaitingForInput = false;
        /// <summary>
        /// Cap on the runtime's bonusTimeSpecial during RUNNING, read from game config id 1 in the
        /// constructor; once it is reached, AutoMatchPattern stops returning matches.
        /// </summary>
        private int _bonusTimeMaxSpecial = 0;

        /// <summary>
        /// Counts auto-match rounds since the board last waited for input; Start and WaitForInput
        /// reset it to 0.
        /// </summary>
        private int _autoEraseRound = 0;
        private int _comboEraseRound = 1;
        private float _lastComboTimestamp = 0.0f;
        /// <summary>
        /// Seconds allowed between two Combo calls, measured with Unity's Time.time, for the combo
        /// counter to keep growing.
        /// </summary>
        private float ComboMaxInterval = 1.5f;

        /// <summary>
        /// Once DisableDrop clears this, DropOneSeg returns null and ChainOver's stabilization is
        /// told that drops are off; nothing in this class sets it back.
        /// </summary>
        private bool _dropEnable = true;

        /// <summary>
        /// operatableWhileSegmentsNotEmpty is true only while this is zero; the counter is changed
        /// from outside through operationBlockCount.
        /// </summary>
        private uint _operationBlockCount = 0;

        /// <summary>
        /// Exposed through collectionGen; only Start recomputes it, and only in NORMAL mode.
        /// </summary>
        private ZCoordinate _collectionGen = ZCoordinate.invalid;

        private List<ZCoordinate> _spadeTarget = new List<ZCoordinate>();

        /// <summary>
        /// eraseMap stays null until Start. The bonus cap is read here once, so a later config
        /// change does not affect this flow.
        /// </summary>
        public ZEraseFlow(ZEraseRuntimeData runtime, ZPredefinedAnim anim, ZAnimationPlayer player, IEraseFlowListener listener = null)
        {
            _eraseRuntime = runtime;
            _timelineExecutor = new ZTimelineExecutor();
            _prefinedAnim = anim;
            _animPlayer = player;
            _listener = listener;
            _bonusTimeMaxSpecial = ZTableManager.Instance.GetGameConfigByID(1).M3LimitCombineMax;
        }
        public bool isInBonusMode { get { return _bonusMode == BonusMode.RUNNING; } }
        public ZEraseRuntimeData runtime { get { return _eraseRuntime; } }
        public ZEraseMap eraseMap { get { return _eraseMap; } }
        public ZTimelineExecutor timeline { get { return _timelineExecutor; } }
        public ZPredefinedAnim prefinedAnim { get { return _prefinedAnim; } }
        public ZAnimationPlayer animPlayer { get { return _animPlayer; } }
        public bool isWaitingForInput { get { return _isWaitingForInput; } }
        public int autoEraseRound { get { return _autoEraseRound; } }
        public int comboEraseRound { get { return _comboEraseRound; } }
        public uint operationBlockCount { get { return _operationBlockCount; } set { _operationBlockCount = value; } }
        public bool operatableWhileSegmentsNotEmpty { get { return _operationBlockCount == 0; } }
        public ZCoordinate collectionGen { get { return _collectionGen; } set{ _collectionGen = value; } }
        public List<ZCoordinate> spadeTarget{ get { return _spadeTarget; } }

        public bool isEditor { get; set; }
        public bool isAi { get; set; }

        /// <summary>
        /// Resets per-level state, starts the timeline and queues a first drop segment. The combo
        /// counter, drop flag, operation block count and waiting flag are not reset here.
        /// </summary>
        public void Start(ZEraseMap eraseMap, bool hasBonusMode = true)
        {
            _eraseMap = eraseMap;
            _bonusMode = BonusMode.INIT;
            _hasBonusMode = hasBonusMode;
            _autoEraseRound = 0;
            // Only NORMAL mode recomputes _collectionGen. Two listed level ids on page 0 of a
            // multi-page level get a fixed coordinate, and any other level gets invalid; other
            // modes keep the previous value.
            if (runtime.gameMode == FennoDorMode.NORMAL)
            {
                if (runtime.levelId == 188 && runtime.totalPage > 1 && runtime.currentPage == 0)
                {
                    _collectionGen = new ZCoordinate(2, 1);
                }
                else if (runtime.levelId == 236 && runtime.totalPage > 1 && runtime.currentPage == 0)
                {
                    _collectionGen = new ZCoordinate(2, 0);
                }
                else
                {
                    _collectionGen = ZCoordinate.invalid;
                }
            }
            timeline.StartTimeline();
            timeline.InsertDropSegment(this);

        }

        /// <summary>
        /// Turns booster ids into element names and writes them over map cells chosen by
        /// FindItemReplace. Returns false when there are no items, no mapped elements or no
        /// coordinates.
        /// </summary>
        public bool ReplaceBoosterItems(string[] items, bool isPreBooster = false)
        {
            if (items == null || items.Length <= 0)
            {
                return false;
            }
            //预关卡按优先级排序
            if (isPreBooster == true)
            {
                // Sorts the caller's array in place with the highest BuyPrice first, so when fewer
                // coordinates are found than there are elements, the elements of the pricier
                // boosters are the ones applied.
                Array.Sort(items, (string a, string b) =>
                {
                    var boosterA = ZTableManager.Instance.GetBoosterByID(a);
                    var boosterB = ZTableManager.Instance.GetBoosterByID(b);
                    if (boosterA.BuyPrice > boosterB.BuyPrice)
                    {
                        return -1;
                    }
                    else if (boosterA.BuyPrice < boosterB.BuyPrice)
                    {
                        return 1;
                    }
                    return 0;
                });
            }
            var replaceElements = new List<ZElementName>();
            for (int i = 0; i < items.Length; i++)
            {
                var ainm_names = ZEraseDefine.BoosterToElements(items[i]);
                for (int j = 0; j < ainm_names.Length; j++)
                {
                    replaceElements.Add(ainm_names[j]);
                }
            }
            if (replaceElements.Count <= 0)
            {
                return false;
            }
            // The second argument to FindItemReplace is true only for non-pre-booster calls with
            // at least ItemRandomNum elements; with ItemRandomNum 3, two elements pass false and
            // three pass true.
            int needCoordCount = ZTableManager.Instance.GetGameConfigByID(1).ItemRandomNum;
            bool mustfindNeedCoordCount = (!isPreBooster) && (replaceElements.Count >= needCoordCount);
            var oReplaceCoords = _eraseMap.FindItemReplace(replaceElements.Count, mustfindNeedCoordCount);
            if (oReplaceCoords == null || oReplaceCoords.Count <= 0)
            {
                return false;
            }
            ZEraseMsgResponse rsp = new ZEraseMsgResponse();
            // The delay grows by 0.2 s per index: the first element starts at 0 s, the third at
            // 0.4 s.
            for (int i = 0; i < oReplaceCoords.Count; i++)
            {
                var element = _eraseMap.GetElementOrEmpty(oReplaceCoords[i], ZElementLayer.OBJECT, ZCellShape.CENTER);
                //道具替换动画有所调整, 现在每个物品的动画都是重叠播放的
                rsp.Modify(element, replaceElements[i], 0.2f * i, prefinedAnim.ModifyBooster);
            }
            // PlayRsp applies the modifications to the map at once and hands their animations to
            // the player.
            this.PlayRsp(rsp);
            return true;
        }
        //Erase Operation

        public bool Swap(ZCoordinate cf, ZCoordinate ct)
        {
            // A rejected swap leaves the waiting flag set; an accepted one clears it and queues a
            // swap segment that carries both coordinates.
            if (!_eraseMap.CanSwap(cf, ct))
            {
                return false;
            }
            _isWaitingForInput = false;
            timeline.InsertSwapSegment(this, cf, ct);
            return true;
        }

        /// <summary>
        /// Accepts a tap only when the cell has an element answering "double_tap"; that element,
        /// not the coordinate, is passed to the queued segment.
        /// </summary>
        public bool Tap(ZCoordinate c)
        {
            ZEraseCell cell = _eraseMap.GetCell(c);
            if (cell == null)
            {
                return false;
            }
            ZEraseElement target = cell.MsgResponseTarget("double_tap", ZCellShape.CENTER);
            if (target == null)
            {
                return false;
            }
            _isWaitingForInput = false;
            timeline.InsertDoubleTapSegment(this, target);
            return true;
        }

        /// <summary>
        /// Queues, in this order, a hammer animation segment, the spade-tap match and, when the
        /// goal has a JAM target and the cell has no jam yet but can hold one, a jam-creating
        /// match. Rejected input leaves the waiting flag set.
        /// </summary>
        public bool Spade(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }
            ZEraseElement target = cell.MsgResponseTarget("spade_tap", ZCellShape.CENTER);
            if (target == null)
            {
                return false;
            }
            _isWaitingForInput = false;
            var animList = new List<IEraseAnim>();
            // For example, 0.1 s per segment and 6 hammer segments give a 0.6 s hammer animation;
            // the same segment count is also passed to both follow-up patterns.
            var animTime = ZEraseConfig.segConfig.SecPerSeg * ZEraseConfig.segConfig.Hammer_Animation_Seg;
            animList.Add(prefinedAnim.Hammer(co, animTime));
            timeline.InsertAnimSegment(this, animList);
            timeline.InsertMatchSegment(this, ZPatternHelper.SpadeTapPattern(target.coordinate, ZEraseConfig.segConfig.Hammer_Animation_Seg));
            if (runtime.goal.HasTarget(ZLvTarget.JAM) && !cell.hasJam && cell.canGenJam)
            {
                timeline.InsertMatchSegment(this, ZPatternHelper.CreateJamPattern(new ZCoordinate[] { target.coordinate }, target.coordinate, ZEraseConfig.segConfig.Hammer_Animation_Seg));
            }
            return true;
        }

        /// <summary>
        /// Queues a boom-set pattern at the coordinate when its cell has an element answering
        /// "boomset_tap".
        /// </summary>
        public bool BoomSet(ZCoordinate co)
        {
            ZEraseCell cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }
            ZEraseElement target = cell.MsgResponseTarget("boomset_tap", ZCellShape.CENTER);
            if (target == null)
            {
                return false;
            }
            _isWaitingForInput = false;
            timeline.InsertMatchSegment(this, ZPatternHelper.BoomSetTapPattern(co));
            return true;
        }

        /// <summary>
        /// Each message becomes its own match segment, inserted in array order.
        /// </summary>
        public void InsertMsgsToTimeline(ZEraseMsg[] msgs)
        {
            foreach (var m in msgs)
            {
                timeline.InsertMatchSegment(this, m);
            }
        }

        /// <summary>
        /// Unlike the tap operations, this applies the response through PlayRsp in this call, so
        /// its score, erases and animations take effect at once, and then routes its patterns
        /// through the timeline as match segments.
        /// </summary>
        public bool LineEraseH(ZCoordinate co)
        {
            var cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }
            var target = cell.MsgResponseTarget("line_erase", ZCellShape.CENTER);
            if (target == null)
            {
                return false;
            }
            // Whether the row holds jam is computed before the pattern is built and passed into
            // EraseH; cl and cr come back from EraseH and are handed to the animation.
            bool hasJam = ZMapPickeUtil.SameLineHHasJam(_eraseMap, co);
            _isWaitingForInput = false;
            ZEraseMsgResponse rsp = new ZEraseMsgResponse();
            ZCoordinate cl, cr;
            rsp.Pattern(
                ZPatternHelper.EraseH(
                    _eraseMap,
                    co,
                    out cl,
                    out cr,
                    hasJam,
                    false,
                    true
                )
            ).Animate(
                prefinedAnim.LineHErase(target, cl, cr, -1, false, true, "fx_dj_daodan_boom")
            );
            PlayRsp(rsp);

            InsertMsgsToTimeline(rsp.patterns.ToArray());

            return true;
        }

        /// <summary>
        /// Column counterpart of LineEraseH, with the same order of steps: SameLineVHasJam, EraseV
        /// and LineVErase, with ct and cb as the ends returned by EraseV.
        /// </summary>
        public bool LineEraseV(ZCoordinate co)
        {
            var cell = _eraseMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }
            var target = cell.MsgResponseTarget("line_erase", ZCellShape.CENTER);
            if (target == null)
            {
                return false;
            }
            bool hasJam = ZMapPickeUtil.SameLineVHasJam(_eraseMap, co);
            _isWaitingForInput = false;
            ZEraseMsgResponse rsp = new ZEraseMsgResponse();
            ZCoordinate ct, cb;
            rsp.Pattern(
                ZPatternHelper.EraseV(
                    _eraseMap,
                    co,
                    out ct,
                    out cb,
                    hasJam,
                    false,
                    true
                )
            ).Animate(
                prefinedAnim.LineVErase(target, ct, cb, -1, false, true, "fx_dj_daodan_boom")
            );
            PlayRsp(rsp);

            InsertMsgsToTimeline(rsp.patterns.ToArray());
            return true;
        }

        /// <summary>
        /// The shuffle animation is started and the waiting flag cleared only when
        /// CheckAndShuffle(true) reports success; otherwise the flag is left as it was.
        /// </summary>
        public bool Shuffle()
        {
            if (eraseMap.CheckAndShuffle(true))
            {
                ZStableUtil.ShuffleAniamtion(this);
                _isWaitingForInput = false;
                return true;
            }
            return false;
        }

        public void DisableDrop()
        {
            _dropEnable = false;
        }

        /// <summary>
        /// Returns null, never an empty set, both when drops are disabled and when nothing moved,
        /// so callers must test for null. In AI mode drop info is cleared instead of animated;
        /// otherwise only generated elements get a drop animation here.
        /// </summary>
        public HashSet<ZEraseElement> DropOneSeg()
        {
            if (_dropEnable)
            {
                HashSet<ZEraseElement> dropEles = _eraseMap.DropOneSeg();
                if (dropEles.Count > 0)
                {
                    foreach (var e in dropEles)
                    {
                        if (isAi)
                        {
                            e.dropInfo.Clear();
                        }
                        else if (e.dropInfo.isGen)
                        {
                            _animPlayer.AddAnim(_prefinedAnim.DropGen(e));
                        }
                    }
                    return dropEles;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when the bonus cap is reached; otherwise returns the
        /// messages for every erase pattern found. A non-empty result counts as one auto round and
        /// one Combo call.
        /// </summary>
        public List<ZEraseMsg> AutoMatchPattern()
        {
            if (IsBonusTimeReachMax())
            {
                return null;
            }
            var ptrs = ZPatternUtil.FindErasePatterns(_eraseMap);
            var msgs = ZPatternHelper.PatternMsgs(_eraseMap, ptrs);
            if (msgs.Count > 0)
            {
                _autoEraseRound += 1;
                Combo();
            }
            return msgs;
        }

        /// <summary>
        /// Time does not run while bonus mode is WAITING. The level is concluded here only if it
        /// has ended while the board was idle; a coin goal then goes to the bonus chain instead of
        /// failing.
        /// </summary>
        public void DecreaseTime(float dt)
        {
            if (_bonusMode == BonusMode.WAITING)
            {
                return;
            }
            _eraseRuntime.DecreaseTime(dt);
            if (_isWaitingForInput && _eraseRuntime.IsLevelEnded())
            {
                //end game or bonus mode
                if (runtime.goal.IsCoinGoal)
                {
                    BonusModeChain(new ZEraseMsgResponse());
                }
                else
                {
                    EndGame(EraseEndType.FAILED);
                }
                return;
            }
        }

        /// <summary>
        /// True only in RUNNING with bonusTimeSpecial at or above the cap; with a cap of 5, five
        /// specials stop matching and four do not.
        /// </summary>
        public bool IsBonusTimeReachMax()
        {
            if (isInBonusMode)
            {
                if (_eraseRuntime.bonusTimeSpecial >= _bonusTimeMaxSpecial)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends a successful chain. In RUNNING, success is reported only when StablizeBonus needs
        /// no more work. Before RUNNING, a level that qualifies for bonus is recorded as passed and
        /// reported as BONUS_TIME once; any other level reports SUCCESS.
        /// </summary>
        private void BonusModeChain(ZEraseMsgResponse rsp)
        {
            if (isInBonusMode)
            {
                bool needStable = ZStableUtil.StablizeBonus(this);
                if (!needStable)
                {
                    EndGame(EraseEndType.SUCCESS);
                }
            }
            else
                if (_hasBonusMode && ZStableUtil.IsNeedEnterBonusMode(this))
                    {
                        // The WAITING guard keeps a repeat call from recording the level again;
                        // while WAITING, a qualifying level does nothing here.
                        if (_bonusMode != BonusMode.WAITING)
                        {
                            //是bonus时间，写通关信息
                            runtime.RecordLevelSuccess();

                            // EnterBonusMode later moves WAITING to RUNNING.
                            EndGame(EraseEndType.BONUS_TIME);
                            // The state becomes WAITING only after EndGame returns, so an
                            // EnterBonusMode call made inside the listener's EraseEnd callback
                            // still sees the old state and returns false.
                            _bonusMode = BonusMode.WAITING;
                        }
                    }
                    else
                    {
                        EndGame(EraseEndType.SUCCESS);
                    }
        }

        /// <summary>
        /// Runs once per idle period: the guard drops repeat calls until an operation clears the
        /// flag. It sends the wait event, notifies the listener and resets the auto-erase round
        /// count.
        /// </summary>
        private void WaitForInput()
        {
            if (_isWaitingForInput)
            {
                return;
            }
            Singleton<ZEventManager>.Instance.Send(GameEvents.GameMatchWaitForInput.Create());

            _isWaitingForInput = true;
            if (_listener != null)
            {
                _listener.WaitForInput();
            }
            _autoEraseRound = 0;
        }

        /// <summary>
        /// Move-limited goals: a finished target is checked first, so it wins even when
        /// IsLevelEnded is also true. After that, an ended level or a board with no possible move
        /// fails, and otherwise the player is asked for input.
        /// </summary>
        private void ChainOverMoveMode(ZEraseMsgResponse rsp)
        {
            if (_eraseRuntime.goal.IsTargetFinished())
            {
                BonusModeChain(rsp);
            }
            else if (_eraseRuntime.IsLevelEnded() || !_eraseMap.HasPossibleMove())
            {
                EndGame(EraseEndType.FAILED);
            }
            else
            {
                WaitForInput();
            }
        }

        /// <summary>
        /// Coin goals never fail here. An ended level or a board with no possible move goes to
        /// BonusModeChain, which reports SUCCESS or BONUS_TIME, or nothing while stabilizing or
        /// WAITING.
        /// </summary>
        private void ChainOverTimeMode(ZEraseMsgResponse rsp)
        {
            if (_eraseRuntime.IsLevelEnded() || !_eraseMap.HasPossibleMove())
            {
                BonusModeChain(rsp);
            }
            else
            {
                WaitForInput();
            }
        }

        /// <summary>
        /// Called when a chain settles. If StablizeChainOver reports that more stabilizing is
        /// needed, no outcome is chosen on this call. Coin goals follow the time rules and all
        /// other goals the move rules.
        /// </summary>
        public void ChainOver()
        {
            ZEraseMsgResponse rsp = new ZEraseMsgResponse();
            bool needStable = ZStableUtil.StablizeChainOver(this, _dropEnable);
            if (needStable)
            {
                return;
            }
            if (_eraseRuntime.goal.IsCoinGoal)
            {
                ChainOverTimeMode(rsp);
            }
            else
            {
                ChainOverMoveMode(rsp);
            }
        }

        /// <summary>
        /// Acts only in WAITING with bonus enabled. It switches to RUNNING, clears the waiting flag
        /// so a later WaitForInput is not dropped, and re-runs ChainOver so that any BonusModeChain
        /// reached from it takes the RUNNING branch. In any other state it returns false and
        /// changes nothing.
        /// </summary>
        public bool EnterBonusMode()
        {
            if (_hasBonusMode && _bonusMode == BonusMode.WAITING)
            {
                _bonusMode = BonusMode.RUNNING;
                if (_isWaitingForInput)
                {
                    _isWaitingForInput = false;
                }
                ChainOver();
                return true;
            }
            return false;
        }

        private void EndGame(EraseEndType type)
        {
            // SUCCESS and BONUS_TIME leave the timeline running, so the bonus plays out; FAILED
            // stops it before the listener is told.
            if (type == EraseEndType.FAILED)
            {
                timeline.StopTimeline();
            }
            if (_listener != null)
            {
                _listener.EraseEnd(type);
            }
        }

        //一轮消除,math和stable都算消除轮, 最后结算后再连击
        public int Combo()
        {
            // Calls at 10.0 s and 11.0 s give rounds 1 and then 2 (gap 1.0 ≤ 1.5), and a call at
            // 13.0 s resets to 1 (gap 2.0). The timestamp starts at 0 and Start does not reset the
            // counter, so a first call within 1.5 s of startup counts as 2.
            float deltaTime = Time.time - _lastComboTimestamp;
            if (deltaTime > ComboMaxInterval)
            {
                _comboEraseRound = 1;
            }
            else
            {
                _comboEraseRound ++;
            }
            _lastComboTimestamp = Time.time;
            return _comboEraseRound;
        }

        //do match / stable

        public void DealOnePattern(ZEraseMsg ptr, ZEraseMsgResponse rsp)
        {
            // Both flags depend only on the message name, so they are computed once. Neighbor
            // coordinates from every forwarding element go into one set and are sent as a single
            // NeighborPattern after the loop, which merges the duplicates that adjacent cells
            // produce.
            bool shouldNotifyNeighbor = ZMsgUtil.ShouldNotifyNeighbor(ptr.msg);
            bool shouldNotifylv = ZMsgUtil.ShouldNotifyOtherLv(ptr.msg);
            HashSet<ZCoordinate> neighborSet = new HashSet<ZCoordinate>();
            int notifyColor = 0;
            foreach (var c in ptr.elements)
            {
                var cell = _eraseMap.GetCell(c);
                if (cell == null)
                {
                    continue;
                }
                // "other_level_notify" goes to each of layers 0 to 7 whose center element can
                // handle it; other messages go to the single element that MsgTarget picks for the
                // pattern's shape.
                if (String.Equals(ptr.msg, "other_level_notify"))
                {
                    //通知别层
                    for (int lv = 0; lv < 8; lv++)
                    {
                        var target = cell.Get((ZElementLayer)(uint)lv, ZCellShape.CENTER);
                        if (target == null)
                        {
                            continue;
                        }
                        if (!ZMsgUtil.CanHandleMsg(target, "other_level_notify"))
                        {
                            continue;
                        }
                        ZMsgUtil.SendMsg(target, ptr, this, rsp);
                    }
                }
                else
                {
                    var target = cell.MsgTarget(ptr.msg, ptr.shape);
                    if (target != null)
                    {
                        //收msg元素like 石头
                        ZMsgUtil.SendMsg(target, ptr, this, rsp);
                        //向同层传递消除消息
                        if ((shouldNotifylv && target.pass_same_level_msg))
                        {
                            rsp.Pattern(ZPatternHelper.SameLevelPattern(c, ptr.group_id));
                        }
                        //向周围传递消除消息
                        if ((shouldNotifyNeighbor && target.pass_neighbor_msg))
                        {
                            // notifyColor keeps the color of the last element that forwarded to
                            // neighbors, so a pattern that mixes colors sends only that one.
                            notifyColor = target.color;
                            neighborSet.Add(c + ZDirection.UP);
                            neighborSet.Add(c + ZDirection.DOWN);
                            neighborSet.Add(c + ZDirection.LEFT);
                            neighborSet.Add(c + ZDirection.RIGHT);
                        }
                    }
                }
            }
            if (neighborSet.Count > 0)
            {
                rsp.Pattern(ZPatternHelper.NeighborPattern(neighborSet, ptr.group_id, notifyColor));
            }
        }


        /// <summary>
        /// Applies a response in a fixed order: scores and special count, cell blocks, erases,
        /// collected targets, generated elements and then modifications. It then hands every
        /// animation, including those added during this call, to the player at once, and returns
        /// the elements it placed, gens first.
        /// </summary>
        public List<ZEraseElement> PlayRsp(ZEraseMsgResponse rsp)
        {
            _eraseRuntime.IncreaseLevelScore(rsp.levelScore);

            _eraseRuntime.IncreaseSpecial(rsp.genSpecial, isInBonusMode);

            if (!isInBonusMode)
            {
                int key = _eraseRuntime.levelId;
                // Score is added only outside bonus mode, and only in the editor or from level
                // M3EnergyOpenLevel upward; with that setting at 10, level 9 adds nothing and
                // level 10 adds rsp.score.
                bool followConnect = isEditor || !(key < ZTableManager.Instance.GetGameConfigByID(1).M3EnergyOpenLevel);
                //添加判断避免野兽收到伤害
                if (followConnect)
                    _eraseRuntime.IncreaseScore(rsp.score);
            }

            //datas
            foreach (var blockCell in rsp.blockCells)
            {
                timeline.InsertCellBlockSegmeng(this, blockCell.co, blockCell.segCount);
            }

            // The reference check skips an element that an earlier erase or map change has already
            // replaced, so the same element is not removed or collected twice.
            foreach (var erase in rsp.erases)
            {
                //质检 需要消除的元素是否已经不在map上
                if (erase != _eraseMap.GetElement(erase.coordinate, erase.layer, erase.shape))
                {
                    continue;
                }
                if (erase.group == ZElementGroup.NORMAL)
                {
                    //普通块消除, 产生能量炸弹
                    ZEraseMsg ptr = ZPatternHelper.EnergyBomb(_eraseMap, erase);
                    if (ptr != null)
                    {
                        timeline.InsertMatchSegment(this, ptr);
                    }
                }
                else if (ZEraseDefine.IsSpecialElement(erase.group) && isInBonusMode)
                {
                    // During bonus, erasing a special element turns it into coins through
                    // MagicToCoin.
                    runtime.IncreaseBonusScore(ZEraseDefine.MagicToCoin(erase.name));
                    Singleton<ZEventManager>.Instance.Send(GameEvents.EraseMagicExplore.Create(erase));
                }

                if (erase.layer == ZElementLayer.OBJECT)
                {
                    //通知一下target消除了
                    timeline.InsertMatchSegment(this, ZPatternHelper.CreateEraseMsg("object_level_erase", new ZCoordinate[] { erase.coordinate }));
                }
                _eraseMap.RemoveElement(erase.coordinate, erase.layer, erase.shape);
                //放在消除后面防止相互改变

                _eraseRuntime.goal.CollectElement(erase.name);
            }
            // Names in rsp.targets count toward the goal without any element being removed.
            foreach (var alter in rsp.targets)
            {
                _eraseRuntime.goal.CollectElement(alter);
            }
            {
                List<ZEraseElement> elements = new List<ZEraseElement>();
                // A gen is skipped when its slot already holds an element of the same name, so it
                // is neither placed nor counted by GenerateElement; otherwise SetElement places
                // the new element. The callback runs before the generate animation is built.
                foreach (var gen in rsp.gens)
                {
                    ZEraseElement e = new ZEraseElement(gen.name);
                    ZEraseElement p = _eraseMap.GetElement(gen.co, e.layer, e.shape);
                    if (p == null || p.name != gen.name)
                    {
                        _eraseMap.SetElement(gen.co, e, true);
                        _eraseRuntime.goal.GenerateElement(e.name);
                        if (gen.callback != null)
                        {
                            gen.callback(e);
                        }
                        if (gen.onGenerate != null)
                        {
                            IEraseAnim[] genAinms = gen.onGenerate(e, gen.animDelay);
                            rsp.Animate(genAinms);
                        }
                        else
                        {
                            rsp.Animate(_prefinedAnim.SimpleGen(e, gen.animDelay));
                        }
                        elements.Add(e);
                    }
                }
                // Only modifications that change the name are applied: the old element is removed,
                // and a new one with the target name and the old shape is placed at the same
                // coordinate. Unlike gens, the callback runs after the animation is built.
                foreach (var modify in rsp.modifes)
                {
                    ZEraseElement e = modify.element;
                    if (modify.toName != e.name)
                    {
                        ZEraseElement removedEle = _eraseMap.RemoveElement(e.coordinate, e.layer, e.shape);
                        // When nothing was removed, the object-layer element, or an empty one, is
                        // used as the source of the modify animation.
                        if (removedEle == null)
                        {
                            //boss如果出生时自带体力,会触发这个
                            removedEle = _eraseMap.GetElementOrEmpty(e.coordinate, ZElementLayer.OBJECT, ZCellShape.CENTER);
                        }
                        var ele = new ZEraseElement(modify.toName, e.shape);
                        _eraseMap.SetElement(e.coordinate, ele, true);
                        IEraseAnim[] modifyAnims;
                        if (modify.onModify != null)
                        {
                            modifyAnims = modify.onModify(removedEle, ele, modify.animDelay);
                        }
                        else
                        {
                            modifyAnims = _prefinedAnim.SimpleModify(removedEle, ele, modify.animDelay);
                        }
                        if (modify.callback != null)
                        {
                            modify.callback(ele);
                        }
                        rsp.Animate(modifyAnims);
                        elements.Add(ele);
                    }
                }
                // The animations appended by gens and modifications above are included, because
                // they were added to rsp before this call.
                _animPlayer.AddAnim(rsp.anims.ToArray());

                return elements;
            }
        }
    }

}
