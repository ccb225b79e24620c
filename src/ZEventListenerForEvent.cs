/*
 * Wraps a delegate taking event T so it can be stored as an untyped listener registered under
 * typeof(T).
 */
using System;
using UnityEngine;

//event listener
public class ZEventListenerForEvent<T> : ZEventListener where T : FennoDorEvent
{
	public delegate void EventDelegate(T e);
	EventDelegate _delegate;

	public ZEventListenerForEvent( EventDelegate del )
	{
		_delegate = del;
	}

	public override Type eventType
	{
		get
		{
			return typeof(T);
		}
	}

	public override void CallDelegate( FennoDorEvent e )
	{
		try {
			// A failed cast is caught and logged here, as are the delegate's own exceptions.
			_delegate((T)e);
		} catch (Exception err) {
			Debug.LogErrorFormat("Exception in listener: {0}", eventType.Name);
			Debug.LogException(err);
		}
	}
};
