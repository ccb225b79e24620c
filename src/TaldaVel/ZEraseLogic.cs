using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Puts a match-3 board on screen for a normal level or a weekly stage and runs it: builds the
    /// runtime and the map controller under the game dialog, ticks them, passes board gestures on,
    /// adds bought or rewarded moves, and tears the board down when the game ends.
    /// </summary>
    public class ZEraseLogic : ZLogicBase
    {
        private ZEraseMapController _controller;
        private ZEraseGameDialog _gameDialog;
        private uint _allowedActions = (uint)ZEraseActionType.ALL;

        protected override void registerEvents()
        {
            FennoDorEventComponent ec = GetEventComp();
            ec.Listen<GameEvents.EraseStartGame>((GameEvents.EraseStartGame evt) =>
            {
                StartGame(evt.levelId, 0, evt.mapDatas, evt.extraData, evt.usedItems, FennoDorMode.NORMAL, evt.isEditor);
            });
            ec.Listen<GameEvents.EraseStartChallenge>((GameEvents.EraseStartChallenge evt) =>
            {
                StartGame(evt.stageId, evt.index, evt.mapDatas, evt.extraData, evt.usedItems, FennoDorMode.CHALLENGE, false);
            });
            ec.Listen<GameEvents.EraseAction>((GameEvents.EraseAction evt) =>
            {
                OnAction(evt.eventType, evt.coordinate, evt.direction);
            });
            ec.Listen<GameEvents.EraseSetActionAllowed>((GameEvents.EraseSetActionAllowed evt) =>
            {
                _allowedActions = evt.mask;
            });
            ec.Listen<GameEvents.EraseIncreaseMove>((GameEvents.EraseIncreaseMove evt) =>
            {
                Continue(evt.move, evt.booster);
            });
            ec.Listen<GameEvents.FinishM3Level>((GameEvents.FinishM3Level evt) =>
            {
                FinishLevel(evt.level);
            });
            ec.Listen<GameEvents.EraseEndGame>((GameEvents.EraseEndGame evt) =>
            {
                EndGame();
            });
        }

        /// <summary>
        /// A game still on the board is torn down first. Every gesture is allowed again at the
        /// start.
        /// </summary>
        private void StartGame(int id, int index, ZEraseMapData[] mapDatas, ZEraseMapExtraData extraData, string[] usedItems, FennoDorMode mode, bool isEditor)
        {
            EndGame();
            _allowedActions = (uint)ZEraseActionType.ALL;

            ZEraseRuntimeData runtime = new ZEraseRuntimeData(id, mapDatas, usedItems, extraData, mode);
            runtime.stageLevelIndex = index;

            _gameDialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Dialog") as ZEraseGameDialog;
            _controller = new ZEraseMapController(runtime, _gameDialog, isEditor);
            Singleton<ZEraseManager>.Instance.eraseController = _controller;
            _controller.Start();
        }

        /// <summary>
        /// The player's gestures on the board: a tap uses the booster armed on the game dialog, a
        /// double tap fires a special piece, a drag swaps with the neighbour. Gestures an intro has
        /// switched off are dropped.
        /// </summary>
        private void OnAction(ZEraseActionType type, ZCoordinate co, ZDirection dir)
        {
            if (_controller == null || (_allowedActions & (uint)type) == 0)
            {
                return;
            }
            switch (type)
            {
                case ZEraseActionType.TAP:
                    TapBooster(co);
                    break;
                case ZEraseActionType.DOUBLE_TAP:
                    _controller.DoubleTapElement(co);
                    break;
                case ZEraseActionType.DRAG:
                    _controller.DragElement(co, dir);
                    break;
            }
        }

        /// <summary>
        /// A used booster is reported and its button released; a booster that finds nothing to hit
        /// is released with the dialog's hint. While the board is busy the booster stays armed.
        /// </summary>
        private void TapBooster(ZCoordinate co)
        {
            if (_gameDialog == null || string.IsNullOrEmpty(_gameDialog.boosterId))
            {
                return;
            }
            string boosterId;
            if (_controller.BoosterTapElement(co, out boosterId))
            {
                GetEventComp().Send(GameEvents.UseBoosterItemDone.Create(true, boosterId));
                _gameDialog.FinishBooster(boosterId, true);
            }
            else if (_controller.canOperate)
            {
                _gameDialog.FinishBooster(boosterId, false);
            }
        }

        /// <summary>
        /// A continue after the limit ran out: moves (or seconds in a timed level) are added, and
        /// the board starts again with any extra boosters put on it.
        /// </summary>
        private void Continue(int move, string[] boosters)
        {
            if (_controller == null)
            {
                return;
            }
            ZEraseRuntimeData runtime = _controller.eraseRuntime;
            if (runtime.mode == ZMapMode.MOVE)
            {
                runtime.AddMove(move);
            }
            else
            {
                runtime.AddTime(move);
            }
            _controller.Restart(boosters);
        }

        /// <summary>
        /// Winning the player's current level records it and opens the next one, if the level
        /// table has it; the last level stays current once finished.
        /// </summary>
        private void FinishLevel(int level)
        {
            ZUserData user = Singleton<FennoDorRuntime>.Instance.userData;
            if (level < user.GetLevel())
            {
                return;
            }
            user.SetFinishedLevel(level);
            if (ZTableManager.Instance.GetM3LevelByID(level + 1) != null)
            {
                user.SetLevel(level + 1);
            }
        }

        private void EndGame()
        {
            // The dialog goes first: losing the top pauses the controller, which needs its board.
            if (_gameDialog != null)
            {
                Singleton<ZUIManager>.Instance.PopDialog(_gameDialog);
                _gameDialog = null;
            }
            if (_controller != null)
            {
                _controller.Release();
                if (Singleton<ZEraseManager>.Instance.eraseController == _controller)
                {
                    Singleton<ZEraseManager>.Instance.eraseController = null;
                }
                _controller = null;
            }
        }

        private void Update()
        {
            if (_controller != null)
            {
                _controller.Update();
            }
        }

        private void FixedUpdate()
        {
            if (_controller != null)
            {
                _controller.FixedUpdate();
            }
        }
    }
}
