namespace TaldaVel
{
	public class ZEraseMsg
	{
		public uint group_id;

		/// <summary>
		/// Cast to int as an index into the pattern score table; 0 counts as no valid pattern.
		/// </summary>
		public PatternName name;

		/// <summary>
		/// 这个map中的，进行了颜色转换
		/// 比如   4444 被转换进H_Line    ----  HHHH
		/// </summary>
		public string msg; //暂时保留 用作备用

		public ZCoordinate[] elements; //可消除元素

		public ZCoordinate center;

		public ZCellShape shape; //暂时先保留

		public uint segDelay;
		public uint segCount;

		public bool hasJam = false;
		public int color = 0;
	}
}
