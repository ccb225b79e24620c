/*
 * Tracking provider that only logs a message on Init and discards every event passed to LogEvent.
 */
using UnityEngine;
using ElsaDex;
using System.Collections.Generic;

public class ZTrackingProviderDebug : ZTrackingProvider
{
	public override void Init()
	{
        Debug.Log("Init tracking provider debug");
	}

    public override void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
    {
    }
}
