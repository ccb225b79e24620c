/*
 * ZNetworkLogic keeps one state handler per NetworkEnv, the currently active one, and a
 * ReconnectEnv record. registerEvents builds the handler map, selects DEFAULT and empties the
 * record before wiring anything else. It then registers a network handler for
 * NetworkStateSensitive messages, which shows or hides an unstable-network dialog and broadcasts
 * NetworkSensitive with the matching stability. It also listens for NetworkSetEnv to switch the
 * active handler, and for NetworkGetAndClearReconnectEnv, which hands the record to a callback and
 * then empties it. The handler classes each hold a flag so that asking twice for the same waiting
 * state does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Payload of the network message; stable true closes the unstable dialog, false opens it.
/// </summary>
internal class NetworkStateSensitive
{
    public bool stable;

    public NetworkStateSensitive(bool stb)
    {
        stable = stb;
    }
}

internal class DefaultHandler : INetworkStateHandler
{
    protected FennoDorEventComponent _ec;
    bool watingDisplay;

    public DefaultHandler(FennoDorEventComponent ec)
    {
        _ec = ec;
    }

    /// <summary>
    /// Acts only when the value differs from the stored flag, so repeated calls with the same value
    /// neither show nor hide the waiting dialog again.
    /// </summary>
    void ShowWaiting(bool value)
    {
        if (watingDisplay == value)
        {
            return;
        }
        watingDisplay = value;
        if (watingDisplay)
        {
            ZMainWaitingDialog.ShowWaiting("TID_CODE_OFF_LINE");
        }
        else
        {
            ZMainWaitingDialog.HideWaiting();
        }
    }
}

/// <summary>
/// Adds nothing to DefaultHandler; the separate type only gives IN_MATCHING its own instance with
/// its own display flag.
/// </summary>
internal class MatchingHandler : DefaultHandler
{
    public MatchingHandler(FennoDorEventComponent ec) : base(ec)
    {
    }
}

internal class GameHandler : INetworkStateHandler
{
    bool watingDisplay;

    /// <summary>
    /// Same toggle as DefaultHandler, but with a different localization key and no event component.
    /// </summary>
    void ShowWaiting(bool value)
    {
        if (watingDisplay == value)
        {
            return;
        }
        watingDisplay = value;
        if (watingDisplay)
        {
            ZMainWaitingDialog.ShowWaiting("TID_CODE_SELF_RECONNECTINT");
        }
        else
        {
            ZMainWaitingDialog.HideWaiting();
        }
    }
}

public class ZNetworkLogic : ZLogicBase
{
    public enum NetworkEnv
    {
        DEFAULT,
        IN_MATCHING,
        IN_GAMING
    }

    public struct ReconnectEnv
    {
        public string mainDialogPage;
    }

    /// <summary>
    /// Holds the env last requested, even when SetEnv fell back to the DEFAULT handler for it.
    /// </summary>
    NetworkEnv _env;
    ReconnectEnv _reconnectEnv = new ReconnectEnv();
    INetworkStateHandler _handler;
    Dictionary<NetworkEnv, INetworkStateHandler> _handlers;
    GameObject networkUnstableSensitive;

    /// <summary>
    /// Does nothing if the dialog was never loaded, so the stable event is sent only when a dialog
    /// object exists to hide.
    /// </summary>
    void CloseUnstableSensitive()
    {
        if (networkUnstableSensitive != null)
        {
            networkUnstableSensitive.SetActive(false);

            GetEventComp().Send(GameEvents.NetworkSensitive.Create(true));
        }
    }

    protected override void registerEvents()
    {
        _handlers = new Dictionary<NetworkEnv, INetworkStateHandler>();
        _handlers.Add(NetworkEnv.DEFAULT, new DefaultHandler(GetEventComp()));
        _handlers.Add(NetworkEnv.IN_MATCHING, new MatchingHandler(GetEventComp()));
        _handlers.Add(NetworkEnv.IN_GAMING, new GameHandler());
        // SetEnv reads _handlers, so the map has to be filled before this call.
        SetEnv(NetworkEnv.DEFAULT);
        ClearReconnectEnv();

        var net = Singleton<FennoDorNetwork>.Instance;
        net.AddHandler(typeof(NetworkStateSensitive), new TocHandler(data =>
           {
               NetworkStateSensitive netSensitive = data as NetworkStateSensitive;
               if (netSensitive.stable)
               {
                   CloseUnstableSensitive();
               }
               else
               {
                   // The prefab is loaded on the first unstable message and kept; later messages
                   // only toggle its active state.
                   if (networkUnstableSensitive == null)
                   {
                       networkUnstableSensitive = Singleton<ZUIManager>.Instance.LoadPrefabToFront("Dialogs/Network_Unstable");
                   }
                   networkUnstableSensitive.SetActive(true);

                   GetEventComp().Send(GameEvents.NetworkSensitive.Create(false));
               }
           }));

        GetEventComp().Listen<GameEvents.NetworkSetEnv>(
            evt => { SetEnv(evt.env); }
        );

        GetEventComp().Listen<GameEvents.NetworkGetAndClearReconnectEnv>(evt =>
            {
                // ReconnectEnv is a struct, so the callback gets a copy, and clearing the field
                // afterwards does not change what it received.
                evt.callback(_reconnectEnv);
                ClearReconnectEnv();
            });
    }

    void ClearReconnectEnv()
    {
        _reconnectEnv.mainDialogPage = string.Empty;
    }

    /// <summary>
    /// An env with no entry, such as (NetworkEnv)5, gets the DEFAULT handler while _env still
    /// stores 5.
    /// </summary>
    void SetEnv(NetworkEnv env)
    {
        INetworkStateHandler h;
        if (_handlers.TryGetValue(env, out h))
        {
            _handler = h;
        }
        else
        {
            _handler = _handlers[NetworkEnv.DEFAULT];
        }
        _env = env;
        Debug.Log("Change network env to " + env);
    }
}

namespace GameEvents
{
	/// <summary>
	/// Sent with false when the unstable dialog is shown and true when an existing one is hidden.
	/// </summary>
	public class NetworkSensitive: FennoDorEventBase<NetworkSensitive>
	{
		public bool isStable ;
		public static NetworkSensitive Create(bool isStable )
		{
			var evt = Create();
			evt.isStable= isStable; 
		    return evt;
		}
	}

	/// <summary>
	/// Handled by the listener in registerEvents, which passes env to SetEnv.
	/// </summary>
	public class NetworkSetEnv: FennoDorEventBase<NetworkSetEnv>
	{
		public ZNetworkLogic.NetworkEnv env ;
		public static NetworkSetEnv Create(ZNetworkLogic.NetworkEnv env )
		{
			var evt = Create();
			evt.env= env; 
		    return evt;
		}
	}

	/// <summary>
	/// The callback receives the record as it was just before the page is cleared.
	/// </summary>
	public class NetworkGetAndClearReconnectEnv: FennoDorEventBase<NetworkGetAndClearReconnectEnv>
	{
		public System.Action<ZNetworkLogic.ReconnectEnv> callback ;
		public static NetworkGetAndClearReconnectEnv Create(System.Action<ZNetworkLogic.ReconnectEnv> callback )
		{
			var evt = Create();
			evt.callback= callback; 
		    return evt;
		}
	}
}
