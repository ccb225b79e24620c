// Stand-in for the Unity engine's UnityWebRequestAsyncOperation (UnityEngine.Networking), written for this project; not Unity's code.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        internal void Finish() { Complete(); }
    }
}
