/*
 * Declares Beauty, an event type with no payload fields.
 */
#pragma warning disable 660,661

using TaldaVel;
using GameEvents;

namespace UserDataProps
{
	public class Beauty : FennoDorEventBase<Beauty>
	{
	}
}
