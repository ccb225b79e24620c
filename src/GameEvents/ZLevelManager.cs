/*
 * Two query events ask a handler whether one coordinate, or a list of coordinates, is valid in
 * FTE. The answer comes back through validCallback rather than a return value, so the raiser must
 * receive the result inside the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;
using GameEvents;

namespace GameEvents
{
	public class IsCoordValidInFTE : FennoDorEventBase<IsCoordValidInFTE>
	{
		public ZCoordinate coord;

		/// <summary>
		/// Filled from Create. These types never invoke it themselves, so calling it falls to the
		/// handler.
		/// </summary>
		public Action<bool> validCallback;

		public static IsCoordValidInFTE Create(ZCoordinate coord, Action<bool> validCallback)
		{
			var ev = FennoDorEventBase<IsCoordValidInFTE>.Create();
			ev.coord = coord;
			ev.validCallback = validCallback;

			return ev;
		}
	}

	public class IsCoordsValidInFTE : FennoDorEventBase<IsCoordsValidInFTE>
	{
		public List<ZCoordinate> coords;

		public Action<bool> validCallback;

		public static IsCoordsValidInFTE Create(List<ZCoordinate> coords, Action<bool> validCallback)
		{
			var ev = FennoDorEventBase<IsCoordsValidInFTE>.Create();
			ev.coords = coords;
			ev.validCallback = validCallback;

			return ev;
		}
	}
}
