/*
 * Serializable description of a scripted board test: a level name, a description, a drop switch, a
 * sequence of swap or tap actions, and the goals checked afterwards. Types and element names are
 * stored as strings, and Init parses them into the enum fields. An empty elementName is left
 * unparsed, so element keeps its default value.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    [Serializable]
    public class ZUnitTestData
    {
        [Serializable]
        public enum ActionType
        {
            Move,
            Tap,
        }

        [Serializable]
        public enum GoalType
        {
            Success,
            ElementCount,
        }

        [Serializable]
        public class TestAction
        {
            public string actionName;
            public ActionType action;
            /// <summary>
            /// For a Tap only from is used; a Move swaps from with to.
            /// </summary>
            public ZCoordinate from;
            public ZCoordinate to;
        }

        [Serializable]
        public class TestGoal
        {
            public string typeName;
            public GoalType type;

            public string elementName;
            public ZElementName element;

            /// <summary>
            /// The exact count an ElementCount goal expects.
            /// </summary>
            public int elementCount;
        }
        public string levelName;
        public string description;
        public bool canDrop;
        public TestAction[] actions;
        public TestGoal[] goals;

        public ZUnitTestData()
        {

        }

        public void Init()
        {
            // A null actions or goals array is skipped, not treated as an error.
            if (actions!=null)
            {
                foreach(var action in actions)
                {
                    action.action = GameUtils.ParseEnum<ActionType>(action.actionName, true);
                }
            }
            if (goals!=null)
            {
                foreach(var goal in goals)
                {
                    goal.type = GameUtils.ParseEnum<GoalType>(goal.typeName, true);
                    if (!string.IsNullOrEmpty(goal.elementName))
                    {
                        goal.element = GameUtils.ParseEnum<ZElementName>(goal.elementName, true);
                    }
                }
            }
        }
    }
}
