/*
 * Turns single-finger touches on a board-sized BoxCollider2D into erase actions. Awake fetches the
 * collider. Init sizes it to w by h cells of 128 units and turns on polling. RegisterGesture
 * builds the recognizers, and every Update feeds them touch begin, move and end positions.
 * Recognized gestures come back through OnGesture, which maps the point to a cell and sends an
 * EraseAction event. RegisterGesture must run before the first touch, because iterating a null
 * _gestures array throws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TaldaVel
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ZEraseInputBoard : ZComponentBase
    {
        private BoxCollider2D _collider;
        private int _width;
        private int _height;

        private ZGestureRecognizer2d[] _gestures;
        private bool canOperation { get; set; }

        private GraphicRaycaster _uiRaycaster;

        private void Awake()
        {
            _collider = this.GetComponent<BoxCollider2D>();
        }

        public void RegisterGesture(params ZGestureRecognizer2d.GestureType[] tps)
        {
            // Each call replaces the whole recognizer set with one recognizer per requested type.
            _gestures = new ZGestureRecognizer2d[tps.Length];
            for(int i = 0; i < tps.Length; ++ i)
            {
                _gestures[i] = ZGestureRecognizer2d.CreateGesture(tps[i], OnGesture);
            }
        }

        /// <summary>
        /// Every case converts p1 to a cell and drops any cell outside the board, including the
        /// (-1,-1) returned on a miss. Only DRAG also takes a direction, built from p1 to p2.
        /// </summary>
        void OnGesture(ZGestureRecognizer2d.GestureType type, Vector2 p1, Vector2 p2)
        {
            switch (type)
            {
                case ZGestureRecognizer2d.GestureType.TAP:
                    {
                        var co = GetTouchCoordinate(p1);
                        if (co.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.TAP, co, ZDirection.NONE));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.DOUBLE_TAP:
                    {
                        var co = GetTouchCoordinate(p1);
                        if (co.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.DOUBLE_TAP, co, ZDirection.NONE));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.DRAG:
                    {
                        var co = GetTouchCoordinate(p1);
                        if (co.IsInBox(_width, _height))
                        {
                            var dir = ZEraseDefine.MakeDirection(p1, p2);

                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, co, dir));
                        }
                    }
                    break;
                case ZGestureRecognizer2d.GestureType.SLIDE:
                    {
                        var co = GetTouchCoordinate(p1);
                        if (co.IsInBox(_width, _height))
                        {
                            GetEventComp().Send(GameEvents.EraseAction.Create(ZEraseActionType.SLIDE, co, ZDirection.NONE));
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Converts a screen point through the UI camera and does a point test with a
        /// zero-direction raycast. If no 2D collider is hit, it returns (-1,-1).
        /// </summary>
        public ZCoordinate GetTouchCoordinate(Vector2 position)
        {
            Vector2 normalPosition = Singleton<ZUICamera>.Instance.UICamera.ScreenToWorldPoint(position);

            var hit = Physics2D.Raycast(normalPosition, Vector2.zero);
            if(hit.collider != null)
            {
                var localHitPos = this.transform.InverseTransformPoint(hit.point);

                // The local hit point is shifted by half the board size so the cell index counts
                // from the board's corner. With width 8, x = -100 gives (-100 + 512)/128 = 3.2,
                // which floors to column 3.
                return new ZCoordinate(Mathf.FloorToInt((localHitPos.x + this._width * 128 * 0.5f) / 128f),
                    Mathf.FloorToInt((localHitPos.y + this._height * 128 * 0.5f) / 128f));
            }
            else
            {
                return new ZCoordinate(-1, -1);
            }
        }

        public void Init(int w, int h)
        {
            _width = w;
            _height = h;

            // The 128-unit cell size here must match the 128 used in GetTouchCoordinate, or
            // touches map to the wrong cells.
            _collider.size = new Vector2(_width * 128, _height * 128);
            canOperation = true;
        }
        /// <summary>
        /// This changes only the collider offset; the cell conversion still assumes the board is
        /// centered on this transform.
        /// </summary>
        public void Offset(Vector2 offset)
        {
            _collider.offset = offset;
        }

        /// <summary>
        /// Polling starts only after Init sets canOperation; before that, touches are ignored.
        /// </summary>
        private void Update()
        {
            if(canOperation)
                MobileTouchCheck();
        }

        /// <summary>
        /// Each touch stage goes to every registered recognizer, in registration order.
        /// </summary>
        private void BeginTap(Vector2 position)
        {
            foreach (var g in _gestures)
                g.OnTouchBegin(position);
        }
        private void Move(Vector2 position)
        {
            foreach (var g in _gestures)
                g.OnTouchMoved(position);
        }
        private void EndTap(Vector2 position)
        {
            foreach (var g in _gestures)
                g.OnTouchEnd(position);
        }

        /// <summary>
        /// Mouse version of the touch check for the left button. It is skipped while the pointer is
        /// over a UI object.
        /// </summary>
        private void MouseCheck()
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            if (Input.GetMouseButtonDown(0))
                BeginTap(Input.mousePosition);
            else if (Input.GetMouseButton(0))
                Move(Input.mousePosition);
            else if (Input.GetMouseButtonUp(0))
                EndTap(Input.mousePosition);
        }

        /// <summary>
        /// Input is handled only when exactly one finger is down, so a second finger pauses all
        /// input. A touch over UI is ignored, and phases other than Began, Moved and Ended, such as
        /// Stationary or Canceled, are not forwarded.
        /// </summary>
        private void MobileTouchCheck()
        {
            if (Input.touchCount == 1)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    return;

                var position = Input.GetTouch(0).position;
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        BeginTap(position);
                        break;
                    case TouchPhase.Moved:
                        Move(position);
                        break;
                    case TouchPhase.Ended:
                        EndTap(position);
                        break;
                    default:
                        break;
                }
            }
        }

    }
}
