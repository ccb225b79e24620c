/*
 * Defines two game events, each built through FennoDorEventBase.Create: one carries a bundle
 * download task's status report with optional error text, and the other asks for a named bundle to
 * be loaded, with an optional result callback.
 */
namespace GameEvents
{
    public class AssetBundleDownloadChange : FennoDorEventBase<AssetBundleDownloadChange>
    {
        public ZAssetBundleTask	task;
        public string errorMsg;

        /// <summary>
        /// Sets both fields on the new event. The agents pass null errorMsg for start, progress and
        /// completion reports, and the helper's message on failure.
        /// </summary>
        public static AssetBundleDownloadChange Create(ZAssetBundleTask task, string errorMsg)
        {
            var evt = FennoDorEventBase<AssetBundleDownloadChange>.Create();
            evt.task = task;
            evt.errorMsg = errorMsg;
            return evt;
        }
    }

    public class LoadBundle : FennoDorEventBase<LoadBundle>
    {
        public string bundleName;
        public System.Action<string, IAssetLoader> callback;

        /// <summary>
        /// ZAssetBundleManager listens for this event and starts LoadChapterAsset with these two
        /// fields.
        /// </summary>
        public static LoadBundle Create(string bundleName, System.Action<string, IAssetLoader> callback = null)
        {
            var evt = FennoDorEventBase<LoadBundle>.Create();
            evt.bundleName = bundleName;
            evt.callback = callback;
            return evt;
        }
    }
}
