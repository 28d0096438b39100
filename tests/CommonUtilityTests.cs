using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonUtility;
using CommonUtility.Communication;
using Xunit;

namespace ProjectBalance31.Tests
{
    [Serializable]
    public class Sample
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public List<string> Tags { get; set; }
    }

    public class CommonUtilityTests
    {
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
                client.DisConnect();
                server.Stop();
                server.RecStringEvent -= onRecv;
                client.ResultConnetEvent -= onConnect;
            }

            // a port where nothing listens: the connect-result event says not connected
            bool? result = null;
            var done = new ManualResetEventSlim();
            OperResultConnetEvent onRefused = (s, e) => { result = e.isConnected; done.Set(); };
            client.ResultConnetEvent += onRefused;
            try
            {
                client.SetServerIPInfo("127.0.0.1", FreeTcpPort().ToString(), "0", "");
                client.Connect();
                Assert.True(done.Wait(5000));
                Assert.False(result);
            }
            finally
            {
                client.ResultConnetEvent -= onRefused;
            }
        }

        [Fact]
        public void SocketServerRejectsBadPort()
        {
            string log = null;
            OperLogEvent onLog = (s, e) => log = e.log;
            SocketServerHelper.Instance.LogEvent += onLog;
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
                var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                int localPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
                probe.Close();

                var udp = UDPHelper.Instance;
                Assert.False(udp.Send(new byte[] { 1 }, 1));
                Assert.True(udp.SetConnectionInfo(localPort, "127.0.0.1", peerPort));
                string received = null;
                var got = new ManualResetEventSlim();
                OperResEvent onRecv = (s, e) => { received = e.BuffString; got.Set(); };
                udp.RecEvent += onRecv;
                try
                {
                    Assert.True(udp.Connect());
                    Assert.False(udp.Connect()); // refused while connected; the open connection stays usable
                    Assert.True(udp.Send(new byte[] { 0x01, 0x02, 0x03 }, 2));
                    peer.Client.ReceiveTimeout = 5000;
                    IPEndPoint from = null;
                    Assert.Equal(new byte[] { 0x01, 0x02 }, peer.Receive(ref from));

                    peer.Send(new byte[] { 0x0A, 0xFF }, 2, new IPEndPoint(IPAddress.Loopback, localPort));
                    Assert.True(got.Wait(5000));
                    Assert.Equal("0AFF", received);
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
            Assert.Null(SerializeHelper.Deserialize(missing, typeof(Sample)));
            Assert.ThrowsAny<Exception>(() => SerializeHelper.Deserialize<Sample>(missing));
            Assert.False(SerializeHelper.Serialize(file, null));
        }

        [Fact]
        public void DataTableFromListWithTitlesAndBack()
        {
            var list = new List<Sample> { new Sample { Name = "A1", Count = 1 }, new Sample { Name = "B2", Count = 2 } };
            var titled = DataTableTransform.ToDataTableWithTitle(list, new Dictionary<string, string> { { "Count", "数量" }, { "Missing", "x" }, { "Name", "名称" } });
            Assert.Equal(new[] { "数量", "名称" }, new[] { titled.Columns[0].ColumnName, titled.Columns[1].ColumnName });
            Assert.Equal("B2", titled.Rows[1]["名称"]);

            var table = list.ToDataTable();
            var back = table.ToList<Sample>();
            Assert.Equal(new[] { "A1", "B2" }, new[] { back[0].Name, back[1].Name });
            Assert.Equal(2, back[1].Count);
            Assert.Equal("A1", table.Rows[0].ToEntity<Sample>().Name);
        }
    }
}
