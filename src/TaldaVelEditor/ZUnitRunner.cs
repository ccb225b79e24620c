using TaldaVel;

namespace TaldaVelEditor
{
    /// <summary>
    /// Plays one unit test case on a board with no view: whenever the flow waits for input the
    /// next scripted action is made. When the actions run out or the level ends, the board is
    /// checked against the case's goals.
    /// </summary>
    public class ZUnitRunner : IEraseFlowListener
    {
        private static ZPredefinedAnim _predefinedAnim = new ZPredefinedAnim(null, true);
        private ZUnitTest _test;
        private ZEraseMap _eraseMap;
        private ZEraseRuntimeData _runtime;
        private ZEraseFlow _eraseFlow;
        private bool _isWaitingForInput = false;
        private bool _isEnded = false;
        private bool _isSuccess = false;

        public ZUnitRunner(ZEraseMapData mapData, ZUnitTestData data)
        {
            _test = new ZUnitTest(data);
            ZAnimationPlayer player = GameUtils.GetOrAddComponent<ZAnimationPlayer>(Singleton<ZEraseManager>.Instance.gameObject);
            _eraseMap = new ZEraseMap(mapData, null);
            _runtime = new ZEraseRuntimeData(0, new[] { mapData }, new string[0], null, FennoDorMode.NORMAL);
            _eraseFlow = new ZEraseFlow(_runtime, _predefinedAnim, player, this);
            _eraseFlow.isAi = true;
            // A case without drops keeps the board as laid out, so its goals count only what the
            // actions clear.
            if (!data.canDrop)
            {
                _eraseFlow.DisableDrop();
            }
        }

        /// <summary>
        /// False as soon as an action is refused; otherwise the goals decide.
        /// </summary>
        public bool Run()
        {
            _eraseFlow.Start(_eraseMap, true);
            int actionIdx = 0;
            while (!_isEnded)
            {
                _eraseFlow.timeline.Tick();
                if (_isWaitingForInput)
                {
                    if (actionIdx >= _test.actionCount)
                    {
                        break;
                    }
                    _isWaitingForInput = false;
                    if (!_test.DoAction(_eraseFlow, actionIdx++))
                    {
                        return false;
                    }
                }
            }
            return _test.IsTaskPassed(_eraseMap, _isSuccess);
        }

        public void EraseEnd(EraseEndType type)
        {
            _isEnded = true;
            _isSuccess = type != EraseEndType.FAILED;
        }

        public void WaitForInput()
        {
            _isWaitingForInput = true;
        }
    }
}
