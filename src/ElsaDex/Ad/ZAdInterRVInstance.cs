/*
 * Base for rewarded-video instances, with a factory that picks the network subclass from the ad
 * unit's partner name.
 */
namespace ElsaDex.Ad
{
    public abstract class ZAdInterRVInstance : ZAdInterInstance
    {
        public ZAdInterRVInstance(ZAdInterAdUnit pInterAdUnit) : base(pInterAdUnit)
        {
        }

        public static ZAdInterRVInstance Create(ZAdInterAdUnit pInterAdUnit)
        {
                string partner = pInterAdUnit.GetPartner();
                if (partner == null)
                {
                    return null;
                }

                // Names must match exactly, including case; a null partner or any other name, such
                // as "inmobi", returns null, so callers must handle getting no instance.
                switch (partner)
                {
                    case "admob":
                        return new ZAdInterRVInstanceAdmob(pInterAdUnit);

                    case "facebook":
                        return new ZAdInterRVInstanceFacebook(pInterAdUnit);

                    case "unity":
                        return new ZAdInterRVInstanceUnity(pInterAdUnit);

                    case "vungle":
                        return new ZAdInterRVInstanceVungle(pInterAdUnit);

                }

            return null;
        }
    }
}
