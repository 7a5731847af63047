/// <summary>
/// Holds a device's id, name and flags; the DeviceInfo constructor treats any nonzero Connect as
/// connectable, and connected starts false under both constructors.
/// </summary>
public class Device
{
	public int id;

	public string name;

	public bool connected;

	public bool connectable;

	public Device()
	{
	}

	public Device(DeviceInfo info)
	{
		if (info != null)
		{
			this.id = info.ID;
			this.name = info.DeviceName;
			this.connectable = (info.Connect != 0);
			this.connected = false;
		}
	}
}
