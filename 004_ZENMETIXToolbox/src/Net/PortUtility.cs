/*
 * Reports a port as available when no active TCP listener on this machine uses it; established
 * connections and UDP are not checked.
 */
namespace ZENMETIX.Toolbox.Net
{
    using System.Linq;
    using System.Net.NetworkInformation;

    public static class PortUtility
    {
        public static bool IsPortAvailable(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties()
                    .GetActiveTcpListeners()
                    .All(tcpListener => tcpListener.Port != port);
        }
    }
}
