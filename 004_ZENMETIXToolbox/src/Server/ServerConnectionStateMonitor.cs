/*
 * Polls the pipe server about once a second on a long-running task, sending the server state
 * request. It raises ConnectionStateChanged only when the reported state differs from the last
 * one. A missing reply or an IOException counts as false. Start creates the client and the task,
 * and Stop only requests cancellation.
 */
namespace ZENMETIX.Toolbox.Server
{
    using ZENMETIX.Toolbox.Communication.Pipes;
    using ZENMETIX.Toolbox.Server.Data;
    using System;
    using System.IO;
    using System.Threading;

    public class ServerConnectionStateMonitor
    {
        private readonly CancellationTokenSource mCancellationTokenSource__ = new CancellationTokenSource();
        private readonly object mLock__ = new object();

        private NamedPipeClient mNamedPipeClient__;
        /// <summary>
        /// Starts as false, so an initial false reply raises no event and the first true reply
        /// does.
        /// </summary>
        private bool mState__;

        public event EventHandler<ServerConnectionStateEventArgs> ConnectionStateChanged;

        public void Start()
        {
            // Same text as PipeNames.BmsPlatform.
            mNamedPipeClient__ = new NamedPipeClient("QualaToBMSPlatformPipe");
            System.Threading.Tasks.Task.Factory.StartNew(PingServer, null, mCancellationTokenSource__.Token, System.Threading.Tasks.TaskCreationOptions.LongRunning, System.Threading.Tasks.TaskScheduler.Default);
        }

        public void Stop()
        {
            mCancellationTokenSource__.Cancel();
        }

        private void PingServer(object obj)
        {
            while (!mCancellationTokenSource__.IsCancellationRequested)
            {
                lock (mLock__)
                {
                    try
                    {
                        // The first call blocks in Connect until a server is listening. Exceptions
                        // other than IOException end the polling task.
                        var lRequest = mNamedPipeClient__.Write<ServerState>(RequestKeywords.ServerState);

                        if (lRequest == null)
                        {
                            ChangeState(false);
                        }
                        else
                        {
                            ChangeState(lRequest.State);
                        }
                    }
                    catch (IOException)
                    {
                        ChangeState(false);
                    }

                    Thread.Sleep(1000);
                }

            }
        }

        private void ChangeState(bool state)
        {
            if (state == mState__)
                return;

            mState__ = state;

            // Raised on the polling task while the lock is held.
            OnStateChanged(new ServerConnectionStateEventArgs(mState__));
        }

        private void OnStateChanged(ServerConnectionStateEventArgs e)
        {
            ConnectionStateChanged?.Invoke(this, e);
        }
    }
}
