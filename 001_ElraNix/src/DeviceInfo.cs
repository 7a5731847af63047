/*
 * Holds one device record: an ID, a name and an integer connection flag. Each is exposed through a
 * get/set property over a private field hidden from the debugger's variable view.
 */
using System.Diagnostics;
using UnityEngine;

public class DeviceInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _deviceName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _connected;

	public int ID
	{
		get
		{
			return this._id;
		}
		set
		{
			this._id = value;
		}
	}

	public string DeviceName
	{
		get
		{
			return this._deviceName;
		}
		set
		{
			this._deviceName = value;
		}
	}

	/// <summary>
	/// This stays an int rather than a bool; Device treats any nonzero value as connectable.
	/// </summary>
	public int Connect
	{
		get
		{
			return this._connected;
		}
		set
		{
			this._connected = value;
		}
	}
}
