/*
 * Serializable settings that name a booster, give its position type and list its intro steps.
 */
namespace TaldaVel
{
    [System.Serializable]
    public class BoosterHightlightCfg
    {
        public string boosterName;
        public BoosterPositionType type;
        public string[] introSteps;
    }
}
