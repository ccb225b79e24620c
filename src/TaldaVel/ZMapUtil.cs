/*
 * Fixed-size grid of T with bounds-checked access: reads outside the grid return the constructor's
 * initValue and writes outside it are ignored. E.g. new ZMapUtil<int>(3, 2, -1).Get(5, 0) returns
 * -1.
 */
namespace TaldaVel
{
    public class ZMapUtil<T>
    {
        private T[,] _cells;
        private int _width;
        private int _height;
        private T _initValue;

        public ZMapUtil(int w, int h, T initValue = default(T))
        {
            _width = w;
            _height = h;
            _cells = new T[w, h];
            _initValue = initValue;
            Clear(initValue);
        }

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }

        /// <summary>
        /// Fills every cell with v but leaves the out-of-range fallback at the constructor's
        /// initValue.
        /// </summary>
        public void Clear(T v)
        {
            for (var i = 0; i < _width; i++)
            {
                for (var j = 0; j < _height; j++)
                {
                    _cells[i, j] = v;
                }
            }
        }

        public bool IsInMap(int x, int y)
        {
            // Valid x runs from 0 to width - 1 and y from 0 to height - 1.
            return x >= 0 && x < _width && y >= 0 && y < _height;            
        }

        public T Get(int x, int y)
        {
            if (IsInMap(x, y))
            {
                return _cells[x, y];
            }
            return _initValue;
        }

        public void Set(int x, int y, T v)
        {
            if (IsInMap(x, y))
            {
                _cells[x, y] = v;
            }
        }
    }
}
