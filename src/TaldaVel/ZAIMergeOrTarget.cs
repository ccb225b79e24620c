/*
 * Runs the TARGET and MERGE_SPECIAL decisions in turn, ordered by the runtime's move-or-time
 * progress, and stops at the first that sets a final move.
 */
namespace TaldaVel
{
	public class ZAIMergeOrTarget : ZAiDecision
	{
		public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
		{
			ZAiDecision.AiDecisionType[] execute = new ZAiDecision.AiDecisionType[2];
			float timeRate = bundle.runtime.GetMoveOrTimeProcess();
			// A rate of 0.3 puts TARGET first; 0.31 puts MERGE_SPECIAL first.
			if (timeRate <= 0.3f)
			{
				execute[0] = ZAiDecision.AiDecisionType.TARGET;
				execute[1] = ZAiDecision.AiDecisionType.MERGE_SPECIAL;
			}
			else
			{
				execute[0] = ZAiDecision.AiDecisionType.MERGE_SPECIAL;
				execute[1] = ZAiDecision.AiDecisionType.TARGET;
			}

			bool result = false;
			foreach(var item in execute)
			{
				ZAiDecision decision = GetDecision(item);
				// A decision that returns false may have narrowed flow.moves, so the next one sees
				// only those moves.
				result = decision.MakeDecision(flow, bundle);
				if(result)
				{
					break;
				}
			}
			return result;
		}
	}
}
