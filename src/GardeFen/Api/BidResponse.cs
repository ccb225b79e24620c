/*
 * Wraps a response client. Every getter and notify call forwards to it, so all values are whatever
 * that client reports.
 */
using GardeFen.Common;

namespace GardeFen.Api
{
    public class BidResponse
    {
        private IBidResponseClient client;

        public BidResponse(IBidResponseClient client)
        {
            this.client = client;
        }

        public bool isSuccess()
        {
            return client.isSuccess();
        }
        public string getBidRequestID()
        {
            return client.getBidRequestID();
        }
        public string getPlacementID()
        {
            return client.getPlacementID();
        }
        public string getPayload()
        {
            return client.getPayload();
        }
        public string getErrorMessage()
        {
            return client.getErrorMessage();
        }
        public float getPrice()
        {
            return client.getPrice();
        }

        /// <summary>
        /// Reached from ZAdInterBiddingFacebook.NotifyWin when the bid has won.
        /// </summary>
        public void notifyWin()
        {
            client.notifyWin();
        }

        /// <summary>
        /// Reached from ZAdInterBiddingFacebook.NotifyLose when the bid has lost.
        /// </summary>
        public void notifyLoss()
        {
            client.notifyLoss();
        }

    }
}
