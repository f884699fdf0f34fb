/*
 * Defaults, as text, for the same-named keys in ConstantKey; for example WebManagerPort is
 * "21000".
 */
namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public static class ConstantValue
    {
        public const string WebManagerPort = @"21000";
        public const string WebManagerSecurePort = @"21001";
        public const string WebVisuPort = @"80";
        public const string WebVisuSecurePort = @"443";
        public const string HttpSecureOnly = @"false";
    }
}
