public static class ZOTAConfig
{
    public const int OTAVersion = 66;

    public static void ApplyOTAVersion(int otaVer)
    {
        // Rebuilds OTAServer from root and platform; 67 gives ".../ota/67/android". A root set in
        // PlayerPrefs "ota_url" is read first, as MainServerList reads "main_url".
        OTAServer = UnityEngine.PlayerPrefs.GetString("ota_url", OTAServerUrlRoot) + "/" + otaVer.ToString() + "/" + OTAServerUrlPlatform;
    }

    public static readonly bool useOTA = true;

    /// <summary>
    /// Editing root or platform leaves this stale until ApplyOTAVersion runs.
    /// </summary>
    public static string OTAServer = "https://static-res.example/home/ota/66/android";

    public static string OTAServerUrlRoot = "https://static-res.example/home/ota";

    public static string OTAServerUrlPlatform = "android";
}
