/*
 * Wraps a Java bid response object. Each field is read, and each win or loss notice is sent, by
 * calling the matching Java method on it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GardeFen.Api;
using GardeFen.Common;

namespace GardeFen.Android
{
    public class BidResponseClient : IBidResponseClient
    {
        AndroidJavaObject m_respObj;

        public BidResponseClient(AndroidJavaObject respObj)
        {
            m_respObj = respObj;
        }

        public string getPlacementID()
        {
            return m_respObj.Call<string>("getPlacementId");
        }

        public string getBidRequestID()
        {
            return m_respObj.Call<string>("getBidRequestId");
        }

        public string getPayload()
        {
            return m_respObj.Call<string>("getPayload");
        }

        public string getErrorMessage()
        {
            return m_respObj.Call<string>("getErrorMessage");
        }

        public float getPrice()
        {
            // Java returns a double that is narrowed to float, so prices needing more precision
            // than a float holds are rounded.
            return (float)m_respObj.Call<double>("getPrice");
        }

        public void notifyWin()
        {
            m_respObj.Call("notifyWin");
        }

        public void notifyLoss()
        {
            m_respObj.Call("notifyLoss");
        }

        public bool isSuccess()
        {
            // The success flag comes back as a boxed Java Boolean and is unwrapped through
            // booleanValue. A null object yields false, so an unknown result counts as failure.
            AndroidJavaObject javaRes = m_respObj.Call<AndroidJavaObject>("isSuccess");
            if (javaRes != null)
            {
                bool success = javaRes.Call<bool>("booleanValue");
                return success;
            }
            return false;
        }
    }
}
