using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Match-3 constants and the small lookups shared by the board, the flow and the views.
    /// </summary>
    public static class ZEraseDefine
    {
        /// <summary>
        /// GameObject layer of the board; the board is drawn by the UI camera, so it is the UI
        /// layer.
        /// </summary>
        public const int M3_Layer = 5;

        public const string VIEW_LAYER_ELEMENT = "Element";
        public const string VIEW_LAYER_GAME_UI = "GameUI";

        /// <summary>
        /// Size of the largest board, 11 x 9 cells of 128 units.
        /// </summary>
        public const int mapWidthInPixel = 11 * 128;
        public const int mapHeightInPixel = 9 * 128;

        /// <summary>
        /// The four neighbours a piece can swap with.
        /// </summary>
        public static readonly ZDirection[] ALL_DIRS = { ZDirection.TOP, ZDirection.BOTTOM, ZDirection.LEFT, ZDirection.RIGHT };

        /// <summary>
        /// The 3x3 box around a cell, the cell itself (NONE) included.
        /// </summary>
        public static readonly ZDirection[] ALL_DIRS_BOX =
        {
            ZDirection.NONE,
            ZDirection.TOP, ZDirection.BOTTOM, ZDirection.LEFT, ZDirection.RIGHT,
            ZDirection.LEFT_TOP, ZDirection.RIGHT_TOP, ZDirection.LEFT_BOTTOM, ZDirection.RIGHT_BOTTOM,
        };

        private const int ORDER_PER_LAYER = 100;

        /// <summary>
        /// Sorting order of a layer's pieces: upper layers draw above lower ones, 100 apart, so
        /// views can add small offsets. The ground of a layer (its spliced tiles) draws below
        /// that layer's pieces and above the next layer down.
        /// </summary>
        public static int ElementLayerToOrder(ZElementLayer layer, bool isGround = false)
        {
            int order = ((int)ZElementLayer.MAX - (int)layer) * ORDER_PER_LAYER;
            return isGround ? order - ORDER_PER_LAYER / 2 : order;
        }

        public static bool IsSpecialElement(ZElementGroup group)
        {
            switch (group)
            {
                case ZElementGroup.LINE_H:
                case ZElementGroup.LINE_V:
                case ZElementGroup.BOMB:
                case ZElementGroup.COLOR_ERASE:
                case ZElementGroup.SQUARE_ERASE:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Blockers that take hits to clear, as opposed to normal, special and collected pieces.
        /// </summary>
        public static bool IsObstacleElement(ZElementGroup group)
        {
            switch (group)
            {
                case ZElementGroup.BALLOON:
                case ZElementGroup.BREAD_MACHINE:
                case ZElementGroup.BUBBLE:
                case ZElementGroup.BULB:
                case ZElementGroup.CIRRUS:
                case ZElementGroup.DISH:
                case ZElementGroup.GIFT:
                case ZElementGroup.HANOI:
                case ZElementGroup.ICE:
                case ZElementGroup.ICEBERG:
                case ZElementGroup.JAM_BAG:
                case ZElementGroup.JAM_BOX:
                case ZElementGroup.JELLY:
                case ZElementGroup.RAINBOW_CAKE:
                case ZElementGroup.RAINBOW_TOWEL:
                case ZElementGroup.STATUE:
                case ZElementGroup.STONE:
                case ZElementGroup.TIRE:
                case ZElementGroup.WOOD:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for a real piece; false for the markers NULL, EMPTY, AIR, RANDOM and NONE.
        /// </summary>
        public static bool IsFixedElement(ZElementName name)
        {
            switch (name)
            {
                case ZElementName.NULL:
                case ZElementName.EMPTY:
                case ZElementName.AIR:
                case ZElementName.RANDOM:
                case ZElementName.NONE:
                    return false;
            }
            return true;
        }

        public static bool IsNormalElement(ZElementName name)
        {
            return name >= ZElementName.NORMAL_A && name <= ZElementName.NORMAL_F;
        }

        /// <summary>
        /// Whether a level's object entry leaves a cell on the board: NULL (also given for
        /// coordinates off the board), EMPTY and AIR leave none.
        /// </summary>
        public static bool HasCell(ZElementName name)
        {
            return name != ZElementName.NULL && name != ZElementName.EMPTY && name != ZElementName.AIR;
        }

        /// <summary>
        /// Coins a special piece pays when it goes off in bonus time; other pieces pay none.
        /// </summary>
        public static int MagicToCoin(ZElementName name)
        {
            switch (name)
            {
                case ZElementName.LINE_H:
                case ZElementName.LINE_V:
                case ZElementName.SQUARE_ERASE:
                    return 2;
                case ZElementName.BOMB:
                    return 3;
                case ZElementName.COLOR_ERASE:
                    return 5;
            }
            return 0;
        }

        /// <summary>
        /// Row id of the m3_msg table and column of the m3_swap table, e.g. "line_h".
        /// </summary>
        public static string GetGroupString(ZElementGroup group)
        {
            return group.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Special pieces a booster puts on the board; a booster that places none gives an empty
        /// array.
        /// </summary>
        public static ZElementName[] BoosterToElements(string booster)
        {
            switch (booster)
            {
                case "pre_double_bomb":
                    return new[] { ZElementName.BOMB, ZElementName.BOMB };
                case "pre_line_erase":
                    return new[] { ZEraseRandom.Range(0, 1) == 0 ? ZElementName.LINE_H : ZElementName.LINE_V };
                case "pre_color_erase":
                    return new[] { ZElementName.COLOR_ERASE };
            }
            return new ZElementName[0];
        }

        public static Vector2 DirectionToVec(ZDirection dir)
        {
            switch (dir)
            {
                case ZDirection.TOP:
                    return new Vector2(0, 1);
                case ZDirection.BOTTOM:
                    return new Vector2(0, -1);
                case ZDirection.LEFT:
                    return new Vector2(-1, 0);
                case ZDirection.RIGHT:
                    return new Vector2(1, 0);
                case ZDirection.LEFT_TOP:
                    return new Vector2(-1, 1);
                case ZDirection.RIGHT_TOP:
                    return new Vector2(1, 1);
                case ZDirection.LEFT_BOTTOM:
                    return new Vector2(-1, -1);
                case ZDirection.RIGHT_BOTTOM:
                    return new Vector2(1, -1);
            }
            return new Vector2(0, 0);
        }

        /// <summary>
        /// Direction of a drag from one screen point to another, along its longer axis; no
        /// movement gives NONE.
        /// </summary>
        public static ZDirection MakeDirection(Vector2 from, Vector2 to)
        {
            float dx = to.x - from.x;
            float dy = to.y - from.y;
            if (dx == 0 && dy == 0)
            {
                return ZDirection.NONE;
            }
            if (Mathf.Abs(dx) >= Mathf.Abs(dy))
            {
                return dx > 0 ? ZDirection.RIGHT : ZDirection.LEFT;
            }
            return dy > 0 ? ZDirection.TOP : ZDirection.BOTTOM;
        }

        /// <summary>
        /// Message a match sends to its cells: the pattern's lower-case name, e.g. "three".
        /// </summary>
        public static string MsgFromPattern(PatternName pattern)
        {
            return pattern.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Rocket effect of a line erase: the plain rocket, or the one of the erase colour 1 to 6.
        /// </summary>
        public static string GetRocketFxByColor(int color)
        {
            if (color > 0)
            {
                return "fx_dj_daodan_" + color;
            }
            return "fx_dj_daodan";
        }

        /// <summary>
        /// Towel colours 1 to n in the order they stack on a cake, bottom first; a colour's value
        /// is also its sorting offset above the board's pieces.
        /// </summary>
        public static int[] GetTowelColors()
        {
            int count = System.Enum.GetValues(typeof(RainBowColor)).Length - 1;
            int[] colors = new int[count];
            for (int i = 0; i < count; ++i)
            {
                colors[i] = i + 1;
            }
            return colors;
        }
    }
}
