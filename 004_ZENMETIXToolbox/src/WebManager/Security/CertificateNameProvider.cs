/*
 * Finds a host name for the web certificate by looking up "localhost" in DNS. If the lookup
 * throws, it falls back to the machine name and logs a warning.
 */
using System;
using System.Net;
using log4net;

namespace ZENMETIX.Toolbox.WebManager.Security
{
    public static class CertificateNameProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static string GetCertificateName()
        {
            string certHostname;
            try
            {
                certHostname = Dns.GetHostEntry("localhost").HostName;
            }
            catch (Exception ex)
            {
                // The fallback is lowercased, while a DNS result is returned in whatever case it
                // has.
                certHostname = Environment.MachineName.ToLowerInvariant();
                Log.Warn("DNS lookup for local computer could not be performed. Using machine name [" + certHostname + "] as fallback certificate name.", ex);
            }

            return certHostname;
        }
    }
}
