/*
 * Holds the mutable state of one level run: its map pages, remaining moves or time, scores,
 * counters and a lifecycle state. The constructor calls LoadPage(0), which loads the goal and sets
 * the budget from the page's limit and the extra map data. Callers then Start, spend budget
 * through DoMove, DecreaseTime, CostMoveOrTime or DoBonusOnce, advance with NextPage and finish
 * with End. The current page's mode picks the budget: MOVE uses moves, and other modes use time.
 * The three events fire after most budget and score changes, but ClearEnergyScore and
 * IncreaseBonusScore raise none.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseRuntimeData
    {
        /// <summary> 系统数据 </summary>
        private string _uuid;
        public string UUID
        {
            get { return _uuid; }
        }
        private int _startTime;
        public int startTime
        {
            get { return _startTime; }
        }
        private int _endTime;
        public int endTime
        {
            get { return _endTime; }
        }

        /// <summary>
        /// 关卡数值
        /// </summary>
        private int _glodMultiply = 1;
        private FennoDorMode _gameMode;
        public FennoDorMode gameMode
        {
            get { return _gameMode; }
        }
        private ZEraseMapData[] _mapDatas;
        /// <summary>
        /// Indexes _mapDatas by _currentPage, so it throws if the array is empty; mode and the
        /// progress ratio both read through it.
        /// </summary>
        public ZEraseMapData mapData
        {
            get
            {
                return _mapDatas[_currentPage];
            }
        }

        public ZEraseMapData[] mapDatas {
            get { return _mapDatas; }
        }

        private ZEraseMapExtraData _extraMapData;
        public ZEraseMapExtraData extraMapData
        {
            get { return _extraMapData; }
        }

        /// <summary>
        /// stageId starts equal to levelId, but only levelId can be reassigned later. _goal has to
        /// exist before LoadPage(0) because LoadPage calls _goal.Load; with an empty mapDatas,
        /// LoadPage returns at once and the goal is never loaded.
        /// </summary>
        public ZEraseRuntimeData(int levelId, ZEraseMapData[] mapDatas, string[] usedItems, ZEraseMapExtraData extraMapData, FennoDorMode gameMode)
        {
            _uuid = ZPlatformUtils.Instance.GenUUID(10);
            _levelId = levelId;
            _stageId = levelId;
            _mapDatas = mapDatas;
            _usedItems = usedItems;
            _extraMapData = extraMapData;
            _gameMode = gameMode;
            _goal = new ZEraseGoal();
            LoadPage(0);
        }

        /// <summary>
        /// Follows the current page, so changing page can switch between move and time rules.
        /// </summary>
        public ZMapMode mode
        {
            get
            {
                return mapData.mode;
            }
        }
        /// <summary>
        /// 当前关卡id
        /// </summary>
        private int _levelId;
        public int levelId
        {
            get { return _levelId; }
            set { _levelId = value; }
        }
        private int _stageId;
        public int stageId
        {
            get { return _stageId; }
        }
        private int _stageLevelIndex;
        public int stageLevelIndex {
            get { return _stageLevelIndex; }
            set { _stageLevelIndex = value; }
        }

        public enum State
        {
            INIT,
            RUNNING,
            ENDED
        }

        /// <summary>
        /// Starts as INIT, the enum's zero value, until Start or Restart sets RUNNING.
        /// </summary>
        private State _state;

        private int _buyContinueTimes;
        private int _watchedRvTimes;

        public void increaseContinueTimes()
        {
            _buyContinueTimes++;
        }
        public int ContinueTimes
        {
            get { return _buyContinueTimes; }
        }

        public void increaseWatchedRvTimes()
        {
            _watchedRvTimes++;
        }
        /// <summary>
        /// times is 1 in every branch, so this returns true only while _watchedRvTimes is below 1.
        /// </summary>
        public bool canWatchRv()
        {
            var times = 1;
            if(mode == ZMapMode.TIME)
            {
                times = 1;
            }
            return _watchedRvTimes < times;
        }

        /// <summary>
        /// Defaults to 1, and LoadPage does not touch it, so it carries across pages.
        /// </summary>
        public int glodMultiply
        {
            get { return _glodMultiply; }
            set { _glodMultiply = value; }
        }


        /// <summary> 剩余时间 </summary>
        private float _timeLeft;
        public float timeLeft
        {
            get { return _timeLeft; }
        }

        private ZEraseGoal _goal;
        public ZEraseGoal goal
        {
            get
            {
                return _goal;
            }
        }

        private int _moveLeft;
        public int moveLeft { get { return _moveLeft; } }

        /// <summary>
        /// Only LoadPage sets this, and only in CHALLENGE mode; in other modes it stays 0, so the
        /// Math.Min calls keep _moveUsed at 0.
        /// </summary>
        private int _moveUsedMax;
        private int _moveUsed;
        public int moveUsed { get { return _moveUsed; } }

        private int _levelScore;//本页获得的分数
        public int levelScore
        {
            get { return _levelScore; }
        }
        private int _energyScore;//本页获得的分数
        public int energyScore
        {
            get { return _energyScore; }
        }

        /// <summary>
        /// LoadPage never resets this, unlike the page scores, so it totals every page.
        /// </summary>
        private int _bonusScore;
        public int bonusScore
        {
            get { return _bonusScore; }
        }
        
        private int _combineSpecial;
        public int combineSpecial
        {
            get { return _combineSpecial; }
        }
        private int _bonusTimeSpecial;
        public int bonusTimeSpecial
        {
            get { return _bonusTimeSpecial; }
        }

        private int _gemCost;
        public int gemCost
        {
            get { return _gemCost; }
        }

        public void CostGemInGame(int value)
        {
            _gemCost += value;
        }

        private string[] _usedItems;
        public string[] usedItems
        {
            get { return _usedItems; }
        }


        public event Action MoveChangeEvent;
        public event Action ScoreUpdateEvent;
        public event Action EnergyScoreUpdateEvent;

        private int _currentPage;
        public int currentPage
        {
            get { return _currentPage; }
        }

        public int totalPage
        {
            get { return _mapDatas.Length; }
        }

        public bool isInMainPage
        {
            get
            {
                // The last page counts as main: with 3 pages, only index 2 qualifies.
                return currentPage == totalPage - 1;
            }
        }
        /// <summary>
        /// Ignores out-of-range indices and changes nothing. The goal loads before the budget
        /// because the last-page adjustment reads goal.IsCoinGoal.
        /// </summary>
        public void LoadPage(int p)
        {
            if (p < 0 || p >= totalPage)
            {
                return;
            }
            _currentPage = p;
            _goal.Load(mapData);
            _timeLeft = _moveLeft = mapData.limit;
            // CHALLENGE reads _extraMapData without a null check and also sets the _moveUsed cap.
            // In other modes, the last page of a non-coin goal adds moveDelta with a floor of 1:
            // limit 20 with delta -25 gives 1.
            if(_gameMode == FennoDorMode.CHALLENGE)
            {
                _moveLeft = this._extraMapData.moveLeft;
                _moveUsedMax = _moveLeft;
            }
            else if(this.extraMapData != null && p == totalPage - 1 && !this.goal.IsCoinGoal)
            {
                _moveLeft = Math.Max(1, _moveLeft + extraMapData.moveDelta);
            }
            // Only the per-page counters reset; _bonusScore, _moveUsed and _gemCost persist.
            _levelScore = 0;
            _energyScore = 0;
            _combineSpecial = 0;
            _bonusTimeSpecial = 0;
            // Raised after every field is set, so listeners read the new page's values.
            if (MoveChangeEvent != null) MoveChangeEvent();
            if (ScoreUpdateEvent != null) ScoreUpdateEvent();
        }

        public void IncreaseLevelScore(int score)
        {
            _levelScore += score;
            ScoreUpdated();
        }

        /// <summary>
        /// This adds to the energy score, not the level score.
        /// </summary>
        public void IncreaseScore(int score)
        {
            _energyScore += score;
            if (EnergyScoreUpdateEvent != null) EnergyScoreUpdateEvent();
        }
        public void IncreaseBonusScore(int score)
        {
            _bonusScore += score;
        }

        /// <summary>
        /// Raises no EnergyScoreUpdateEvent, so listeners keep showing the old value until the next
        /// change.
        /// </summary>
        public void ClearEnergyScore()
        {
            _energyScore = 0;
        }

        /// <summary>
        /// _startTime is stamped only on page 0, so starting a later page keeps the first page's
        /// time.
        /// </summary>
        public void Start()
        {
            _state = State.RUNNING;
            if (_currentPage == 0)
            {
                _startTime = ZTimeUtils.GetLocalStableTime();
            }
        }

        public bool HasNextPage()
        {
            return currentPage < totalPage - 1;
        }

        /// <summary>
        /// Returns false on the last page and changes nothing there.
        /// </summary>
        public bool NextPage()
        {
            if (_currentPage < totalPage - 1)
            {
                LoadPage(_currentPage + 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only sets RUNNING; it does not reload the page, budgets or scores.
        /// </summary>
        public void Restart()
        {
            _state = State.RUNNING;
        }

        /// <summary>
        /// Ending before the last page leaves _endTime unchanged.
        /// </summary>
        public void End()
        {
            if (isInMainPage)
            {
                _endTime = ZTimeUtils.GetLocalStableTime();
            }
            _state = State.ENDED;
        }

        public void IncreaseSpecial(int n, bool isBounseTime)
        {
            _combineSpecial += n;
            if (isBounseTime)
            {
                _bonusTimeSpecial += n;
            }
        }

        /// <summary>
        /// Floors the budget at 1, so a cost alone never makes IsLevelEnded true: 3 moves with a
        /// cost of 5 leaves 1. Every non-MOVE mode spends time.
        /// </summary>
        public void CostMoveOrTime(int value)
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(1, _moveLeft - value);
                _moveUsed = Math.Min(_moveUsedMax, _moveUsed + value);
            }
            else
            {
                _timeLeft = Math.Max(1, _timeLeft - value);
            }
            if (MoveChangeEvent != null) MoveChangeEvent();
        }

        /// <summary>
        /// Neither AddMove nor AddTime checks the mode or caps the value, so the progress ratio can
        /// go above 1.
        /// </summary>
        public void AddMove(int move)
        {
            _moveLeft += move;
            if (MoveChangeEvent != null) MoveChangeEvent();
        }

        public void AddTime(int time)
        {
            _timeLeft += time;
            if (MoveChangeEvent != null) MoveChangeEvent();
        }

        /// <summary>
        /// Works only in MOVE mode and floors at 0, so spending the last move ends the level.
        /// </summary>
        public void DoMove()
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(_moveLeft - 1, 0);
                _moveUsed = Math.Min(_moveUsedMax, _moveUsed + 1);
                if (MoveChangeEvent != null) MoveChangeEvent();
            }
        }

        /// <summary>
        /// Works only in TIME mode. Once time reaches zero it is pinned at -0.000001, so
        /// IsLevelEnded reports the end and the value goes no lower: 0.5 left with dt 0.8 gives
        /// -0.000001.
        /// </summary>
        public void DecreaseTime(float dt)
        {
            if (mode == ZMapMode.TIME)
            {
                _timeLeft -= dt;
                if (_timeLeft <= 0)
                {
                    _timeLeft = -0.000001f;
                }
                if (MoveChangeEvent != null) MoveChangeEvent();
            }
        }

        public void ScoreUpdated()
        {
            if (ScoreUpdateEvent != null) ScoreUpdateEvent();
        }

        /// <summary>
        /// An explicit End takes precedence; otherwise the level has ended when the current mode's
        /// budget is at or below 0.
        /// </summary>
        public bool IsLevelEnded()
        {
            if (_state == State.ENDED)
            {
                return true;
            }

            if (mode == ZMapMode.MOVE)
            {
                return _moveLeft <= 0;
            }

            return _timeLeft <= 0f;
        }

        /// <summary>
        /// Gives the remaining share of the page limit: 5 moves of 20 gives 0.25. Float division
        /// means a limit of 0 gives infinity or NaN rather than an exception.
        /// </summary>
        public float GetMoveOrTimeProcess()
        {
            if (mode == ZMapMode.MOVE)
            {
                return (float)_moveLeft / (float)mapData.limit;
            }
            return _timeLeft / (float)mapData.limit;
        }

        public bool hasEnded
        {
            get { return _state == State.ENDED; }
        }

        private int _successMoveLeft;
        public int successMoveLeft
        {
            get { return _successMoveLeft; }
        }
        private int _successTimeLeft;
        public int successTimeLeft
        {
            get
            {
                return _successTimeLeft;
            }
        }

        public void DoBonusOnce()
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(_moveLeft - 1, 0);
                if (MoveChangeEvent != null) MoveChangeEvent();
            }
            else
            {
                _timeLeft = Mathf.Max(0, _timeLeft - BONUS_TIME_SCALE);
                if (MoveChangeEvent != null) MoveChangeEvent();
            }
        }

        private const int BONUS_TIME_SCALE = 3;

        /// <summary>
        /// Counts the DoBonusOnce calls the remaining budget covers. With 8 time left, 8/3 rounds
        /// to 3, and three calls take time from 8 to 5, to 2, then to 0 because of the floor.
        /// </summary>
        public int GetBonusStep()
        {
            if (mode == ZMapMode.MOVE)
            {
                return _moveLeft;
            }
            else
            {
                return Mathf.RoundToInt(_timeLeft / (float)BONUS_TIME_SCALE);
            }
        }

        /// <summary>
        /// The int cast truncates time, so 12.9 is recorded as 12.
        /// </summary>
        public void RecordLevelSuccess()
        {
            if (mode == ZMapMode.MOVE)
            {
                _successMoveLeft = _moveLeft;
            }
            else
            {
                _successTimeLeft = (int)_timeLeft;
            }
        }

        private int _autoShuffCount;
        public int autoShuffCount
        {
            get { return _autoShuffCount; }
        }

        public void AutoShuff()
        {
            _autoShuffCount++;
        }
    }
}
