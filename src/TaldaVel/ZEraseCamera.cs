/*
 * Singleton component that caches its GameObject's Camera in Awake and turns the whole GameObject
 * on or off.
 */
using UnityEngine;

namespace TaldaVel
{
[RequireComponent(typeof(Camera))]
public class ZEraseCamera : Singleton<ZEraseCamera>
{
    public Camera eraseCamera
    {
        get { return _eraseCamera; }
    }
    private void Awake()
    {
        _eraseCamera = GetComponent<Camera>();
    }

    public void SetEnable(bool value)
    {
        gameObject.SetActive(value);
    }

    private Camera _eraseCamera;
}
}
