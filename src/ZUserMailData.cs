/*
 * Per-user mail state stored inside ZUserData: the ids of consumed mail, the ids of read mail and
 * today's received energy counter. Fields marked ZUserDataField are handled by the
 * ZUserDataSerializer in FromJson and ToJson. Each method that changes stored state calls
 * _userData.NotifyDataChange, except FromJson. The batch adders call it at most once.
 */
using TaldaVel;
using System;
using System.Collections.Generic;

public class ZUserMailData : IJsonUserData
{
	private ZUserData _userData;

	public ZUserMailData(ZUserData user)
	{
		this._userData = user;
		_serializer = new ZUserDataSerializer<ZUserMailData>();

		_consumedIds = new List<string>();
		_readIds = new List<string>();
	}

	private ZUserDataSerializer<ZUserMailData> _serializer;

	[ZUserDataField]
	private List<string> _consumedIds;

	[ZUserDataField]
	private List<string> _readIds;

	[ZUserDataField]
	private int _todayReceivedEnergy;

	public int todayReceivedEnergy
	{
		get
		{
			return _todayReceivedEnergy;
		}
		set
		{
			_todayReceivedEnergy = value;
			_userData.NotifyDataChange();
		}
	}

	public void FromJson(JSONObject json)
	{
		// A null json leaves the current lists untouched instead of clearing them.
		if (json == null)
			return;

		_serializer.FromJson(this, json);
	}

	public JSONObject ToJson()
	{
		return _serializer.ToJson(this);
	}

	/// <summary>
	/// A duplicate id is ignored with no notification. The membership check scans the list
	/// linearly.
	/// </summary>
	public void AddConsumeId(string id)
	{
		if (_consumedIds.IndexOf(id) < 0)
		{
			_consumedIds.Add(id);
			_userData.NotifyDataChange();
		}
	}

	/// <summary>
	/// Notifies once only if at least one new id was added. Duplicates within ids are added once.
	/// </summary>
	public void AddConsumeIds(List<string> ids)
	{
		var notify = false;
		foreach (var id in ids)
		{
			if (_consumedIds.IndexOf(id) < 0)
			{
				_consumedIds.Add(id);
				notify = true;
			}
		}

		if (notify)
		{
			_userData.NotifyDataChange();
		}
	}

	public bool IsConsumedId(string id)
	{
		return _consumedIds.IndexOf(id) >= 0;
	}

	public void AddReadId(string id)
	{
		if (_readIds.IndexOf(id) < 0)
		{
			_readIds.Add(id);
			_userData.NotifyDataChange();
		}
	}

	public void AddReadIds(List<string> ids)
	{
		var notify = false;
		foreach (var id in ids)
		{
			if (_readIds.IndexOf(id) < 0)
			{
				_readIds.Add(id);
				notify = true;
			}
		}

		if (notify)
		{
			_userData.NotifyDataChange();
		}
	}

	public bool IsReadId(string id)
	{
		return _readIds.IndexOf(id) >= 0;
	}

	/// <summary>
	/// Resets the counter and notifies even when it is already 0.
	/// </summary>
	public void UpdateDate()
	{
		_todayReceivedEnergy = 0;
		_userData.NotifyDataChange();
	}
}
