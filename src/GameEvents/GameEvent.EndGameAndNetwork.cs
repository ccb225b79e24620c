/*
 * Declares marker classes that carry no data for an end-game event and for connection states;
 * NetworkStable alone holds a value, the boolean passed to its constructor.
 */
using UnityEngine;

namespace GameEvents
{
    #region >> Game Achieve

    public class EraseEndGame : FennoDorEventBase<EraseEndGame>
    {
        public EraseEndGame()
        {
        }
    }

    #endregion
}

#region >> Connector State Handler

internal class NetworkDisconnect
{
}

internal class NetworkUnstable
{
}

internal class NetworkStable
{
    public bool isReconnect;

    public NetworkStable(bool isReconnect)
    {
        this.isReconnect = isReconnect;
    }
}

internal class NetworkTimeOut
{
}

#endregion
