/*
 * Sends one text line over a local named pipe and reads one line back, which is deserialized from
 * JSON into T. The connection opens on the first Write and is reused after that. An end of stream
 * yields default(T).
 */
using Newtonsoft.Json;
using System.IO;
using System.IO.Pipes;

namespace ZENMETIX.Toolbox.Communication.Pipes
{
    public class NamedPipeClient
    {
        private readonly NamedPipeClientStream mClient__;
        private readonly StreamReader mReader__;
        private readonly StreamWriter mWriter__;


        public NamedPipeClient(string pipeName)
        {            
            mClient__ = new NamedPipeClientStream(pipeName);
            mReader__ = new StreamReader(mClient__);
            mWriter__ = new StreamWriter(mClient__);
        }

        public T Write<T>(string request)
        {
            if (!mClient__.IsConnected)
            {
                // Connect without a timeout blocks until a server instance accepts the connection.
                mClient__.Connect();
            }


            mWriter__.WriteLine(request);
            mWriter__.Flush();        

            string jsonResponse = mReader__.ReadLine();

            return jsonResponse != null ? JsonConvert.DeserializeObject<T>(jsonResponse) : default(T);
        }
    }
}
