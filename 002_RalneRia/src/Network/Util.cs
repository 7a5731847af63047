/*
 * Returns the first IPv4 unicast address of the first interface that is up and not loopback,
 * taking interfaces in the order the system lists them; when nothing matches it gives the IPv4
 * loopback text.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RalneRia.Network
{
    /// <summary>ネットワークユーティリティ.</summary>
    public static class Util
    {
        /// <summary>端末のローカルIPアドレス取得 (IPv4, 無ければループバック).</summary>
        public static string GetLocalIPAdress()
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (OperationalStatus.Up != networkInterface.OperationalStatus || NetworkInterfaceType.Loopback == networkInterface.NetworkInterfaceType)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation addressInfo in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    // IPv6 addresses on a matching interface are passed over, so a host with only
                    // IPv6 addresses gets 127.0.0.1.
                    if (AddressFamily.InterNetwork == addressInfo.Address.AddressFamily)
                    {
                        return addressInfo.Address.ToString();
                    }
                }
            }
            return "127.0.0.1";
        }
    }
}
