/*
 * Tells whether the machine is on a metered connection by reading the per-media cost values that
 * Windows keeps in the registry. IsMetered takes each interface that is up and has a gateway, and
 * MediaName maps its type to a value name. That name is then looked up under the DefaultMediaCost
 * key. A missing key or any failure gives false.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace MelmeTor.Web
{
    /// <summary>
    /// The machine's network connections.
    /// </summary>
    public class NetworkConnections
    {
        public static readonly string MEDIA_COST_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\NetworkList\DefaultMediaCost";

        /// <summary>
        /// True when a connected interface (one with a gateway) is of a media type that Windows
        /// counts as metered (DefaultMediaCost 2). False where the setting cannot be read.
        /// </summary>
        public virtual bool IsMetered()
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(MEDIA_COST_KEY))
                {
                    if (key == null)
                        return false;
                    // An interface type with no value name, such as a tunnel, is skipped. A name
                    // missing from the key reads as 1, so it is never taken as metered.
                    return NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.OperationalStatus == OperationalStatus.Up && n.GetIPProperties().GatewayAddresses.Any())
                        .Select(n => MediaName(n.NetworkInterfaceType))
                        .Where(name => name != null)
                        .Any(name => Convert.ToInt32(key.GetValue(name, 1)) == 2);
                }
            }
            catch (Exception)
            {
                // Registry or interface queries that throw also end in false, so the caller treats
                // the network as unmetered.
                return false;
            }
        }

        private static string MediaName(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.GigabitEthernet:
                case NetworkInterfaceType.FastEthernetT:
                case NetworkInterfaceType.FastEthernetFx:
                    return "Ethernet";
                case NetworkInterfaceType.Wireless80211:
                    return "WiFi";
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return "3G";
                default:
                    return null;
            }
        }
    }
}
