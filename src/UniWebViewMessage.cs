using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Use this structure to refer to a message pass out from a web view.
/// </summary>
/// <description>
/// Whenever there is a web view initiated a navigation request started with
/// uniwebview://, the message will created and passed to the web view of the acton
/// and any listeners.
/// </description>
public struct UniWebViewMessage {

    /// <summary>
    /// The raw message passed from the web view.
    /// </summary>
    /// <value>The raw message.</value>
    public string rawMessage { get; private set; }
	/// <summary>
	/// Gets the scheme of the message. It should always be "uniwebview" in this version.
	/// </summary>
	/// <value>The scheme.</value>
	public string scheme { get; private set; }
	/// <summary>
	/// Gets the path of the message.
	/// </summary>
	/// <value>The path.</value>
    public string path { get; private set; }

    /// <summary>
	/// Gets the arguments passed with the message. Keys are the names and values are the values of the arguments.
    /// </summary>
    /// <value>The arguments.</value>
    public Dictionary<string, string> args { get; private set; }

	/// <summary>
    /// Create a UniWebViewMessage based on a raw message. If the raw message passed in cannot be parsed, an empty
    /// UniWebViewMessage will be returned.
    /// </summary>
    /// <param name="rawMessage">Raw message.</param>
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;

        string[] messages = rawMessage.Split(new string[] { "://" }, System.StringSplitOptions.None);
        // Without "://", only rawMessage is set; scheme, path and args stay null.
        if (messages.Length >= 2)
        {
			this.scheme = messages[0];

            string content = string.Empty;
            for (int i = 1; i < messages.Length; i++) {
                content += (i > 1 ? "://" : "") + messages [i];
            }

            // Only the text between the first and second '?' is read as arguments.
            string[] messagePathAndArgs = content.Split("?" [0]);
			this.path = messagePathAndArgs [0].TrimEnd(new char[]{'/'});
            this.args = new Dictionary<string, string>();

            if (messagePathAndArgs.Length > 1) {
                string[] messageKeyValues = messagePathAndArgs[1].Split("&" [0]);

                foreach (string messageKeyValue in messageKeyValues) {
                    // A pair without '=' is skipped, a repeated key keeps its last value, and only
                    // the value is unescaped. Text after a second '=' is lost.
                    string[] args = messageKeyValue.Split("=" [0]);
                    if (args.Length > 1) {
                        this.args [args [0]] = WWW.UnEscapeURL(args [1]);
                    }
                }
            }
        } else {
            UnityEngine.Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
}
