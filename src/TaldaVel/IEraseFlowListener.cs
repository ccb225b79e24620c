namespace TaldaVel
{
    /// <summary>
    /// Told by the erase flow when the level ends and when it waits for the next move.
    /// </summary>
    public interface IEraseFlowListener
    {
        void EraseEnd(EraseEndType type);
        void WaitForInput();
    }
}
