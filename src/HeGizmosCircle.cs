/*
 * Draws editor gizmo circles in the object's local XZ plane: one ring of m_Radius when type is 0,
 * or an inner and an outer ring otherwise. Rings use m_Color normally and red while the object is
 * selected. Both gizmo callbacks clamp the angle step, swap in the object's transform matrix and
 * colour, draw, and then restore the previous Gizmos state.
 */
using UnityEngine;
public class HeGizmosCircle : MonoBehaviour
{

    public int type = 0;

    public float m_Radius = 1.0f;
    public float m_Theta = 0.1f;

    public float m_inR;
    public float m_outR;
    public Color m_Color = Color.green;

    void OnDrawGizmos()
    {
        if (transform == null)
            return;
        // A zero or negative step would never reach 2π, so the step is clamped to a small positive
        // value.
        if (m_Theta < 0.0001f)
            m_Theta = 0.0001f;
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;
        Color oldColor = Gizmos.color;
        Gizmos.color = m_Color;
        if (type == 0)
        {
            DrawCicle(m_Radius);
        }
        else
        {
            DrawCicle(m_inR);
            DrawCicle(m_outR);
        }
        Gizmos.color = oldColor;
        Gizmos.matrix = oldMatrix;
    }

    void OnDrawGizmosSelected()
    {
        if (transform == null)
            return;
        if (m_Theta < 0.0001f)
            m_Theta = 0.0001f;
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;
        Color oldColor = Gizmos.color;
        Gizmos.color = Color.red;
        if (type == 0)
        {
            DrawCicle(m_Radius);
        }
        else
        {
            DrawCicle(m_inR);
            DrawCicle(m_outR);
        }
        Gizmos.color = oldColor;
        Gizmos.matrix = oldMatrix;
    }

    void DrawCicle(float r)
    {
        Vector3 pos = Vector3.zero;
        Vector3 beginPoint = Vector3.zero;
        Vector3 firstPoint = Vector3.zero;
        // With m_Theta 0.1, the angles 0 to about 6.2 give 63 points and 62 segments. The closing
        // line after the loop joins the last point back to the first.
        for (float theta = 0; theta < 2 * Mathf.PI; theta += m_Theta)
        {
            float x = r * Mathf.Cos(theta);
            float y = r * Mathf.Sin(theta);
            Vector3 endPoint = new Vector3(x, 0, y);
            if (theta == 0)
            {
                firstPoint = endPoint;
            }
            else
            {
                Gizmos.DrawLine(pos, endPoint);
            }
            pos = endPoint;

        }
        Gizmos.DrawLine(firstPoint, pos);
    }
}
