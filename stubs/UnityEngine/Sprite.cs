// Stand-in for the Unity engine's Sprite (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    /// A rectangle of a texture, drawn at pixelsPerUnit. Holds only its numbers.
    public sealed class Sprite : Object
    {
        Texture2D _texture;
        Rect _rect;
        Vector2 _pivotNormalized;
        float _pixelsPerUnit = 100f;

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            return new Sprite { _texture = texture, _rect = rect, _pivotNormalized = pivot, _pixelsPerUnit = pixelsPerUnit <= 0 ? 100f : pixelsPerUnit };
        }

        public Texture2D texture { get { return _texture; } }

        public Rect rect { get { return _rect; } }

        /// The pivot in pixels from the rect's bottom-left corner.
        public Vector2 pivot { get { return new Vector2(_pivotNormalized.x * _rect.width, _pivotNormalized.y * _rect.height); } }

        public float pixelsPerUnit { get { return _pixelsPerUnit; } }

        /// The sprite's extent in world units around its pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(_rect.width / _pixelsPerUnit, _rect.height / _pixelsPerUnit, 0f);
                Vector3 center = new Vector3((0.5f - _pivotNormalized.x) * size.x, (0.5f - _pivotNormalized.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
