/*
 * Defines the game-flow events as subclasses of FennoDorEventBase<T>. Each typed Create overload
 * gets an instance from the parameterless Create inherited from the base and then fills in its
 * payload fields.
 */
using UnityEngine;

namespace GameEvents
{
	public class GameStart : FennoDorEventBase<GameStart>
	{
	}

	public class ExitGame : FennoDorEventBase<ExitGame>
	{
	}

	public class GameToHome : FennoDorEventBase<GameToHome>
	{
		public bool showFade;
		public System.Action onCovered;
		public System.Action onFinished;

		/// <summary>
		/// Both callbacks are optional and default to null, so a caller can ask for the fade
		/// without reacting to its stages.
		/// </summary>
		public static GameToHome Create(bool showFade, System.Action onCovered = null, System.Action onFinished = null)
		{
			var evt = GameToHome.Create();
			evt.showFade = showFade;
			evt.onCovered = onCovered;
			evt.onFinished = onFinished;
			return evt;
		}
	}

	public class EraseStartGame : FennoDorEventBase<EraseStartGame>
	{
		public int levelId;
		public TaldaVel.ZEraseMapData[] mapDatas;
		public TaldaVel.ZEraseMapExtraData extraData;
		public string[] usedItems;
		/// <summary>
		/// Only CreateEditor sets this to true. Create leaves it unassigned.
		/// </summary>
		public bool isEditor = false;

		public static EraseStartGame Create(int levelId, TaldaVel.ZEraseMapData[] mapDatas, TaldaVel.ZEraseMapExtraData extraData, string[] usedItems)
		{
			var evt = EraseStartGame.Create();
			evt.levelId = levelId;
			evt.mapDatas = mapDatas;
			evt.extraData = extraData;
			evt.usedItems = usedItems;

			return evt;
		}

		/// <summary>
		/// Wraps the single map into a one-element mapDatas array. It sets extraData to null, so
		/// handlers must accept a null extraData when isEditor is true.
		/// </summary>
		public static EraseStartGame CreateEditor(int levelId, TaldaVel.ZEraseMapData mapData, string[] usedItems)
		{
			var evt = EraseStartGame.Create();
			evt.levelId = levelId;
			evt.mapDatas = new[] { mapData };
			evt.extraData = null;
			evt.usedItems = usedItems;
			evt.isEditor = true;

			return evt;
		}
	}
}
