/*
 * Keeps only non-tap moves whose source and target cells both hold a special element on the object
 * layer. One match becomes the final move; several matches narrow flow.moves and return false.
 */
using System.Collections.Generic;

namespace TaldaVel
{
	public class ZAiSpecialSwap : ZAiDecision
	{
		public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
		{
			List<ZBotAI.AIMove> moves = new List<ZBotAI.AIMove>();

			foreach (var move in flow.moves)
			{
				if (move.type == ZBotAI.AIMoveType.TAP)
				{
					continue;
				}

				ZEraseElement eleA = bundle.eraseMap.GetElementOrEmpty(move.coFrom, ZElementLayer.OBJECT, ZCellShape.CENTER);
				ZEraseElement eleB = bundle.eraseMap.GetElementOrEmpty(move.coTo, ZElementLayer.OBJECT, ZCellShape.CENTER);
				// Both ends must be special, so a swap of a special with a plain element is not
				// kept.
				if (ZEraseDefine.IsSpecialElement(eleA.group) && ZEraseDefine.IsSpecialElement(eleB.group))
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
