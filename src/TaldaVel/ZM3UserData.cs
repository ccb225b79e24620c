using System.Collections.Generic;

namespace TaldaVel
{
    /// <summary>
    /// The player's match-3 record: boosters owned and unlocked, the current win streak, tries per
    /// level, the skill estimate and the levels whose tutorial pages are done. Fields marked
    /// ZUserDataField go through the reflective serializer.
    /// </summary>
    public class ZM3UserData : IJsonUserData
    {
        private ZUserData _userData;
        private ZUserDataSerializer<ZM3UserData> _serializer;

        [ZUserDataField] private Dictionary<string, int> _boosters;
        [ZUserDataField] private List<string> _unlockedBoosters;
        [ZUserDataField] private int _winCount;
        [ZUserDataField] private Dictionary<int, int> _playCounts;
        [ZUserDataField] private float _ability;
        [ZUserDataField] private List<int> _finishedIntros;

        public ZM3UserData(ZUserData user)
        {
            _userData = user;
            _serializer = new ZUserDataSerializer<ZM3UserData>();
            _boosters = new Dictionary<string, int>();
            _unlockedBoosters = new List<string>();
            _playCounts = new Dictionary<int, int>();
            _finishedIntros = new List<int>();
        }

        public int GetBoosterCount(string id)
        {
            int count = 0;
            _boosters.TryGetValue(id, out count);
            return count;
        }

        /// <summary>
        /// Every change of a count is announced with BoosterChange, so booster buttons refresh.
        /// </summary>
        public void AddBoosterCount(string id, int count)
        {
            _boosters[id] = GetBoosterCount(id) + count;
            _userData.NotifyDataChange();
            Singleton<ZEventManager>.Instance.Send(GameEvents.BoosterChange.Create(id, count));
        }

        /// <summary>
        /// The count never goes below 0.
        /// </summary>
        public void CostBooster(string id, int count)
        {
            int old = GetBoosterCount(id);
            _boosters[id] = System.Math.Max(0, old - count);
            _userData.NotifyDataChange();
            Singleton<ZEventManager>.Instance.Send(GameEvents.BoosterChange.Create(id, _boosters[id] - old));
        }

        public bool IsBoosterUnlocked(string id)
        {
            return _unlockedBoosters.Contains(id);
        }

        public void UnlockBooster(string id)
        {
            if (!_unlockedBoosters.Contains(id))
            {
                _unlockedBoosters.Add(id);
                _userData.NotifyDataChange();
            }
        }

        /// <summary>
        /// Drops every count; unlocks stay.
        /// </summary>
        public void ClearBoosters()
        {
            List<string> ids = new List<string>(_boosters.Keys);
            _boosters.Clear();
            _userData.NotifyDataChange();
            foreach (string id in ids)
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.BoosterChange.Create(id, 0));
            }
        }

        /// <summary>
        /// Levels won in a row; a failed or quit level clears it.
        /// </summary>
        public int GetWinCount()
        {
            return _winCount;
        }

        public void IncreaseWinCount()
        {
            _winCount++;
            _userData.NotifyDataChange();
        }

        public void ClearComboWin()
        {
            _winCount = 0;
            _userData.NotifyDataChange();
        }

        /// <summary>
        /// Tries on a level not yet won, the one in play included.
        /// </summary>
        public int GetPlayCount(int levelId)
        {
            int count = 0;
            _playCounts.TryGetValue(levelId, out count);
            return count;
        }

        /// <summary>
        /// Counts a try as failed when it starts; winning it clears the level's record.
        /// </summary>
        public void IncreaseLevelFail(int levelId)
        {
            _playCounts[levelId] = GetPlayCount(levelId) + 1;
            _userData.NotifyDataChange();
        }

        public void LevelFinish(int levelId)
        {
            _playCounts.Remove(levelId);
            _userData.NotifyDataChange();
        }

        public float GetAbility()
        {
            return _ability;
        }

        public void SetAbility(float ability)
        {
            _ability = ability;
            _userData.NotifyDataChange();
        }

        public bool IsIntroFinished(int levelId)
        {
            return _finishedIntros.Contains(levelId);
        }

        public void SetIntroFinished(int levelId)
        {
            if (!_finishedIntros.Contains(levelId))
            {
                _finishedIntros.Add(levelId);
                _userData.NotifyDataChange();
            }
        }

        public void FromJson(JSONObject json)
        {
            if (json == null)
            {
                return;
            }
            _serializer.FromJson(this, json);
        }

        public JSONObject ToJson()
        {
            return _serializer.ToJson(this);
        }
    }
}
