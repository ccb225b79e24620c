/*
 * Declares the decision kinds and a shared base whose MakeDecision either settles flow.finalMove
 * and returns true, or returns false. GetDecision maps each kind to one lazily created instance
 * kept in a static cache shared by all callers.
 */
using System.Collections.Generic;

namespace TaldaVel
{
	public abstract class ZAiDecision
	{
		public enum AiDecisionType
		{
			SPECIAL_SWAP,
			MERGE_SPECIAL,
			TARGET,
			MERGE_OR_TARGET,
			OBSTACLE,
			FALL_BACK,
		}

		public abstract bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle);

		/// <summary>
		/// Keyed by kind. Entries are added once and never removed, so each kind reuses the same
		/// object.
		/// </summary>
		private static Dictionary<AiDecisionType, ZAiDecision> _decisionCache = new Dictionary<AiDecisionType, ZAiDecision>();

		public static ZAiDecision GetDecision(AiDecisionType type)
		{
			ZAiDecision decision;
			if (!_decisionCache.TryGetValue(type, out decision))
			{
				switch (type)
				{
					case AiDecisionType.SPECIAL_SWAP:
						decision = new ZAiSpecialSwap();
						break;
					case AiDecisionType.FALL_BACK:
						decision = new ZAiFallback();
						break;
					case AiDecisionType.MERGE_SPECIAL:
						decision = new ZAiMergeSpecial();
						break;
					case AiDecisionType.TARGET:
						decision = new ZAiTarget();
						break;
					case AiDecisionType.MERGE_OR_TARGET:
						decision = new ZAIMergeOrTarget();
						break;
					case AiDecisionType.OBSTACLE:
						decision = new ZAiObstacle();
						break;
				}
				_decisionCache.Add(type, decision);
				return decision;
			}
			return decision;
		}
	}
}
