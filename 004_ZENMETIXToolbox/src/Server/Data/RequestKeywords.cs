/*
 * Holds the request text the state monitor sends over the pipe.
 */
namespace ZENMETIX.Toolbox.Server.Data
{
    public class RequestKeywords
    {
        public const string ServerState = "server_state";
    }
}
