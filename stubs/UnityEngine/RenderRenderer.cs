// Stand-in for the Unity engine's renderers and TextMesh (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    /// What a renderer draws with and where it sorts is kept; nothing is drawn.
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        /// <summary>
        /// Returns the field itself, unlike Unity, whose material getter hands this renderer its
        /// own copy of the material.
        /// </summary>
        public Material material { get { return m_Material; } set { m_Material = value; } }

        /// World-space bounds: the renderer's position, with the size of what it shows.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return base.bounds;
                Vector3 scale = transform.lossyScale;
                Bounds b = m_Sprite.bounds;
                // The size here ignores rotation, unlike Unity, whose world-space bounds enclose
                // the rotated sprite.
                return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Math.Abs(scale.x), b.size.y * Math.Abs(scale.y), b.size.z * Math.Abs(scale.z)));
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing, unlike Unity, which removes all of the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    /// Text shown in the world.
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] TextAlignment m_Alignment = TextAlignment.Left;
        [SerializeField] TextAnchor m_Anchor = TextAnchor.UpperLeft;
        [SerializeField] float m_CharacterSize = 1f;
        [SerializeField] Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }

        public TextAlignment alignment { get { return m_Alignment; } set { m_Alignment = value; } }

        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }

        public float characterSize { get { return m_CharacterSize; } set { m_CharacterSize = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
