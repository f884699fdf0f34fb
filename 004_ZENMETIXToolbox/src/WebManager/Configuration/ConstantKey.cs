/*
 * Configuration key names for web manager and visualization ports and the HTTPS-only switch;
 * ConstantValue holds a default under each same member name.
 */
namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public static class ConstantKey
    {
        public const string WebManagerPort = @"WEBMANAGER_PORT";
        public const string WebManagerSecurePort = @"WEBMANAGER_SECUREPORT";
        public const string WebVisuPort = @"VISU_PORT";
        public const string WebVisuSecurePort = @"VISU_SECUREPORT";
        public const string HttpSecureOnly = @"HTTPS_ONLY";

    }
}
