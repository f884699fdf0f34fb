/*
 * Holds the named pipe name as a compile-time constant.
 */
namespace ZENMETIX.Toolbox.Communication.Pipes
{
    public class PipeNames
    {
        public const string BmsPlatform = "QualaToBMSPlatformPipe";
    }
}
