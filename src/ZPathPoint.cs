/*
 * Marks its position in the Scene view with a red gizmo sphere of radius 5.
 */
using UnityEngine;

public class ZPathPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 5);
    }
}
