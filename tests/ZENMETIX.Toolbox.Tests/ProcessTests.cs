/*
 * Tests running OS processes and capturing output and exit codes, and the netsh SSL-binding
 * helpers. A local stubs/netsh directory is placed first on PATH, and the bindings file is chosen
 * via NETSH_STATE. The test assembly's Guid attribute is the app id the bindings are checked
 * against.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using ZENMETIX.Toolbox.OS.Console;

[assembly: Guid("5b0c8f2e-3c1d-4a57-9a0e-2f6b7d1c4e90")]

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// OS processes, and the netsh SSL bindings through the netsh stand-in in stubs/netsh
    /// </summary>
    public class ProcessTests
    {
        [Fact]
        public void RunsProcessesAndReadsTheirOutput()
        {
            // Exec returns standard output; the arguments are joined with a space and the output
            // ends in "\n".
            Assert.Equal("a b\n", Process.Exec("echo", ParameterList.Generate(new[] { "a", "b" })));

            // A non-zero exit makes the response unsuccessful, but the exit code and output are
            // still captured.
            var response = Process.Execute("sh", "-c \"echo failed; exit 3\"");
            Assert.False(response.Successful);
            Assert.Equal(3, response.ExitCode);
            Assert.Equal("failed\n", response.Result);
            Assert.Contains(Process.GetProcesses(), process => process.Id == System.Diagnostics.Process.GetCurrentProcess().Id);
        }

        [Fact]
        public void BindsSslCertificatesThroughNetsh()
        {
            var stubs = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test base directory until it finds a stubs/netsh folder.
            while (!Directory.Exists(Path.Combine(stubs.FullName, "stubs", "netsh")))
                stubs = stubs.Parent;
            // Putting that folder first on PATH makes netsh calls resolve there. NETSH_STATE names
            // a fresh file whose lines the test reads back.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs.FullName, "stubs", "netsh") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("NETSH_STATE", Path.Combine(TestFiles.NewDirectory(), "sslcert.txt"));
            var assembly = typeof(ProcessTests).Assembly;

            Assert.True(NetSh.AddSslCert("127.0.0.1", 8443, "\"ABCD\"", assembly).Successful);
            Assert.False(NetSh.AddSslCert("127.0.0.1", 8443, "ABCD", assembly).Successful);
            Assert.True(NetSh.AddSslCert("bms.local", 8443, "ABCD", assembly).Successful);
            Assert.True(NetSh.AddSslCertAllIps(443, "EF", assembly).Successful);

            var shown = NetSh.ShowSslCert("127.0.0.1", 8443);
            Assert.True(shown.Successful);
            Assert.Contains("certhash : ABCD", shown.Result);
            Assert.Contains("appid : {5b0c8f2e-3c1d-4a57-9a0e-2f6b7d1c4e90}", shown.Result);
            // The host-name binding is stored with certstorename=MY.
            Assert.Contains("certstorename=MY", File.ReadAllLines(Environment.GetEnvironmentVariable("NETSH_STATE")).Single(line => line.Contains("bms.local")));

            // Deleting the IP binding leaves the host-name binding in place.
            Assert.True(NetSh.DeleteSslCert("127.0.0.1", 8443).Successful);
            Assert.False(NetSh.ShowSslCert("127.0.0.1", 8443).Successful);
            Assert.True(NetSh.ShowSslCert("bms.local", 8443).Successful);
            Assert.True(NetSh.DeleteSslCert("bms.local", 8443).Successful);

            // Without an assembly the app id is the toolbox's own
            Assert.True(NetSh.AddSslCert("127.0.0.1", 8444, "ABCD").Successful);
            // With no assembly given, the app id comes from the Guid attribute on NetSh's own
            // assembly.
            Assert.Contains("appid : {" + ((GuidAttribute)typeof(NetSh).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value + "}", NetSh.ShowSslCert("127.0.0.1", 8444).Result);
        }
    }
}
