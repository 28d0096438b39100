/*
 * Both helpers are used through their Instance singletons. Main starts the server before
 * connecting, and the two ManualResetEvents make it wait for the client's connect report and then
 * for the full message before it disconnects and stops.
 */
using System;
using System.Threading;
using CommonUtility;
using CommonUtility.Communication;

namespace SocketDemo
{
    /// <summary>
    /// 示例：在本机启动 SocketServerHelper，用 TCPClientHelper 连接并发送一条消息，打印服务端收到的内容
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "18020";
            var received = new ManualResetEvent(false);
            var connected = new ManualResetEvent(false);

            SocketServerHelper server = SocketServerHelper.Instance;
            string message = "hello from TCPClientHelper", text = string.Empty;
            // BinaryWriter sends a length byte before the text, and the two may arrive as separate chunks
            server.RecStringEvent += (s, e) => { text += e.BuffString; if (text.EndsWith(message)) { Console.WriteLine("server received: " + text.Substring(1)); received.Set(); } };
            server.SetServerIPInfo(port);
            server.Start();

            TCPClientHelper client = TCPClientHelper.Instance;
            client.ResultConnetEvent += (s, e) => { if (e.isConnected) connected.Set(); };
            client.SetServerIPInfo("127.0.0.1", port, "0", "");
            client.Connect();
            // Each wait gives up after 5 seconds; if the connect is never reported or Send returns
            // false, receipt is not awaited and Main goes straight to shutdown.
            if (connected.WaitOne(5000) && client.Send(message))
                received.WaitOne(5000);

            client.DisConnect();
            server.Stop();
        }
    }
}
