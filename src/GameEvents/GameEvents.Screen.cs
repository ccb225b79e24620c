/*
 * Event payload types in the GameEvents namespace: two carry no data, and a screen-fade event
 * carries a fade type and callbacks for when fading in and fading out finish.
 */
namespace GameEvents
{
	public class LoadingFinish : FennoDorEventBase<LoadingFinish>
	{
	}
	public class CloseTip : FennoDorEventBase<CloseTip>
	{
	}
	public class ScreenFade : FennoDorEventBase<ScreenFade>
	{
		public ZCommonPromptLayer.ScreenFadeType fadeType;

		public System.Action<System.Action> onFadeInFinish;

		public System.Action onFadeOutFinish;

		/// <summary>
		/// Takes an instance from the base Create and fills all three fields; onFadeInFinish takes
		/// an Action argument from whoever invokes it, while onFadeOutFinish takes none.
		/// </summary>
		public static ScreenFade Create(ZCommonPromptLayer.ScreenFadeType fadeType, System.Action<System.Action> onFadeInFinish, System.Action onFadeOutFinish)
		{
			ScreenFade screenFade = FennoDorEventBase<ScreenFade>.Create();
			screenFade.fadeType = fadeType;
			screenFade.onFadeInFinish = onFadeInFinish;
			screenFade.onFadeOutFinish = onFadeOutFinish;
			return screenFade;
		}
	}
}
