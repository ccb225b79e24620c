// Stand-in for the Unity engine's Space enum (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
