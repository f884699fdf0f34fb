/*
 * Builds netsh.exe "http … sslcert" command lines from the format constants below, runs them
 * through Process.Execute, and returns the exit code with the captured output. Each public method
 * picks the ipport or hostnameport form by whether IsIpAddress accepts the address. Double quotes
 * are stripped from the caller's strings so they cannot close the quoted arguments early. For
 * adds, the appid is read from an assembly's GuidAttribute.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ZENMETIX.Toolbox.Net.Extensions;

namespace ZENMETIX.Toolbox.OS.Console
{
    public static class NetSh
    {
        /// <summary>
        /// In string.Format, "{{{3}}}" renders argument 3 between literal braces, so the appid is
        /// passed as a braced GUID.
        /// </summary>
        private const string cAddIpCommand__ =      @"http add sslcert ipport=""{0}:{1}"" certhash=""{2}"" appid=""{{{3}}}""";
        private const string cAddHostCommand__ =    @"http add sslcert hostnameport=""{0}:{1}"" certhash=""{2}"" appid=""{{{3}}}"" certstorename=MY";
        private const string cDeleteIpCommand__ =   @"http delete sslcert ipport=""{0}:{1}""";
        private const string cDeleteHostCommand__ = @"http delete sslcert hostnameport=""{0}:{1}""";
        private const string cShowIpCommand__ =     @"http show sslcert ipport=""{0}:{1}""";
        private const string cShowHostCommand__ =   @"http show sslcert hostnameport=""{0}:{1}""";

        /// <summary>
        /// Null input gives null, which string.Format writes as an empty slot.
        /// </summary>
        private static string RemoveQuotes(string value)
        {
            return value?.Replace("\"", string.Empty);
        }

        public static ProcessResponse AddSslCertAllIps(int port, string thumbPrint, Assembly assembly = null)
        {
            // Falls back to the executing assembly when none is given; the [0] index throws
            // IndexOutOfRangeException if the assembly carries no GuidAttribute.
            var ga = (GuidAttribute)(assembly == null 
                                        ? Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]
                                        : assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]);

            var appId= ga.Value;
			
			return Process.Execute("netsh.exe", string.Format(cAddIpCommand__, "0.0.0.0", port, RemoveQuotes(thumbPrint), appId));
        }

        public static ProcessResponse DeleteSslCert(string ipAddress, int port)
        {
            return Process.Execute("netsh.exe", string.Format(ipAddress.IsIpAddress() ? cDeleteIpCommand__ : cDeleteHostCommand__, RemoveQuotes(ipAddress), port));
        }

        public static ProcessResponse ShowSslCert(string ipAddress, int port)
        {
            return Process.Execute("netsh.exe", string.Format(ipAddress.IsIpAddress() ? cShowIpCommand__ : cShowHostCommand__, RemoveQuotes(ipAddress), port));
        }

        public static ProcessResponse AddSslCert(string ipAddress, int port, string thumbPrint, Assembly assembly = null)
        {
			// The hostname form also needs certstorename=MY, the personal store, which the IP form
			// omits.
			string cmd = (ipAddress.IsIpAddress() ? cAddIpCommand__ : cAddHostCommand__);

            var ga = (GuidAttribute)(assembly == null 
                                        ? Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]
                                        : assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]);

            var appId= ga.Value;

			return Process.Execute("netsh.exe", string.Format(cmd, RemoveQuotes(ipAddress), port, RemoveQuotes(thumbPrint), appId));
        }
    }
}
