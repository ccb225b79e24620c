/*
 * Declares two contracts: one toggles an ad partner by name and takes the app pause state, the
 * other registers ad instances and maps a price to an int.
 */
using UnityEngine;

namespace ElsaDex.Ad
{
    public interface IAdManager
    {
        void EnableAdPartner(string partner, bool enable);
        void OnApplicationPause(bool paused);
    }

    public interface IInstanceContainer
    {
        bool RegisterAdInstance(ZAdInterInstance pAdInst);
        ZAdInterInstance GetTopEcpmInstance();
        int GetEcpmSequenceOfPrice(float price);
    }
}
