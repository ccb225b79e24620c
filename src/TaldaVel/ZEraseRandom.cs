/*
 * Static random helpers that share one ZConsistentRandom, seeded once from the clock's
 * millisecond, so integer ranges, weighted picks, shuffles and single picks all draw from one
 * sequence.
 */
namespace TaldaVel
{
	// 난수
	public static class ZEraseRandom 
	{
		// 일관성 보장 난수기
		private static ZConsistentRandom _randomGen;
		
		static ZEraseRandom()
		{
			_randomGen = new ZConsistentRandom(System.DateTime.Now.Millisecond);
		}
		
		// 지정 범위 정수 리턴
		public static int Range(int min, int max)
		{
			return _randomGen.Range(min, max);
		}
		
		// 비율 배열 비율에 따른 요소 선출
		public static T RandomElementByWeight<T>(T[] list, int[] weight)
		{
			int totalWeight = 0;
			
			for(int i = 0; i < weight.Length; ++i)
			{
				totalWeight += weight[i];
			}
			
			float r = _randomGen.Random() * totalWeight;
			
			// The loop subtracts each weight until r falls under one: with weights {1,3} and
			// r=2.5, r becomes 1.5, which is under 3, so list[1] is returned.
			for(int i = 0; i < weight.Length; ++i)
			{
				if(r < weight[i])
				{
					return list[i];
				}
				else
				{
					r -= weight[i];
				}
			}
			
			// Reached when r never falls under a weight, as with all-zero weights.
			return list[list.Length-1];
		}
		
		// shuffle
		public static T[] ArrayShuffle<T>(T[] list)
		{
			int i = list.Length;
			
			while(i > 0)
			{
				int toSwap = _randomGen.Range(0, --i);
				
				T t = list[i];
				list[i] = list[toSwap];
				list[toSwap] = t;
			}
			
			return list;
		}
		
		// 요소 하나 추출
		public static T RandomElement<T>(T[] list)
		{
			int i = _randomGen.Range(0, list.Length-1);
			
			return list[i];
		}
	}
}
