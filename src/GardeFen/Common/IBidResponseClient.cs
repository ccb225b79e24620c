/*
 * Read-only accessors for one bid result, plus win and loss notifications and a success check.
 */
namespace GardeFen.Common
{
    public interface IBidResponseClient
    {
        string getPlacementID();
        string getBidRequestID();
        string getPayload();
        string getErrorMessage();
        float getPrice();
        void notifyWin();
        void notifyLoss();
        bool isSuccess();
    }
}
