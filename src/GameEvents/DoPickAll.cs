/*
 * Declares an event that carries one type string, set through its Create factory.
 */
using UnityEngine;

using GameEvents;

namespace GameEvents
{
public class DoPickAll : FennoDorEventBase<DoPickAll>
{
	public string type;
	public static DoPickAll Create(string type)
	{
		var evt = Create();
		evt.type = type;
		return evt;
	}
}


} // namespace GameEvents
