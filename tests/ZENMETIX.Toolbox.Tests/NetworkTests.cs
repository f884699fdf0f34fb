/*
 * Tests IP address parsing, range and endpoint comparison, name resolution with a fallback, and
 * socket helpers against a real loopback listener.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Net;
using ZENMETIX.Toolbox.Net.Extensions;

namespace ZENMETIX.Toolbox.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void ParsesAndComparesAddresses()
        {
            Assert.True("192.168.1.10".IsIpAddress());
            Assert.False("gateway".IsIpAddress());
            Assert.Equal(IPAddress.Parse("10.0.0.7"), "010.000.000.007".ParseIpAddressLeadingZeros());
            Assert.True(IPAddress.Parse("10.0.0.7").InRange(IPAddress.Parse("10.0.0.1"), IPAddress.Parse("10.0.0.20")));
            Assert.False(IPAddress.Parse("10.0.1.7").InRange(IPAddress.Parse("10.0.0.1"), IPAddress.Parse("10.0.0.20")));
            Assert.True(new IPEndPoint(IPAddress.Loopback, 80).IsIdentical(new IPEndPoint(IPAddress.Loopback, 80)));
            Assert.Equal(IPAddress.Loopback, "loopback".ToIPAddress());
            // An empty string yields the fallback factory's value.
            Assert.Equal(IPAddress.Any, "".ToIPAddress(() => IPAddress.Any));
        }

        [Fact]
        public void SeesListeningPortsAndReadableSockets()
        {
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint. While
            // the listener holds it, the port is reported unavailable.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.False(PortUtility.IsPortAvailable(port));

                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    using (var server = listener.AcceptSocket())
                    {
                        // No data has been sent yet, so SelectRead is false. After one byte is
                        // written it becomes true; the second call is given a much larger wait.
                        Assert.False(server.SelectRead(1000));
                        client.GetStream().Write(new byte[] { 1 }, 0, 1);
                        Assert.True(server.SelectRead(5000000));
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
