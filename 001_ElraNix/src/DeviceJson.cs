/*
 * Groups a list of DeviceInfo records with a class name and an error string. The strings are only
 * stored; nothing here sets or checks them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class DeviceJson
{
	/// <summary>
	/// It starts as an empty list, so it is null only if a caller assigns null.
	/// </summary>
	public List<DeviceInfo> DeviceList = new List<DeviceInfo>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _classname;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _error;

	public string ClassName
	{
		get
		{
			return this._classname;
		}
		set
		{
			this._classname = value;
		}
	}

	public string ERROR
	{
		get
		{
			return this._error;
		}
		set
		{
			this._error = value;
		}
	}
}
