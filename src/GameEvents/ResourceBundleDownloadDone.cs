/*
 * An event carrying the name of a bundle whose download finished, filled through the base factory.
 */
namespace GameEvents
{
    public class ResourceBundleDownloadDone : FennoDorEventBase<ResourceBundleDownloadDone>
    {
        public string bundleName;

        public static ResourceBundleDownloadDone Create(
            string bundleName
        )
        {
            var e = Create();
            e.bundleName = bundleName;
            return e;
        }
    }
}
