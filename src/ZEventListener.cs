/*
 * Base for event listeners: each one reports the event type it handles and can be flagged deleted;
 * the base dispatch and query methods do nothing.
 */
using System;
using UnityEngine;

//event listener
public abstract class ZEventListener
{
	protected bool _isDeleted ;

	public abstract Type eventType{ get ; }

	public virtual void MarkDeleted ()
	{
		_isDeleted = true;
	}

	public virtual bool IsDeleted ()
	{
		return _isDeleted;
	}

	public virtual void CallDelegate (FennoDorEvent e)
	{

	}

	public virtual FennoDorEvent GetEvent ()
	{
		return null;
	}
};
