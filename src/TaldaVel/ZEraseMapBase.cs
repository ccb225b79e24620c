/*
 * Models a board as a width-by-height grid of cells, each holding elements on layers, where a null
 * slot marks a hole that every lookup treats as outside the board. InitMap sets the size, cells
 * and air list that the other methods read. Get, Set, GetElementCanBeLinked and GetElementOrEmpty
 * all go through the out overload of IsInside, so a hole or an off-board coordinate gives null or
 * no effect instead of an error. RemoveCell and AddCell punch and refill holes at run time.
 */
using System.Collections.Generic;

// 블럭, 판이 가지고 있어야 할 정보와 행위들을 제공
namespace TaldaVel
{
	public class ZEraseMapBase
	{
        protected int _width, _height;
        /// <summary>
        /// Indexed as [x, y]; a null entry is a hole made by RemoveCell.
        /// </summary>
        protected ZEraseCell[,] _cells;
        /// <summary>
        /// Only read by IsAirCell; InitMap resets it to an empty list.
        /// </summary>
        protected List<ZCoordinate> _airCells;

        public ZEraseMapBase()
        {
        }
        // 속성
        public int width { get { return _width; } }
        public int height { get { return _height; } }

        // 메서드
        // 초기화
        public virtual void InitMap(int w, int h)
        {
            // Replaces all earlier state, so holes made before are filled again; for example w=3,
            // h=2 creates 6 fresh cells.
            _width = w;
            _height = h;
            _airCells = new List<ZCoordinate>();
            _cells = new ZEraseCell[w, h];
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    _cells[x, y] = new ZEraseCell(x, y);
                }
            }
        }

        // 좌표 유효성
        public bool IsInside(ZCoordinate coordinate)
        {
            // With width 5, only x from 0 to 4 passes; x=5 or x=-1 returns false before the array
            // is touched.
            if (coordinate.x < 0 || coordinate.x >= width ||
                coordinate.y < 0 || coordinate.y >= height)
            {
                return false;
            }
            // An in-bounds hole left by RemoveCell also counts as outside.
            return _cells[coordinate.x, coordinate.y] != null;
        }
        public bool IsInside(ZCoordinate coord, out ZEraseCell cell)
        {
            cell = null;
            if (coord.x < 0 || coord.x >= width ||
                coord.y < 0 || coord.y >= height)
            {
                return false;
            }
            // Assigns and tests in one step, so callers get the cell without a second array
            // lookup; cell stays null whenever false is returned.
            return (cell = _cells[coord.x, coord.y]) != null;
        }

        // 요소 세팅
        public void SetElement(ZCoordinate coordinate, ZEraseElement element, bool setCoordinate = true)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return;
            }
            // When false, the element keeps the coordinate it already stores, but this cell still
            // receives it.
            if (setCoordinate)
            {
                element.SetCoordinate(coordinate);
            }
            // The slot is chosen by the element's own layer; no shape is passed on this path.
            cell.Set(element.layer, element);
        }
        // 요소 얻기
        public ZEraseElement GetElement(ZCoordinate coordinate, ZElementLayer layer = ZElementLayer.OBJECT, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return null;
            }
            return cell.Get(layer, shape);
        }
        // 매치로 제거할 수 있는 요소 얻기
        public ZEraseElement GetElementCanBeLinked(ZCoordinate coordinate, ZElementLayer layer = ZElementLayer.OBJECT, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return null;
            }
            if (cell.isFrozen)
            {
                // A frozen cell yields null even when an element is present, so matching skips it.
                return null; // 얼어있는 셸은 지워지지 않음
            }
            return cell.Get(layer, shape);
        }

        // 요소 얻기, 비어있으면 빈 요소 생성하고 반환
        public ZEraseElement GetElementOrEmpty(ZCoordinate coordinate, ZElementLayer layer = ZElementLayer.OBJECT, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return null;
            }
            return cell.GetOrEmpty(layer, shape);
        }

        // 큰 블럭은 센터에 존재하기 때문에 주의
        public bool IsObjectCanLink(ZCoordinate coordinate)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return false;
            }
            // IsInside already returned true, so the cell is non-null here and the result depends
            // only on the frozen flag.
            return cell != null && cell.isFrozen == false;
        }

        // 요소 제거
        // 획득된 원본 요소의 좌표 전체를 순회하면서 제거 처리
        public ZEraseElement RemoveElement(ZCoordinate coordinate, ZElementLayer layer = ZElementLayer.OBJECT, ZCellShape shape = ZCellShape.CENTER)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return null;
            }
            // The element found at one coordinate is then cleared from every coordinate it
            // reports, so an element spanning several cells leaves all of them, each with the same
            // layer and shape.
            ZEraseElement element = GetElement(coordinate, layer, shape);
            if (element == null)
            {
                return null;
            }
            foreach (ZCoordinate innerCoordinate in element.GetCoordinates())
            {
                cell = GetCell(innerCoordinate);
                cell.Remove(layer, shape);
            }
            return element;
        }

        // 셀 얻기
        public ZEraseCell GetCell(ZCoordinate coordinate)
        {
            ZEraseCell cell;
            if (IsInside(coordinate, out cell) == false)
            {
                return null;
            }
            return cell;
        }
        public ZEraseCell GetCell(int x, int y)
        {
            ZCoordinate co = new ZCoordinate(x, y);
            return GetCell(co);
        }

        public void RemoveCell(ZCoordinate coordinate)
        {
            if (IsInside(coordinate) == false)
            {
                return;
            }
            // After this, IsInside is false here, so element calls at this coordinate return null
            // or do nothing.
            _cells[coordinate.x, coordinate.y] = null;
        }

        public void AddCell(ZCoordinate coordinate)
        {
            // Only fills a hole; an existing cell and its elements are kept. The coordinate must
            // lie within width and height, since an out-of-range index makes the array access
            // throw.
            if (IsInside(coordinate))
            {
                return;
            }
            _cells[coordinate.x, coordinate.y] = new ZEraseCell(coordinate.x, coordinate.y);
        }

        public bool IsAirCell(ZCoordinate coordinate)
        {
            // A linear scan that compares coordinates with ZCoordinate's equality.
            return _airCells.Contains(coordinate);
        }
    }
}
