/*
 * Runs one shared TCP listener and hands each client to its own reader thread. SetServerIPInfo
 * stores the port, and Start binds to it and starts a background accept loop. The loop starts one
 * background thread per accepted client. That thread raises RecByteEvent for every byte and
 * RecStringEvent for every received chunk until the client closes. ResultConnetEvent reports
 * listening state from Start, from Stop and from the accept loop when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CommonUtility.Communication
{
    /// <summary>
    /// Socket通信服务端工具类（采用单例模式，同一程序中只有一个实例）
    /// </summary>
    public sealed class SocketServerHelper
    {
        /// <summary>
        /// 服务端信息接收事件
        /// </summary>
        public event OperResEvent RecByteEvent;
        /// <summary>
        /// Gets each received chunk decoded as ASCII, raised after the byte events for the same
        /// chunk.
        /// </summary>
        public event OperResEvent RecStringEvent;
        public event OperLogEvent LogEvent;
        public event OperResultConnetEvent ResultConnetEvent;
        /// <summary>
        /// One args object for logging and one for connection state are shared by every call and
        /// thread, so each raise overwrites the value of the last.
        /// </summary>
        private LogEventArgs Log_e = new LogEventArgs();
        private ConnectResultEventArgs ConnectResult_e = new ConnectResultEventArgs();


        private int _ipPort;//IP端口
        private Socket socket;
        private bool _isNeedLog;
        private List<string> _log = new List<string>();
        #region 单例属性
        private static readonly SocketServerHelper _instance = new SocketServerHelper();
        private SocketServerHelper() { }

        public static SocketServerHelper Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        public void SetServerIPInfo(string port)
        {
            try
            {
                // Convert.ToInt32 throws on non-numeric or out-of-range text, which keeps the
                // previous port; a null string gives 0.
                _ipPort = Convert.ToInt32(port);
            }
            catch
            {
                Log_e.log = string.Format("{0:F} 端口配置失败，请正确输入", DateTime.Now);
                if (_isNeedLog)
                {
                    _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            // Binds every local IPv4 interface; if no port was set it is 0 and the system picks a
            // free one.
            IPEndPoint serverPoint = new IPEndPoint(IPAddress.Any, _ipPort);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            try
            {
                socket.Bind(serverPoint);
                // Up to 128 pending connections can queue before Accept takes them.
                socket.Listen(128);
                Thread thread = new Thread(AcceptInfo);
                thread.IsBackground = true;
                // The socket goes in as the thread argument, so the loop keeps its own instance
                // even if Start runs again and replaces the field.
                thread.Start(socket);

                // Here connected means listening; no client has arrived yet.
                ConnectResult_e.isConnected = true;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }
            }
            catch (Exception)
            {
                // The socket that failed to bind or listen is released.
                socket.Close();
                ConnectResult_e.isConnected = false;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            try
            {
                // Closing the listening socket makes the blocked Accept throw, which ends
                // AcceptInfo and raises a second disconnected event; client sockets already
                // accepted stay open.
                socket.Close();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Runs on both paths, so the event fires even when Start never ran and socket is
                // null.
                ConnectResult_e.isConnected = false;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }
            }
        }

        /// <summary>
        /// 监听线程（等待客户端连接，监听线程负责接收客户端的连接请求并且创建内部通信socket，内部通信socket每创建一个都为客户端线程创建一个通信线程）
        /// </summary>
        /// <param name="o"></param>
        private void AcceptInfo(object o)
        {
            Socket serverSocket = o as Socket;
            while (true)
            {
                try
                {
                    // Blocks until a client connects; the accepted socket belongs to its reader
                    // thread, which closes it.
                    Socket connetSocket = serverSocket.Accept();
                    Thread thr_Read = new Thread(ReceiveMsg);
                    thr_Read.IsBackground = true;
                    thr_Read.Start(connetSocket);
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception)
                {
                    // Any failure ends accepting for good; listening again needs a new Start.
                    ConnectResult_e.isConnected = false;
                    if (ResultConnetEvent != null)
                    {
                        ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 客户端通信线程（用于接收客户端发来的消息）
        /// </summary>
        private void ReceiveMsg(object o)
        {
            int len = 0;
            // A 1 MB buffer and the event args are allocated per client thread, so clients do not
            // overwrite each other's data.
            byte[] buff = new byte[1024 * 1024];
            RecvEventArgs Rec_e = new RecvEventArgs();
            Socket conn = o as Socket;
            try
            {
                // Reads until the client closes the connection (Receive returns 0); a message may
                // arrive in several chunks, each raised as it comes.
                while ((len = conn.Receive(buff)) != 0)
                {
                    for (int i = 0; i < len; i++)
                    {
                        if (RecByteEvent != null)
                        {
                            // The per-byte event reuses this client's args object, so handlers
                            // must read BuffByte before returning.
                            Rec_e.BuffByte = buff[i];
                            RecByteEvent(this, Rec_e);
                        }
                    }
                    // ASCII maps every byte above 0x7F to '?', so only RecByteEvent sees raw
                    // bytes.
                    string str = Encoding.ASCII.GetString(buff, 0, len);

                    if (RecStringEvent != null)
                    {
                        Rec_e.BuffString = str;
                        // Shares the args with the byte events, so BuffByte still holds this
                        // chunk's last byte.
                        RecStringEvent(this, Rec_e);
                    }
                    len = 0;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reached when the client closes, on a receive error, or when a handler throws,
                // since the catches above swallow it.
                conn.Close();
            }
        }
    }
}
