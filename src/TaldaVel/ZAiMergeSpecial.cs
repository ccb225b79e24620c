/*
 * Sums a table score over each non-tap move's patterns and keeps the top scorers. A single winner
 * becomes the final move; a tie narrows flow.moves for the next decision.
 */
using System.Collections.Generic;

namespace TaldaVel
{
	public class ZAiMergeSpecial : ZAiDecision
	{
		private static int[] patternScore;

		public ZAiMergeSpecial()
		{
			patternScore = new int[9];
			patternScore[0] = 0;
			patternScore[1] = 6;
			patternScore[4] = 4;
			patternScore[5] = 4;
			patternScore[6] = 4;
			patternScore[2] = 2;
			patternScore[3] = 2;
			patternScore[7] = 2;
			patternScore[8] = 0;
		}

		public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
		{
			List<ZBotAI.AIMove> moves = new List<ZBotAI.AIMove>();
			// Because max starts at 1, moves scoring 0 are never kept, and flow.moves is left
			// untouched.
			int max = 1;
			foreach (var move in flow.moves)
			{
				if (move.type == ZBotAI.AIMoveType.TAP)
				{
					continue;
				}
				int score = 0;
				foreach (var pattern in move.msgRsp.patterns)
				{
					if ((int)pattern.name != 0) //有效pattern计分
					{
						score += patternScore[(int)pattern.name];
					}
				}

				// Example: patterns named 1 and 4 give 6 + 4 = 10. A new best clears the earlier
				// leaders before this move is added.
				if (score > max)
				{
					moves.Clear();
					max = score;
				}
				if (max == score)
				{
					moves.Add(move);
				}
			}

			if (moves.Count > 0)
			{
				if (moves.Count == 1)
				{
					flow.finalMove = moves[0];
					return true;
				}
				flow.moves = moves;
			}

			return false;
		}
	}
}
