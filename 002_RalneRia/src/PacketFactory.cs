/*
 * Maps a packet type tag to a new packet object of the matching class, built by that class's
 * parameterless constructor with its default field values.
 */
namespace RalneRia
{
	using SPluginsNetwork;
	using System;

	static
	internal class PacketFactory
	{
		public static AbstractPacket Instance(AbstractPacket.Type _packetType)
		{
			switch (_packetType) 
			{
			case AbstractPacket.Type.LOG:
				return new LogPacket ();
			case AbstractPacket.Type.SYSTEM_LOG:
				return new SystemLogPacket();
			case AbstractPacket.Type.COMMAND:
				return new CommandPacket ();
			case AbstractPacket.Type.SYSTEM_INFO:
				return new SystemInfoPacket ();
			case AbstractPacket.Type.REGIST_COMMAND:
				return new RegistCommandPacket();
			case AbstractPacket.Type.PROFILE_INFO:
				return new ProfileInfoPacket();
			case AbstractPacket.Type.PREFERENCES:
				return new PreferencesPacket();
			case AbstractPacket.Type.PAUSE:
				return new PausePacket();
				// Any tag without a case here yields null, so callers must check the result before
				// using it.
				default:
						return null;
			}
		}
	}
}
