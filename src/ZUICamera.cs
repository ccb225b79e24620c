/*
 * Derives from Singleton and requires a Camera. UICamera calls GetComponent on every access, and
 * Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Camera))]
public class ZUICamera : Singleton<ZUICamera>
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public Camera UICamera
    {
        get { return GetComponent<Camera>(); }
    }
}
