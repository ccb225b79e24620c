// Stand-in for the Unity engine's Camera and RenderTexture (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// A camera maps between screen pixels and world space as an orthographic camera looking
    /// down +z from its position (a perspective camera is taken as orthographic too). Render draws
    /// nothing.
    public sealed class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] RenderTexture m_TargetTexture;

        /// The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }

        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        public int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }

        public int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        public void Render() { }

        /// Screen pixels (and z, the distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Math.Max(1, pixelWidth), h = Math.Max(1, pixelHeight);
            Vector3 v = ViewportToWorldPoint(new Vector3(position.x / w, position.y / h, position.z));
            return v;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// World space to viewport space (0..1 across the view, z the distance in front).
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 scale = transform.lossyScale;
            local = new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
            float halfH = m_OrthographicSize, halfW = m_OrthographicSize * aspect;
            return new Vector3(halfW > 0f ? local.x / (2f * halfW) + 0.5f : 0.5f, halfH > 0f ? local.y / (2f * halfH) + 0.5f : 0.5f, local.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float halfH = m_OrthographicSize, halfW = m_OrthographicSize * aspect;
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * halfW, (v.y - 0.5f) * 2f * halfH, v.z);
            Vector3 scale = transform.lossyScale;
            local = new Vector3(scale.x != 0f ? local.x / scale.x : 0f, scale.y != 0f ? local.y / scale.y : 0f, scale.z != 0f ? local.z / scale.z : 0f);
            return transform.TransformPoint(local);
        }

        /// The ray from a screen point along the camera's view direction.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    /// An off-screen image a camera would draw into; only its size is kept.
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        /// The render texture that ReadPixels reads from.
        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height)
        {
            for (int i = 0; i < s_pool.Count; i++)
            {
                RenderTexture rt = s_pool[i];
                if (rt.width == width && rt.height == height)
                {
                    s_pool.RemoveAt(i);
                    return rt;
                }
            }
            return new RenderTexture(width, height, 0);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_pool.Contains(temp)) s_pool.Add(temp);
        }
    }
}
