using System;
using UnityEngine;

public class ZEventListenerObserve<T> : ZEventListener where T : FennoDorEvent
{
	public delegate T EventDelegate();
	EventDelegate _delegate;

	public ZEventListenerObserve( EventDelegate del )
	{
		_delegate = del;
	}

	/// <summary>
	/// This registers under FennoDorListenEvent&lt;T&gt;, not T. Listeners answer queries by producing
	/// a T.
	/// </summary>
	public override Type eventType
	{
		get
		{
			return typeof(FennoDorListenEvent<T>);
		}
	}

	/// <summary>
	/// Returns null when the producer throws, after logging the exception.
	/// </summary>
	public override FennoDorEvent GetEvent ()
	{
		try {
			return _delegate();
		} catch (Exception err) {
			Debug.LogErrorFormat("Exception in listener: {0}", eventType.Name);
			Debug.LogException(err);
			return null;
		}
	}
};
