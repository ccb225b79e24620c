/*
 * Pooled view of a single board element: places its sprite at a cell's center, registers the cell
 * in an optional splice ground layer, and plays a short landing bounce. InitElement must run
 * before SetGroundLayer or Release, because both read the element's coordinate. Release
 * unregisters the cell and returns the view to the pool keyed by the element's prefab.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZEraseElementView : MonoBehaviour
    {
        // 图标资源路径
        protected string iconPath = "Match3/Texture/elements/";
        protected ZEraseElement _element = null;
        protected SpriteRenderer _icon = null;
        
        private Sequence _bounceSequence;
        protected ZEraseSpliceElementLayer _elementGroundLayer;

        public ZEraseSpliceElementLayer elementViewLayer
        {
            get { return _elementGroundLayer; }
        }

        protected ZEraseElementRigidBody _body;
        public ZEraseElementRigidBody body
        {
            get { return _body; }
        }

        protected virtual void Awake()
        {
            _body = GetComponent<ZEraseElementRigidBody>();
        }

        /// <summary>
        /// Looks up the table entry by element name and loads its sprite; the sorting order is set
        /// from the entry's layer even if loading fails, and the renderer is hidden when either the
        /// entry or the sprite is missing.
        /// </summary>
        protected void SetElementImg(ZEraseElement element, SpriteRenderer sprite)
        {
            ZTableM3Element.Entry ele = ZTableManager.Instance.GetM3ElementByID(element.name);
            if (ele != null)
            {
                Sprite img = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath + ele.Resource);
                sprite.sortingOrder= ZEraseDefine.ElementLayerToOrder(ele.Layer);
                if (img != null)
                {
                    sprite.sprite = img;
                    sprite.enabled = true;
                    return; // 加载成功就返回
                }
            }
            sprite.enabled = false;
        }

        public virtual void InitElement(ZEraseElement element)
        {
            _element = element;
        }

        public void SetGroundLayer(ZEraseSpliceElementLayer layer)
        {
            _elementGroundLayer = layer;
            ShowInGroundLayer(_element.coordinate, true);
        }

        public virtual void ShowInGroundLayer(ZCoordinate co, bool value)
        {
            if (_elementGroundLayer != null)
            {
                _elementGroundLayer.UpdateCoordinate(co, value);
            }
        }

        /// <summary>
        /// Cells are 128 units square and positions are cell centers, e.g. (2, 3) gives (320, 448)
        /// in the parent's local space.
        /// </summary>
        protected Vector2 CoordinateToPostion(ZCoordinate co)
        {
            return new Vector2((co.x + 0.5f) * 128f, (co.y + 0.5f) * 128f);
        }

        public void SetPosition(ZCoordinate co)
        {
            SetPosition(CoordinateToPostion(co));
        }

        public void SetVisiable(bool value)
        {
            this.gameObject.SetActive(value);
        }

        public void SetPosition(Vector2 vec)
        {
            transform.localPosition = new Vector3(vec.x, vec.y, 0);
        }

        public void Release()
        {
            ShowInGroundLayer(_element.coordinate, false);
            Singleton<ZEraseElementPool>.Instance.Put(this, _element.prefab);
        }

        /// <summary>
        /// Dips bounceDown below targetY over 0.15 s, sends a drop sound event, then settles on
        /// targetY over 0.1 s; e.g. targetY 256 with bounceDown 20 goes to 236 and then 256. Any
        /// running bounce is killed first, so two tweens never drive the same Y.
        /// </summary>
        public void DoBounce(float targetY, float bounceDown)
        {
            EndBounce();
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOLocalMoveY(targetY - bounceDown, 0.15f).SetEase(Ease.OutSine));
            seq.AppendCallback(() =>
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_drop"));
            });
            seq.Append(transform.DOLocalMoveY(targetY, 0.1f).SetEase(Ease.OutSine));
            seq.Play();
            _bounceSequence = seq;
        }

        public void EndBounce()
        {
            if (_bounceSequence != null)
            {
                if (!_bounceSequence.IsComplete())
                {
                    _bounceSequence.Kill();
                }
                _bounceSequence = null;
            }
        }

        public void DebugColor(Color c)
        {
        }
    }
}
