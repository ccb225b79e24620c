using UnityEngine;
using System;
using WebSocketSharp;

public class ZWebSocketClient {
    private WebSocket client;
    private Action _connectCallback;
    private Action <CloseEventArgs> _disconnectCallback;
    private Action<byte[]> _receiveCallback;
    private Action<ErrorEventArgs> _errorCallback;

    public ZWebSocketClient(Action connectCallback, Action <CloseEventArgs> disconnectCallback, Action<byte[]> receiveCallback, Action<ErrorEventArgs> errorCallback)
    {
        _connectCallback = connectCallback;
        _disconnectCallback = disconnectCallback;
        _receiveCallback = receiveCallback;
        _errorCallback = errorCallback;
    }

    public bool IsConnected
    {
        get {
            return client != null && client.IsConnected;
        }
    }

    public void Connect(string address, string host = "") {
        Close();
        string url = String.Format("ws://{0}", address);
        WebSocket ws = new WebSocket(url);
        client = ws;
        client.Host = host;
        // websocket-sharp raises these events from its own threads, so the callbacks should not
        // touch Unity objects directly.
        // Events from a socket that has since been replaced or closed are ignored; such a socket is
        // closed as soon as it opens.
        client.OnOpen += (sender, e) => { if (client == ws) _connectCallback(); else ws.CloseAsync(); };
        client.OnMessage += (sender, message) => { if (client == ws) _receiveCallback(message.RawData); };
        // The client is cleared before reporting, so IsConnected is already false inside the
        // disconnect callback.
        client.OnClose += (sender, e) => { if (client == ws) { Close();_disconnectCallback(e);} };
        client.OnError += (sender, e) => { if (client == ws) _errorCallback(e); };
        client.ConnectAsync();
    }

    public void Close() {
        if (client != null) {
            if (client.IsConnected) {
                client.Close();
            }
            client = null;
        }
    }

    // close client for debug. Normally, we should close it from connection mananger
    public void DebugClose()
    {
        // Unlike Close, this keeps the client, so the OnClose handler does the cleanup and reports
        // the disconnect.
        if (client != null && client.IsConnected)
        {
            client.Close();
        }
    }

    /// <summary>
    /// Never throws. Sending while disconnected, or a failed send, is only logged.
    /// </summary>
    public void SendMessage(byte[] data) {
        try {
            if (!IsConnected) {
                Debug.Log("ZWebSocketClient.SendMessage: client has not connected to server! Ignore...");
                return;
            }
            client.Send(data);
        } catch (Exception e) {
            Debug.Log("ZWebSocketClient.SendMessage: exception " + e);
        }
    }
}
