/*
 * Three ad formats, numbered 0 to 2 in declaration order.
 */
namespace ElsaDex.Ad
{
    public enum ZADTYPE
    {
        INTERSTITIAL,
        BANNER,
        REWARD_VIDEO
    }
}
