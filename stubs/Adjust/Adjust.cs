// Stand-in for the Adjust Unity SDK (com.adjust.sdk), written for this project; not Adjust's code.
// It sits beside the SDK's AdjustEnvironment, which the game's source already holds.
namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
        }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
        }

        public void setRevenue(double amount, string currency)
        {
        }
    }

    /// <summary>There is no attribution backend here: start and trackEvent send nothing.</summary>
    public static class Adjust
    {
        public static void start(AdjustConfig adjustConfig)
        {
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
        }
    }
}
