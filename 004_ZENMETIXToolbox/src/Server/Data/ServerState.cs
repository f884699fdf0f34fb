/*
 * Carries the server state read from the pipe's JSON reply.
 */
namespace ZENMETIX.Toolbox.Server.Data
{
    public class ServerState
    {
        public bool State { get; set; }
    }
}
