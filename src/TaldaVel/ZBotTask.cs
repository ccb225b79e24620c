/*
 * Plays one erase level with no human input, letting a bot pick every move. The constructor builds
 * the map, runtime data and flow for a single map and registers itself as the flow's listener. Run
 * ticks the flow's timeline in a loop. Each time the flow calls WaitForInput, the loop asks the AI
 * for one swap or tap. The loop stops when EraseEnd is called or the AI finds no move, and results
 * are then read through isSuccess, score and the remaining moves or time.
 */
using System;
using UnityEngine;

namespace TaldaVel
{

    public class ZBotTask:IEraseFlowListener
    {
        private ZEraseMapData _mapData;
        private ZAnimationPlayer _player;
        private ZEraseRuntimeData _runtimeData;
        private ZEraseFlow _eraseFlow;
        private ZEraseMap _eraseMap;
        private ZBotAI _ai;
        /// <summary>
        /// One instance is shared by every ZBotTask.
        /// </summary>
        private static ZPredefinedAnim _prefefinedAnim = new ZPredefinedAnim(null, true);
        private bool _isWaitingForInput = false;
        private bool _isEnded = false;
        private bool _isSuccess = false;

        public ZBotTask(ZEraseMapData mapData, String[] boosters, bool aiSuccessMode = false)
        {
            _mapData = mapData;
            _player = GameUtils.GetOrAddComponent<ZAnimationPlayer>(Singleton<ZEraseManager>.Instance.gameObject);
            _eraseMap = new ZEraseMap(_mapData, null);
            _runtimeData = new ZEraseRuntimeData(0, new [] {_mapData}, boosters, null, FennoDorMode.NORMAL);
            _eraseFlow = new ZEraseFlow(_runtimeData, _prefefinedAnim, _player, this);
            _eraseFlow.isAi = true;
            _ai = new ZBotAI(aiSuccessMode);
        }

        public bool isSuccess
        {
            get { return _isSuccess; }
        }

        public Int32 score
        {
            get;
            private set;
        }

        public float leftMoveOrTime
        {
            // Gives moves left in MOVE mode and time left in any other mode.
            get { return _runtimeData.mode == ZMapMode.MOVE ? _runtimeData.moveLeft : _runtimeData.timeLeft; }
        }

        public int shuffCount
        {
            get { return _runtimeData.autoShuffCount; }
        }

        public void Run()
        {
            _eraseFlow.Start(_eraseMap, true);
            _eraseFlow.ReplaceBoosterItems(_runtimeData.usedItems, true);
            _ai.Init(_eraseFlow);
            _isEnded = false;
            // Runs synchronously, so it returns only once the flow calls EraseEnd or the AI runs
            // out of moves.
            while(!_isEnded)
            {
                _eraseFlow.timeline.Tick();
                if(_isWaitingForInput)
                {
                    ZBotAI.AIMove aMove = _ai.GetMove();
                    // no swap or tap found
                    if(aMove == null)
                    {
                        // Leaving here skips EraseEnd, so score stays at its default and isSuccess
                        // stays false.
                        break;
                    }
                    if(aMove.type == ZBotAI.AIMoveType.SWAP)
                    {
                        _eraseFlow.Swap(aMove.coFrom, aMove.coTo);
                    } else
                    {
                        _eraseFlow.Tap(aMove.coFrom);
                    }
                    // Cleared so the AI is asked only once per input request from the flow.
                    _isWaitingForInput = false;
                }
            }
        }

        public void EraseEnd(EraseEndType type)
        {
            _isEnded = true;
            // Any end type other than FAILED counts as success.
            _isSuccess = type != EraseEndType.FAILED;
            this.score = _runtimeData.levelScore;

        }

        public void WaitForInput()
        {
            _isWaitingForInput = true;
        }
    }
}
