/*
 * Runs a board of one or more map pages that share one content transform, and converts grid
 * coordinates to local and world positions. Awake sets up one grid, and InitMap then builds the
 * full page set. FixBoardIntoRect sets the content scale and base position that the MoveToPage and
 * Wander slides return to, so it should run before them. isMoving stays true while either slide
 * runs. Every coordinate helper goes through currentMapGrid, so its result follows the active
 * page.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZEraseMapBoard : MonoBehaviour
    {
        protected SpriteRenderer _bg;
        protected ZEraseInputBoard _input;
        private ZPredefinedAnim _prefinedAnim;
		private ZAnimationPlayer _animPlayer;

        private ZEraseMapGrid[] _mapGrids;
        private int _currentPage;
        private bool _isMoving;

        protected Transform _content;
        private float _contentScale;
        private Vector3 _contentBasePos;

        public ZEraseInputBoard input {
			get {
				return _input;
			}
		}

		public ZPredefinedAnim prefinedAnim {
			get {
				return _prefinedAnim;
			}
		}

		public ZAnimationPlayer animPlayer {
			get {
				return _animPlayer;
			}
		}

        public ZEraseMapGrid currentMapGrid {
			get {
                return _mapGrids[_currentPage];
			}
		}

        public bool isMoving {
            get {
                return _isMoving;
            }
        }

        public float contentScale {
            get {
                return _contentScale;
            }
        }
        
		/// <summary>
		/// Starts with the single grid found among the children, so currentMapGrid works before
		/// InitMap runs. The content scale stays 1 until FixBoardIntoRect changes it.
		/// </summary>
		public virtual void Awake()
		{
			_content = transform.Find("content").transform;
            _contentScale = 1.0f;
            _animPlayer = gameObject.AddComponent<ZAnimationPlayer>();
			_prefinedAnim = new ZPredefinedAnim(this, false);
			_input = GetComponentInChildren<ZEraseInputBoard>();
            _mapGrids = new ZEraseMapGrid[1];
            _mapGrids[0] = GetComponentInChildren<ZEraseMapGrid>();
		}

        /// <summary>
        /// The child grid becomes page 0. Each further page is a hidden clone of it under the same
        /// parent, initialised with its own data. The input board is sized to page 0.
        /// </summary>
        public void InitMap(ZEraseMapData[] mapDatas)
        {
            _currentPage = 0;
            _mapGrids = new ZEraseMapGrid[mapDatas.Length];
            _mapGrids[0] = GetComponentInChildren<ZEraseMapGrid>();
            if (mapDatas.Length > 1)
            {
                var pos = _mapGrids[0].transform.localPosition;
                for (var i = 1; i < mapDatas.Length; i++)
                {
                    _mapGrids[i] = GameObject.Instantiate(_mapGrids[0], _mapGrids[0].transform.parent);
                    _mapGrids[i].gameObject.SetActive(false);
                    _mapGrids[i].Init(mapDatas[i]);
                }
            }
            _mapGrids[0].Init(mapDatas[0]);
            
            _input.Init(_mapGrids[0].width, _mapGrids[0].height);
        }

        /// <summary>
        /// Shows only the requested page and moves every grid back to the content origin, then
        /// resizes the input board to that page.
        /// </summary>
        public void SetCurrentPage(int page)
        {
            _currentPage = page;
            for (int i = 0; i < _mapGrids.Length; i++)
            {
                _mapGrids[i].gameObject.SetActive(i == page);
                _mapGrids[i].transform.localPosition = new Vector3(0, 0, 0);
            }
            _input.Init(_mapGrids[page].width, _mapGrids[page].height);
        }

        /// <summary>
        /// Places the old map one offset to the left and the new map at the origin. It then shifts
        /// the content right by offset times scale, so the old map still appears where it was.
        /// Sliding the content back to its base over 1 s brings the new map into view. For example,
        /// with scale 0.5 the content starts at base.x + offset·0.5.
        /// </summary>
        public void MoveToPage(int page, Action callback)
        {
            // Asking for the current page returns without calling the callback.
            if (page == _currentPage) return;
            var oldMap = _mapGrids[_currentPage];
            _currentPage = page;
            var newMap = _mapGrids[page];
            var offset = ZEraseDefine.mapWidthInPixel + 600;
            oldMap.transform.localPosition = new Vector3(-offset, 0, 0);
            newMap.transform.localPosition = new Vector3(0, 0, 0);
            newMap.gameObject.SetActive(true);
            _isMoving = true;
            var localPos = _contentBasePos;
            localPos.x += offset * _contentScale;
            _content.transform.localPosition = localPos;
            // The Vector2 cast turns back into a Vector3 with z 0, so the slide target drops the
            // base z.
            _content.transform.DOLocalMove((Vector2)_contentBasePos, 1.0f).OnComplete(() =>
            {
                // Hides the old map and resets positions before clearing the flag and calling
                // back.
                SetCurrentPage(page);
                _isMoving = false;
                callback();
            }).SetEase(Ease.OutSine);
            Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_multiple_page"));
        }

        /// <summary>
        /// maps[i] fills page i.
        /// </summary>
        public void FullFillMap(ZEraseMap[] maps)
        {
            for (int i = 0; i < maps.Length; i++)
            {
                _mapGrids[i].FullFillMap(maps[i]);
            }
        }

        /// <summary>
        /// Lays the pages side by side, one offset apart. It waits 1 s, slides left until the last
        /// page sits at the base position, pauses 0.2 s, then slides back. Each leg lasts 0.7 s per
        /// page. For example, with 3 pages each leg takes 2.1 s and moves the content by
        /// 2·offset·scale. The slide ends with page 0 current.
        /// </summary>
        public void Wander(Action callback)
        {
            var offset = ZEraseDefine.mapWidthInPixel + 600;
            int i = 0;
            for (; i < _mapGrids.Length; i++)
            {
                _mapGrids[i].gameObject.SetActive(true);
                _mapGrids[i].transform.localPosition = new Vector3(offset * i, 0, 0);
            }
            
            _isMoving = true;
            var sequence = DOTween.Sequence();
            var count = _mapGrids.Length - 1;
            var duration = _mapGrids.Length * 0.7f;
            var localPos = _contentBasePos;
            sequence.AppendInterval(1.0f);
            localPos.x -= count * (ZEraseDefine.mapWidthInPixel + 600) * _contentScale;
            sequence.AppendCallback(() => 
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_multiple_page"));
            });
            sequence.Append(_content.transform.DOLocalMove((Vector2)localPos, duration));
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => 
            {
                Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_multiple_page"));
            });
            sequence.Append(_content.transform.DOLocalMove((Vector2)_contentBasePos, duration));
            sequence.AppendCallback(() =>
            {
                _isMoving = false;
                SetCurrentPage(0);
                callback();
            });
            sequence.Play();
        }

        /// <summary>
        /// World corners 0 and 2 are bottom-left and top-right. The smaller ratio is used so that
        /// the whole map fits. For example, a 1000×800 area for a 1000×1000 map gives min(0.8, 1) =
        /// 0.8. The content is centred in the rect with its z kept, and the resulting local
        /// position becomes the base for the slides.
        /// </summary>
        public void FixBoardIntoRect(RectTransform area)
        {
            Vector3[] v = new Vector3[4];
            area.GetWorldCorners(v);
            var rect = new Rect(v[0].x, v[0].y, v[2].x - v[0].x, v[2].y - v[0].y);
            var oCameraOrthographiSize = Singleton<ZEraseManager>.Instance.match3Camera.orthographicSize;
            _contentScale = Math.Min(rect.height / ZEraseDefine.mapHeightInPixel, rect.width / ZEraseDefine.mapWidthInPixel);
            _content.localScale = new Vector3(_contentScale, _contentScale, _contentScale);
            var pos = _content.transform.position;
            pos.x = rect.center.x;
            pos.y = rect.center.y;
            _content.transform.position = pos;
            _contentBasePos = _content.transform.localPosition;
        }

        public ZEraseElementView CreateElement(ZEraseElement element)
        {
            return currentMapGrid.CreateElement(element);
        }

		/// <summary>
		/// Cell centres are 128 units apart. For example, cell (2,3) maps to (320, 448).
		/// </summary>
		public Vector2 Coordinate2Pos(ZCoordinate co)
		{
            return new Vector2((co.x + 0.5f) * 128f, (co.y + 0.5f) * 128f);
		}

		public Vector2 Coordinate2Pos(float x, float y)
		{
            return new Vector2((x + 0.5f) * 128f, (y + 0.5f) * 128f);
		}

		/// <summary>
		/// Uses the current page's element root, so the result depends on the active page.
		/// </summary>
		public Vector3 Coordinate2WordPos(ZCoordinate co)
		{
			var pos = Coordinate2Pos(co);
            return currentMapGrid.elementRoot.TransformPoint(new Vector3(pos.x, pos.y, 0));
		}

		public Vector3 Coordinate2WordPos(float x, float y)
		{
			var pos = Coordinate2Pos(x, y);
            return currentMapGrid.elementRoot.TransformPoint(new Vector3(pos.x, pos.y, 0));
		}

		public Vector3 World2Local(Vector3 pos)
		{
            return currentMapGrid.elementRoot.InverseTransformPoint(pos);
		}

		/// <summary>
		/// A point is on the board if it falls from 0 to width·128 and 0 to height·128 in
		/// element-root space, edges included.
		/// </summary>
		public bool IsWorldPosOnBoard(Vector3 pos)
		{
			var vec = World2Local(pos);

			if ( vec.x < 0 || vec.y < 0 )
			{
				return false;
			}

			if ( vec.x > currentMapGrid.width * 128 || vec.y > currentMapGrid.height * 128)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Offsetting by half a cell reaches the outer edges. The corners come in the order
		/// bottom-left, top-left, top-right, bottom-right.
		/// </summary>
		public Vector3[] GetMapBoardRect()
		{
            var width = currentMapGrid.width;
            var height = currentMapGrid.height;
			var leftBottom = Coordinate2WordPos(-0.5f, -0.5f);
			var leftTop = Coordinate2WordPos(-0.5f, (float)height - 0.5f);
			var rigtTop = Coordinate2WordPos((float)width - 0.5f, (float)height - 0.5f);
			var rigtBottom = Coordinate2WordPos((float)width - 0.5f, -0.5f);

			return new Vector3[]{leftBottom, leftTop, rigtTop, rigtBottom};
		}

		/// <summary>
		/// Returns element-root local units, not world units. For example, width 9 gives centre x
		/// 4, which is 576.
		/// </summary>
		public Vector2 GetMapBoardCenter()
		{
            var width = currentMapGrid.width;
            var height = currentMapGrid.height;
			var centerXf = ((float)width - 1) / 2.0f;
			var centerYf = ((float)height - 1) / 2.0f;

			return Coordinate2Pos(centerXf, centerYf);
		}
    }
}
