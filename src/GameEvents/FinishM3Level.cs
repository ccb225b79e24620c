namespace GameEvents
{
    /// <summary>
    /// Event raised with the number of the match-3 level that was finished.
    /// </summary>
    public class FinishM3Level : FennoDorEventBase<FinishM3Level>
    {
        #region Exterior Member
        public int level;
        #endregion

        #region IZGameEvent Implement
        /// <summary>
        /// Takes an instance from FennoDorEventBase.Create and fills in the level.
        /// </summary>
        public static FinishM3Level Create(int level)
        {
            FinishM3Level evt = FennoDorEventBase<FinishM3Level>.Create();
            evt.level = level;
            return evt;
        }
        #endregion
    }
}
