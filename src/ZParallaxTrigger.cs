/*
 * Tracks whether an effect is playing for a collider-bounded object and logs only when that state
 * changes, as ZParallax frustum checks drive it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ZParallaxTrigger : MonoBehaviour
{
    [HideInInspector]
    public BoxCollider co;

    private bool _played;
    
    private void Start()
    {
        // co stays null until Start runs, and ZParallax reads it for bounds.
        co = GetComponent<BoxCollider>();
    }

    public void Play()
    {
        if (_played) return;
        _played = true;
        Debug.LogError("effect play");
    }

    public void Stop()
    {
        if (_played)
        {
            _played = false;
            Debug.LogError("effect stop");
        }
    }
}
