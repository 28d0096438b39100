/*
 * xUnit tests for the CommonUtility helpers: the TCP client and socket server, the UDP helper, XML
 * serialization and cloning, and conversion between lists and DataTables. The network helpers are
 * singletons reached through Instance, so every test subscribes its own handlers and, in a finally
 * block, unsubscribes them and stops or disconnects the helper; otherwise a handler from one test
 * would still fire in the next. Network tests run on loopback ports picked at run time and wait on
 * events with five-second timeouts, so a hang shows up as a failed assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonUtility;
using CommonUtility.Communication;
using Xunit;

namespace ProjectBalance31.Tests
{
    /// <summary>
    /// [Serializable], with a list property, so the clone test can show that adding to the clone's
    /// Tags leaves the original list at one element.
    /// </summary>
    [Serializable]
    public class Sample
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public List<string> Tags { get; set; }
    }

    /// <summary>
    /// The nullable Weight lets the DataTable test check how a null value maps to a column and
    /// back.
    /// </summary>
    public class Weighed
    {
        public string Name { get; set; }
        public int? Weight { get; set; }
    }

    public class CommonUtilityTests
    {
        /// <summary>
        /// Binding port 0 lets the system choose an unused port. The listener is stopped before
        /// returning, so the caller can bind that port itself.
        /// </summary>
        internal static int FreeTcpPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void TcpClientSendsToSocketServer()
        {
            int port = FreeTcpPort();
            var server = SocketServerHelper.Instance;
            var client = TCPClientHelper.Instance;
            string received = null;
            var got = new ManualResetEventSlim();
            var connected = new ManualResetEventSlim();
            // the message may come in more than one chunk
            OperResEvent onRecv = (s, e) => { received += e.BuffString; if (received.EndsWith("scale")) got.Set(); };
            OperResultConnetEvent onConnect = (s, e) => { if (e.isConnected) connected.Set(); };
            server.RecStringEvent += onRecv;
            client.ResultConnetEvent += onConnect;
            try
            {
                server.SetServerIPInfo(port.ToString());
                server.Start();
                client.SetServerIPInfo("127.0.0.1", port.ToString(), "0", "");
                client.Connect();
                Assert.True(connected.Wait(5000));
                Assert.True(client.Send("hello scale"));
                Assert.True(got.Wait(5000));
                // BinaryWriter puts a length byte before the text
                Assert.Equal("\u000bhello scale", received);
            }
            finally
            {
                // Both helpers are shared instances, so they are shut down and the handlers
                // removed here, even when an assertion fails.
                client.DisConnect();
                server.Stop();
                server.RecStringEvent -= onRecv;
                client.ResultConnetEvent -= onConnect;
            }

            // a port where nothing listens: the connect-result event says not connected
            bool? result = null;
            var done = new ManualResetEventSlim();
            // Records the first connect result whether or not it succeeded, so the refusal itself
            // sets done.
            OperResultConnetEvent onRefused = (s, e) => { result = e.isConnected; done.Set(); };
            client.ResultConnetEvent += onRefused;
            try
            {
                // FreeTcpPort returns a port that was just released, so nothing is listening there
                // and the connection is refused.
                client.SetServerIPInfo("127.0.0.1", FreeTcpPort().ToString(), "0", "");
                client.Connect();
                Assert.True(done.Wait(5000));
                // If the event never fired, result would still be null and Assert.False would fail
                // on it as well.
                Assert.False(result);
            }
            finally
            {
                client.ResultConnetEvent -= onRefused;
            }
        }

        [Fact]
        public void TcpClientHeartbeatAndSendsKeepFramesWholeAndReconnectKeepsOneHeartbeat()
        {
            // A plain TcpListener lets the test read the client's raw frames without going through
            // the socket server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            var client = TCPClientHelper.Instance;
            // A semaphore counts each successful connect (four in this test), so each Wait
            // consumes the signal of its own connection rather than an earlier one.
            var connected = new SemaphoreSlim(0);
            OperResultConnetEvent onConnect = (s, e) => { if (e.isConnected) connected.Release(); };
            client.ResultConnetEvent += onConnect;
            try
            {
                // a heartbeat every millisecond while four threads send: each frame arrives whole, each send is logged once
                client.SetServerIPInfo("127.0.0.1", port, "1", "hb");
                client.Connect();
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    Assert.True(connected.Wait(5000));
                    var frames = new List<string>();
                    // Reads length-prefixed strings until the stream ends. ReadString throws when
                    // the client disconnects, and the catch ends the loop. frames is used only by
                    // this thread until it has been joined.
                    var reader = new Thread(() =>
                    {
                        var br = new BinaryReader(peer.GetStream());
                        try { while (true) frames.Add(br.ReadString()); } catch (Exception) { }
                    });
                    reader.Start();
                    // Four threads each send 200 times, giving 800 message frames; each lambda
                    // captures its own n, so the texts are "message 0" to "message 3".
                    var senders = Enumerable.Range(0, 4).Select(n => new Thread(() => { for (int i = 0; i < 200; i++) client.Send("message " + n); })).ToList();
                    senders.ForEach(t => t.Start());
                    senders.ForEach(t => t.Join());
                    client.DisConnect();
                    Assert.True(reader.Join(5000));
                    // If bytes of two frames were interleaved, a length prefix would be read from
                    // the middle of a frame and give a string that fails this pattern (or the read
                    // would fail early and the count below would fall short).
                    Assert.All(frames, f => Assert.Matches("^(hb|message [0-3])$", f));
                    Assert.Equal(800, frames.Count(f => f != "hb"));
                }

                // ReConnect while the heartbeat thread sleeps: only the new connection's heartbeat goes on
                client.SetServerIPInfo("127.0.0.1", port, "200", "hb");
                client.Connect();
                using (TcpClient first = listener.AcceptTcpClient())
                {
                    Assert.True(connected.Wait(5000));
                    client.ReConnect();
                    using (TcpClient second = listener.AcceptTcpClient())
                    {
                        Assert.True(connected.Wait(5000));
                        int beats = 0;
                        var br = new BinaryReader(second.GetStream());
                        // With no frame for 500 ms, ReadString throws IOException, which ends the
                        // loop early.
                        second.ReceiveTimeout = 500;
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        try { while (watch.ElapsedMilliseconds < 2000) { br.ReadString(); beats++; } } catch (IOException) { }
                        // One heartbeat thread at 200 ms gives about 10 beats in 2000 ms. If the
                        // first connection's heartbeat thread survived ReConnect and wrote to the
                        // new stream as well, there would be about 20 beats, above the bound of
                        // 14.
                        Assert.InRange(beats, 1, 14);
                    }
                }
            }
            finally
            {
                client.DisConnect();
                client.ResultConnetEvent -= onConnect;
                listener.Stop();
            }

            // the log keeps one entry for each of many sends from several threads
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            client.ResultConnetEvent += onConnect;
            try
            {
                client.SetServerIPInfo("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString(), "0", "");
                client.Connect();
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    Assert.True(connected.Wait(5000));
                    // Waits for connect-time logging to finish, so that LogClear removes it and
                    // only the send entries are counted.
                    Thread.Sleep(100);
                    client.LogClear();
                    var senders = Enumerable.Range(0, 4).Select(n => new Thread(() => { for (int i = 0; i < 500; i++) client.Send("m"); })).ToList();
                    senders.ForEach(t => t.Start());
                    senders.ForEach(t => t.Join());
                    // 4 threads × 500 sends = 2000 entries; an entry lost between concurrent sends
                    // would make the count smaller.
                    Assert.Equal(2000, client.GetLog.Count);
                }
            }
            finally
            {
                client.DisConnect();
                client.ResultConnetEvent -= onConnect;
                listener.Stop();
            }
        }

        [Fact]
        public void SocketServerGivesEachClientItsOwnEventArgs()
        {
            int port = FreeTcpPort();
            var server = SocketServerHelper.Instance;
            // Interlocked is used because the two clients' handlers can run at the same time.
            int seen = 0;
            bool mixed = false;
            var both = new ManualResetEventSlim();
            var entered = new ManualResetEventSlim();
            // the first client's handler reads its args again after the second client's data has come in
            OperResEvent onRecv = (s, e) =>
            {
                string first = e.BuffString;
                entered.Set();
                // Holds the first handler while b's byte arrives. If the server reused one
                // event-args object for both clients, BuffString would now hold b's data and mixed
                // would be set.
                Thread.Sleep(300);
                if (e.BuffString != first) mixed = true;
                if (Interlocked.Increment(ref seen) == 2) both.Set();
            };
            server.RecStringEvent += onRecv;
            try
            {
                server.SetServerIPInfo(port.ToString());
                server.Start();
                using (var a = new TcpClient("127.0.0.1", port))
                using (var b = new TcpClient("127.0.0.1", port))
                {
                    a.GetStream().Write(new byte[] { 0x41 }, 0, 1);
                    // b writes only after a's handler has started, so the two receives are sure to
                    // overlap.
                    Assert.True(entered.Wait(5000));
                    b.GetStream().Write(new byte[] { 0x42 }, 0, 1);
                    Assert.True(both.Wait(5000));
                    Assert.False(mixed);
                }
            }
            finally
            {
                server.Stop();
                server.RecStringEvent -= onRecv;
            }
        }

        [Fact]
        public void SocketServerRejectsBadPort()
        {
            string log = null;
            OperLogEvent onLog = (s, e) => log = e.log;
            SocketServerHelper.Instance.LogEvent += onLog;
            // A port that is not a number is rejected, and the rejection is reported only through
            // LogEvent; the handler is removed before the assertion.
            SocketServerHelper.Instance.SetServerIPInfo("not a port");
            SocketServerHelper.Instance.LogEvent -= onLog;
            Assert.Contains("端口配置失败", log);
        }

        [Fact]
        public void UdpSendsAndReceivesOnLoopback()
        {
            using (var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int peerPort = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
                // The probe binds port 0 only to learn a free local port, then closes so UDPHelper
                // can bind that port.
                var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                int localPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
                probe.Close();

                var udp = UDPHelper.Instance;
                // Send fails before SetConnectionInfo has given a peer.
                Assert.False(udp.Send(new byte[] { 1 }, 1));
                Assert.True(udp.SetConnectionInfo(localPort, "127.0.0.1", peerPort));
                string received = null;
                var got = new AutoResetEvent(false);
                // the first datagram's handler throws; receiving goes on
                bool throwOnce = true;
                // got is set before the throw, so the wait succeeds; the later datagrams then show
                // that receiving goes on after a handler throws.
                OperResEvent onRecv = (s, e) => { received = e.BuffString; got.Set(); if (throwOnce) { throwOnce = false; throw new InvalidOperationException(); } };
                udp.RecEvent += onRecv;
                try
                {
                    Assert.True(udp.Connect());
                    Assert.False(udp.Connect()); // refused while connected; the open connection stays usable
                    // The length argument limits the send to the first 2 of the 3 bytes, so the
                    // peer gets {1, 2}.
                    Assert.True(udp.Send(new byte[] { 0x01, 0x02, 0x03 }, 2));
                    peer.Client.ReceiveTimeout = 5000;
                    IPEndPoint from = null;
                    Assert.Equal(new byte[] { 0x01, 0x02 }, peer.Receive(ref from));

                    peer.Send(new byte[] { 0x0A, 0xFF }, 2, new IPEndPoint(IPAddress.Loopback, localPort));
                    Assert.True(got.WaitOne(5000));
                    // BuffString gives received bytes as uppercase hex pairs: 0x0A, 0xFF → "0AFF".
                    Assert.Equal("0AFF", received);

                    // a datagram from another host is received, and sends still go to the configured peer
                    using (var other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    {
                        other.Send(new byte[] { 0x07 }, 1, new IPEndPoint(IPAddress.Loopback, localPort));
                        Assert.True(got.WaitOne(5000));
                        Assert.Equal("07", received);
                        Assert.True(udp.Send(new byte[] { 0x09 }, 1));
                        Assert.Equal(new byte[] { 0x09 }, peer.Receive(ref from));
                    }
                }
                finally
                {
                    udp.RecEvent -= onRecv;
                    udp.Close();
                }
            }
        }

        [Fact]
        public void SerializeToXmlFileAndBackAndClone()
        {
            // The GUID folder does not exist yet, so this checks that Serialize also creates the
            // folder.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "sample.xml");
            var item = new Sample { Name = "A1", Count = 3, Tags = new List<string> { "x" } };
            Assert.True(SerializeHelper.Serialize(file, item));
            var back = SerializeHelper.Deserialize<Sample>(file);
            Assert.Equal("A1", back.Name);
            Assert.Equal(3, back.Count);

            var clone = SerializeHelper.Clone(item);
            clone.Tags.Add("y");
            Assert.Single(item.Tags);

            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // For a missing file, the non-generic Deserialize returns null, while the generic one
            // throws.
            Assert.Null(SerializeHelper.Deserialize(missing, typeof(Sample)));
            Assert.ThrowsAny<Exception>(() => SerializeHelper.Deserialize<Sample>(missing));
            // A null object is not saved and gives false.
            Assert.False(SerializeHelper.Serialize(file, null));

            // a bare file name is saved in the current folder
            string bare = Guid.NewGuid().ToString("N") + ".xml";
            try
            {
                Assert.True(SerializeHelper.Serialize(bare, item));
                Assert.Equal("A1", SerializeHelper.Deserialize<Sample>(bare).Name);
            }
            finally
            {
                File.Delete(bare);
            }
        }

        [Fact]
        public void DataTableFromListWithTitlesAndBack()
        {
            var list = new List<Sample> { new Sample { Name = "A1", Count = 1 }, new Sample { Name = "B2", Count = 2 } };
            // Columns follow the order of the dictionary, not of the properties (Count before
            // Name), and "Missing", which names no property, gets no column; otherwise it would
            // sit at index 1.
            var titled = DataTableTransform.ToDataTableWithTitle(list, new Dictionary<string, string> { { "Count", "数量" }, { "Missing", "x" }, { "Name", "名称" } });
            Assert.Equal(new[] { "数量", "名称" }, new[] { titled.Columns[0].ColumnName, titled.Columns[1].ColumnName });
            Assert.Equal("B2", titled.Rows[1]["名称"]);

            var table = list.ToDataTable();
            var back = table.ToList<Sample>();
            Assert.Equal(new[] { "A1", "B2" }, new[] { back[0].Name, back[1].Name });
            Assert.Equal(2, back[1].Count);
            // ToEntity maps a single row, the same way ToList maps a whole table.
            Assert.Equal("A1", table.Rows[0].ToEntity<Sample>().Name);

            // a nullable property becomes a column of its value type; a null value is DBNull and comes back null
            var weighed = new List<Weighed> { new Weighed { Name = "A1", Weight = 5 }, new Weighed { Name = "B2" } };
            var withNull = weighed.ToDataTable();
            // The column type is the underlying int, because a DataColumn cannot be of type int?.
            Assert.Equal(typeof(int), withNull.Columns["Weight"].DataType);
            // B2's null Weight is stored as DBNull and read back as null.
            Assert.Equal(new int?[] { 5, null }, withNull.ToList<Weighed>().Select(w => w.Weight));
            // The overload given a property name also stores the null value as DBNull.
            var picked = DataTableTransform.ToDataTable(weighed, "Weight");
            Assert.Equal(DBNull.Value, picked.Rows[1]["Weight"]);
            // The titled overload keeps the value 5 under its new title.
            Assert.Equal(5, DataTableTransform.ToDataTableWithTitle(weighed, new Dictionary<string, string> { { "Weight", "重量" } }).Rows[0]["重量"]);
        }
    }
}
