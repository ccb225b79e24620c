/*
 * Event type that carries whether the decoration select panel is visible, so the main dialog UI
 * can adjust to it; Create takes an instance from the base Create() and sets that flag.
 */
namespace GameEvents
{
    public class AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility : FennoDorEventBase<AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility>
    {
        public bool decorationSelectPanelVisible;

        public static AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility Create(bool decorationSelectPanelVisible)
        {
            AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility gameEvent = Create();
            gameEvent.decorationSelectPanelVisible = decorationSelectPanelVisible;
            return gameEvent;
        }
    }
}
