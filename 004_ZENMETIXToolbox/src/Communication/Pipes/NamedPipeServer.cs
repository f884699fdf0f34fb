/*
 * Serves requests on one named pipe through a fixed number of server instances, each of which
 * waits asynchronously for a client. Start creates the instances. When a client connects,
 * NamedPipeConnectionOpened reads one line at a time, passes it to the response function and
 * writes the returned line back, until cancellation or an error. After an error, that instance
 * disconnects and waits for the next client, so each instance serves its clients one after
 * another. Stop cancels the loops and closes every instance, and the callbacks then end through
 * ObjectDisposedException.
 */
namespace ZENMETIX.Toolbox.Communication.Pipes
{
    using ZENMETIX.Toolbox.Base;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Pipes;
    using System.Threading;

    public class NamedPipeServer : ObjectBase
    {
        private readonly CancellationTokenSource mCancellationTokenSource__ = new CancellationTokenSource();
        private readonly IList<NamedPipeServerStream> mNamedPipeServerStreams__ = new List<NamedPipeServerStream>();


        private readonly string mPipeName__;
        private readonly Func<string, string> mCreateResponseFn__;
        /// <summary>
        /// Used both as the number of instances Start creates and as the pipe's maximum instance
        /// count passed to each of them.
        /// </summary>
        private readonly int mMaxNumberOfConnections__;


        public NamedPipeServer(string pipeName, Func<string, string> createResponseFn, int maxNumberOfConnections = 10)
        {
            mPipeName__ = pipeName;
            mCreateResponseFn__ = createResponseFn;
            mMaxNumberOfConnections__ = maxNumberOfConnections;
        }

        public bool Start()
        {
            for (int i = 0; i < mMaxNumberOfConnections__; i++)
            {
                NamedPipeServerStream lNamedPipeServerStream;
                try
                {
                    lNamedPipeServerStream = new NamedPipeServerStream(mPipeName__,
                                                                       PipeDirection.InOut, mMaxNumberOfConnections__,
                                                                       PipeTransmissionMode.Byte,
                                                                       PipeOptions.Asynchronous);
                }
                catch (IOException)
                {
                    // If creation fails with IOException, Start returns false. Instances created
                    // earlier in the loop stay in the list and keep waiting, so Stop still closes
                    // them.
                    return false;
                }

                mNamedPipeServerStreams__.Add(lNamedPipeServerStream);
                lNamedPipeServerStream.BeginWaitForConnection(NamedPipeConnectionOpened, lNamedPipeServerStream);
            }

            return true;
        }

        public void Stop()
        {
            // Cancelling first makes each serving loop exit at its next check. Closing the streams
            // afterwards ends any waits that are still pending.
            mCancellationTokenSource__.Cancel();
            foreach(NamedPipeServerStream namedPipeServerStream in mNamedPipeServerStreams__)
            {
                namedPipeServerStream.Close();
            }
        }

        private void NamedPipeConnectionOpened(IAsyncResult result)
        {
            NamedPipeServerStream lNamedPipeServerStream = result.AsyncState as NamedPipeServerStream;
            if (lNamedPipeServerStream != null)
            {
                try
                {
                    lNamedPipeServerStream.EndWaitForConnection(result);
                    StreamReader lReader = new StreamReader(lNamedPipeServerStream);
                    StreamWriter lWriter = new StreamWriter(lNamedPipeServerStream);
                    while (!mCancellationTokenSource__.IsCancellationRequested)
                    {
                        try
                        {
                            // ReadLine returns null once the client has closed its end, and that
                            // null is passed to the response function unchanged.
                            string lRequest = lReader.ReadLine();

                            string lResponse = mCreateResponseFn__(lRequest);

                            lWriter.WriteLine(lResponse);
                            lWriter.Flush();
                        }
                        catch (Exception e) when (!(e is ObjectDisposedException))
                        {
                            // A client that went away ends in an IOException; other errors are logged
                            if (!(e is IOException))
                                LogError($"Error during listening on named pipe: {e}");
                            lNamedPipeServerStream.Disconnect();
                            // The same stream is set to wait for the next client. The break then
                            // leaves the loop, so this callback ends while the new wait is
                            // pending.
                            lNamedPipeServerStream.BeginWaitForConnection(NamedPipeConnectionOpened, lNamedPipeServerStream);
                            break;
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception e)
                {
                    LogError($"Error during listening on named pipe: {e}");
                }
            }
        }
    }
}
