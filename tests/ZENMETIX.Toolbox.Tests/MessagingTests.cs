/*
 * Tests the in-process MessageBus (typed subscribe, synchronous and async publish, unsubscribe)
 * and request/response over named pipes. A failed request must not block later clients.
 * ServerConnectionStateMonitor must report a connection once a server answers on the platform
 * pipe.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ZENMETIX.Toolbox.Communication.Pipes;
using ZENMETIX.Toolbox.Messaging;
using ZENMETIX.Toolbox.Server;
using ZENMETIX.Toolbox.Server.Data;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// In-process message bus and named pipes
    /// </summary>
    public class MessagingTests
    {
        public class Alarm
        {
            public string Text { get; set; }
        }

        [Fact]
        public void DeliversMessagesToSubscribersOfTheirType()
        {
            // Subscribers are matched by message type, so the published string reaches no Alarm
            // handler.
            var bus = new MessageBus(null);
            var received = new List<string>();
            var delivered = new ManualResetEventSlim();
            Action<Alarm> handler = alarm => { lock (received) received.Add(alarm.Text); delivered.Set(); };

            bus.Subscribe(handler);
            bus.Publish("not an alarm");
            bus.PublishAsync(new Alarm { Text = "fire" });
            // PublishAsync may deliver later, so the test waits on the event before unsubscribing.
            // After Unsubscribe, "late" is not delivered.
            Assert.True(delivered.Wait(TimeSpan.FromSeconds(10)));
            bus.Unsubscribe(handler);
            bus.Publish(new Alarm { Text = "late" });

            Assert.Equal(new[] { "fire" }, received);
        }

        [Fact]
        public void AnswersRequestsOverANamedPipe()
        {
            var pipeName = "ToolboxTests" + Guid.NewGuid().ToString("N");
            // The handler throws for "fail", returns JSON for the server-state keyword, and
            // returns "null" otherwise, which the client reads back as a null object.
            var server = new NamedPipeServer(pipeName, request => request == "fail" ? throw new InvalidOperationException() : request == RequestKeywords.ServerState ? "{\"State\":true}" : "null", 2);
            Assert.True(server.Start());
            try
            {
                var client = new NamedPipeClient(pipeName);
                Assert.True(client.Write<ServerState>(RequestKeywords.ServerState).State);
                Assert.Null(client.Write<ServerState>("other"));

                // A failed request frees its instance for the next client
                var failed = System.Threading.Tasks.Task.Run(() => Record.Exception(() => new NamedPipeClient(pipeName).Write<ServerState>("fail")));
                Assert.True(failed.Wait(TimeSpan.FromSeconds(10)));
                var next = System.Threading.Tasks.Task.Run(() => new NamedPipeClient(pipeName).Write<ServerState>(RequestKeywords.ServerState));
                Assert.True(next.Wait(TimeSpan.FromSeconds(10)) && next.Result.State);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void WatchesTheServerStateOverThePlatformPipe()
        {
            // The monitor polls the fixed PipeNames.BmsPlatform pipe, and this server always
            // reports State true.
            var server = new NamedPipeServer(PipeNames.BmsPlatform, request => "{\"State\":true}", 1);
            Assert.True(server.Start());
            var monitor = new ServerConnectionStateMonitor();
            var connected = new ManualResetEventSlim();
            monitor.ConnectionStateChanged += (sender, e) => { if (e.ConnectionState) connected.Set(); };
            try
            {
                monitor.Start();
                Assert.True(connected.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // The monitor is stopped before the server it polls.
                monitor.Stop();
                server.Stop();
            }
        }
    }
}
