/*
 * Exercises MqttClient against a real broker process and against a port where nothing listens. The
 * first test writes a temporary broker config for a free loopback port, starts the broker, and
 * waits until it accepts TCP. It then connects, subscribes, publishes, and awaits the message
 * event, then kills the broker to observe the connection-lost event. Its finally block always ends
 * the broker and deletes the temporary directory. The second test checks that a refused connect
 * returns within its timeout.
 */
using CommonUtility;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ProjectBalance31.Tests
{
    public class MqttClientTests
    {
        /// <summary>
        /// Binding to port 0 lets the OS choose a free port; the listener is stopped at once so the
        /// caller can bind that port, though another process could take it in between.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact(Timeout = 30000)]
        public async Task PublishedMessageArrivesThroughSubscription()
        {
            int port = FreePort();
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string conf = Path.Combine(dir, "mosquitto.conf");
            File.WriteAllText(conf, "listener " + port + " 127.0.0.1\nallow_anonymous true\n");
            var broker = Process.Start(new ProcessStartInfo("/usr/sbin/mosquitto", "-c " + conf) { UseShellExecute = false });
            try
            {
                // Polls up to 50 times at 100 ms, about five seconds, until the broker accepts a
                // TCP connection; if it never does the loop just ends and Connect below fails the
                // test.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                using (var client = new MqttClient("http://127.0.0.1:" + port, "987654321"))
                {
                    // RunContinuationsAsynchronously stops the awaiting test code from running
                    // inline on the thread that raises the client's events.
                    var arrived = new TaskCompletionSource<Tuple<string, MqttMessage>>(TaskCreationOptions.RunContinuationsAsynchronously);
                    var lost = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    // TrySetResult keeps only the first message; later arrivals are ignored.
                    client.OnMessageArrived += (sender, topic, message) => arrived.TrySetResult(Tuple.Create(topic, message));
                    client.OnConnectionLost += sender => lost.TrySetResult(true);
                    Assert.Equal(ConnectError.ConnectionAccepted, client.Connect(new ConnectOption
                    {
                        KeepAliveInterval = 5,
                        ConnectTimeout = 5,
                        Username = "admin",
                        Password = "<password>",
                        RetryInterval = 5,
                        CleanSession = true
                    }));
                    // The wildcard testtopic/# covers testtopic/theTopic, so the client receives
                    // its own publish.
                    Assert.True(client.Subscribe("testtopic/#", MqttQoS.QOS1));
                    Assert.True(await client.SendMessageTaskAsync("testtopic/theTopic", new MqttMessage
                    {
                        QoS = MqttQoS.QOS1,
                        Payload = Encoding.UTF8.GetBytes("content")
                    }));
                    var received = await arrived.Task;
                    Assert.Equal("testtopic/theTopic", received.Item1);
                    Assert.Equal("content", Encoding.UTF8.GetString(received.Item2.Payload));
                    // Killing the broker drops the TCP link, which the test expects to surface as
                    // OnConnectionLost.
                    broker.Kill();
                    Assert.True(await lost.Task);
                }
            }
            finally
            {
                // The broker may already have exited from the Kill above; WaitForExit makes sure
                // the process is gone before its config directory is deleted.
                if (!broker.HasExited)
                    broker.Kill();
                broker.WaitForExit();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ConnectToClosedPortIsRefusedWithinTimeout()
        {
            // FreePort has already released the port, so nothing listens there and the connect is
            // refused.
            using (var client = new MqttClient("http://127.0.0.1:" + FreePort(), "987654321"))
            {
                var watch = Stopwatch.StartNew();
                Assert.Equal(ConnectError.BrokerUnavailable, client.Connect(new ConnectOption { ConnectTimeout = 3 }));
                // Allowing only one second over the ConnectTimeout of 3 shows the refusal ends the
                // call rather than a long wait.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(4));
            }
        }
    }
}
