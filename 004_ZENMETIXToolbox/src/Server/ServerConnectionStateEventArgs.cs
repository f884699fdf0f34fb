/*
 * Event data carrying the new connection state, fixed at construction and read-only afterwards.
 */
namespace ZENMETIX.Toolbox.Server
{
    using System;

    public class ServerConnectionStateEventArgs : EventArgs
    {
        public bool ConnectionState { get; }

        public ServerConnectionStateEventArgs(bool connectionState) 
        {
            ConnectionState = connectionState;
        }
    }
}
