/*
 * Describes a 2D path as two animation curves that give x and y over a shared parameter. The path
 * is drawn as a gizmo line and can be sampled at evenly spaced parameter values to place nodes.
 * Both the gizmo and GetNodePositions end the parameter range at the time of curveX's last key.
 * They treat curve values as points in this transform's local space.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZMapPath : MonoBehaviour
{
    public AnimationCurve curveX;
    public AnimationCurve curveY;
    public Color lineColor = Color.red;

    public float scaleMin = 0.5f;
    public float scaleMax = 1.2f;

    float _radius = 1f;
    public float radius
    {
        get { return _radius; }
    }

    public void CreateCurve()
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.color = lineColor;
        // The last key of curveX fixes the range that both curves are sampled over. An empty
        // curveX makes this index -1, and the array access throws.
        Keyframe key = curveX.keys[curveX.length - 1];
        float param = key.time;

        float step = 1000;
        float t = param / step;
        Vector3 start = Vector3.zero;
        bool first = false;
        // 1001 samples give 1000 segments. On the first pass start equals end, so that first line
        // has zero length.
        for (int i = 0; i < step + 1; i++)
        {
            var xPos = curveX.Evaluate(i * t);
            var yPos = curveY.Evaluate(i * t);
            var zPos = 0f;
            Vector3 end = new Vector3(xPos, yPos, zPos);
            end = this.transform.TransformPoint(end);

            if (!first)
            {
                first = true;
                start = end;
            }

            Gizmos.DrawLine(start, end);
            start = end;
        }
    }

    public List<Vector3> GetNodePositions(int count, Transform parent)
    {
        Keyframe key = curveX.keys[curveX.length - 1];
        float param = key.time;

        // The count is split into count - 1 intervals so the first and last positions land on the
        // range ends. For example, a last key time of 10 with count 3 gives parameters 0, 5 and
        // 10. With count 1 the parameter becomes NaN.
        float t = param / (count - 1);
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < count; i++)
        {
            var xPos = curveX.Evaluate(t * i);
            var yPos = curveY.Evaluate(t * i);
            var zPos = 0f;

            Vector3 end = new Vector3(xPos, yPos, zPos);
            end = this.transform.TransformPoint(end);
            // Local curve point goes to world space, then into parent's local space, so the
            // returned positions are relative to parent.
            end = parent.InverseTransformPoint(end);
            positions.Add(end);
        }
        return positions;
    }
}
