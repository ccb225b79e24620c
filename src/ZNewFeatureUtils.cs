/*
 * Helpers over the new-feature table keyed by feature name, together with the player's level.
 */
using System.Collections.Generic;

public static class ZNewFeatureUtils
{
    public const string Feature_Daily_Quest = "daily_quest";
    public const string Feature_Seven_Days_Login = "seven_days_login";
    public const string Feature_Monthly_Sign_In = "monthly_sign_in";

    /// <summary>
    /// An unknown name counts as locked. Otherwise a feature is unlocked once the level reaches
    /// UnlockLevel: level 10 against UnlockLevel 10 gives true.
    /// </summary>
    public static bool IsFeatureUnlocked(string name)
    {
        var feature = ZTableManager.Instance.GetNewFeatureByID(name);
        if (feature == null)
        {
            return false;
        }

        return Singleton<FennoDorRuntime>.Instance.userData.GetLevel() >= feature.UnlockLevel;
    }

    /// <summary>
    /// Returns the first entry in table order whose UnlockLevel equals level exactly, or null;
    /// later entries with the same level are never returned.
    /// </summary>
    public static ZTableNewFeature.Entry GetEntryOpenByLevel(int level)
    {
        List<ZTableNewFeature.Entry> features = ZTableManager.Instance.GetNewFeature().entries;
        foreach (ZTableNewFeature.Entry entry in features)
        {
            if(entry.UnlockLevel == level)
            {
                return entry;
            }
        }

        return null;
    }
}
