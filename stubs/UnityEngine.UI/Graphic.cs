// Stand-in for Unity UI's Graphic and MaskableGraphic (UnityEngine.UI), written for this project; not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// Something the UI would draw: its colour, material and whether it takes raycasts are kept;
    /// nothing is drawn.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        /// The shared material a graphic draws with when none is set.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI is null) s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return s_DefaultUI;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual Texture mainTexture { get { return null; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// The nearest Canvas above this graphic.
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
