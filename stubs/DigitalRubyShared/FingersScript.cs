// Stand-in for DigitalRuby's FingersScript (DigitalRubyShared), written for this project; not DigitalRuby's code.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// The one component that feeds touches to the registered gestures.
    public class FingersScript : MonoBehaviour
    {
        private readonly List<GestureRecognizer> _gestures = new List<GestureRecognizer>();

        public static FingersScript Instance { get; private set; }

        /// Makes the singleton from the prefab (or a plain object) unless it exists already.
        public static void CreateSingletonFromPrefabIfNeeded(GameObject prefab)
        {
            if (Instance != null)
            {
                return;
            }
            GameObject go = prefab != null ? Instantiate(prefab) : new GameObject("FingersScript");
            FingersScript script = go.GetComponent<FingersScript>();
            Instance = script != null ? script : go.AddComponent<FingersScript>();
            DontDestroyOnLoad(go);
        }

        public bool AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null || _gestures.Contains(gesture))
            {
                return false;
            }
            _gestures.Add(gesture);
            return true;
        }
    }
}
