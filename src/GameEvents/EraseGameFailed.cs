/*
 * Event payload carrying a level id and a restart flag; the static Create(levelId, needRestart)
 * takes an instance from the base Create() and fills both fields.
 */
using UnityEngine;

namespace GameEvents {
    public class EraseGameFailed: FennoDorEventBase<EraseGameFailed> {
		public int levelId;
        public bool needRestart;
        public static EraseGameFailed Create(int levelId, bool needRestart) {
            var e = Create();
            e.levelId = levelId;
            e.needRestart = needRestart;
            return e;
        }
    }

}
