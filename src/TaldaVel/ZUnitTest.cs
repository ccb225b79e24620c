/*
 * Replays a scripted test on an erase flow and checks its goals. DoAction performs one recorded
 * swap or tap by index, and IsTaskPassed checks every goal against the map and the success flag.
 * The action and goal types are filled in by ZUnitTestData.Init; until it runs, the enum fields
 * keep their default values.
 */
namespace TaldaVel{
    public class ZUnitTest
    {
        ZUnitTestData _taskData;
        public ZUnitTest(ZUnitTestData taskData)
        {
            _taskData = taskData;
        }

        public int actionCount
        {
            get
            {
                return _taskData.actions.Length;
            }
        }

        /// <summary>
        /// Returns false for a null flow, for an index at or past the end, or for an action type it
        /// does not handle; otherwise it returns the result of the flow's swap or tap.
        /// </summary>
        public bool DoAction(ZEraseFlow eraseFlow, int actionIdx)
        {
            if (eraseFlow==null || actionIdx>=actionCount)
            {
                return false;
            }
            ZUnitTestData.TestAction action = _taskData.actions[actionIdx];
            if (action.action==ZUnitTestData.ActionType.Move)
            {
                return eraseFlow.Swap(action.from, action.to);
            }
            else if (action.action==ZUnitTestData.ActionType.Tap)
            {
                return eraseFlow.Tap(action.from);
            }
            return false;
        }
        /// <summary>
        /// Each goal must hold: a Success goal requires the succeeded flag, and an ElementCount
        /// goal requires an exact element count. With no goals the result is true.
        /// </summary>
        public bool IsTaskPassed(ZEraseMap map, bool isSucceed)
        {
            foreach(var goal in _taskData.goals)
            {
                if (goal.type==ZUnitTestData.GoalType.Success)
                {
                    if (!isSucceed)
                    {
                        return false;
                    }
                }
                else if (goal.type==ZUnitTestData.GoalType.ElementCount)
                {
                    // The element's table entry supplies the layer to count on, and the count must
                    // equal the goal's count exactly.
                    ZTableM3Element.Entry ele = ZTableManager.Instance.GetM3ElementByID(goal.element);
                    int eleCount = map.CountElementOfName(ele.Id, (ZElementLayer)ele.Layer);
                    if (eleCount!=goal.elementCount)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
