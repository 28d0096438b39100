/*
 * Keeps one shared TCP client to a single server. SetServerIPInfo must run first to set the
 * address, port, heartbeat interval and heartbeat text. Connect returns at once and does its work
 * on a background thread. That thread wraps the stream in BinaryReader and BinaryWriter and starts
 * a reader thread. If the interval is positive it also starts a heartbeat thread, then reports the
 * result through ResultConnetEvent and LogEvent. Both directions use length-prefixed strings. A
 * failed read or heartbeat raises a disconnected event, and DisConnect stops the flags and closes
 * the streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CommonUtility
{
    /// <summary>
    /// TCP客户端工具类，采用单例模式，在同一程序中只能实例化一个对象。此对象线程安全
    /// </summary>
    public sealed class TCPClientHelper
    {
        #region 变量与属性定义

        /// <summary>
        /// Replaced on every connect and read by the worker threads, which compare against the
        /// current client to notice replacement.
        /// </summary>
        private TcpClient client;//TCP客户端
        private BinaryReader br;//二进制读取流（接收字节流）
        private BinaryWriter bw;//二进制写入流（发送字节流）
        /// <summary>
        /// Only Send takes this lock, so heartbeat frames and user frames never interleave on the
        /// stream.
        /// </summary>
        private readonly object _sendLock = new object();
        //是否持续连接
        private volatile static bool isListen = false;
        //是否持续发送心跳
        private volatile static bool isHeartBeat = false;

        #region 用户设定参数

        private System.Net.IPAddress _ipAddress;//IP地址
        private int _ipPort;//IP端口
        /// <summary>
        /// Milliseconds for Thread.Sleep between heartbeats; 0 or less starts no heartbeat thread.
        /// </summary>
        private int _heartBeatDelayTimeMS;//心跳间隔时间(设为0则不进行消息循环)
        private string _heartBeatContent = string.Empty;//心跳检测字符串
        /// <summary>
        /// Appended from several threads under a lock on the list itself, and never trimmed unless
        /// LogClear is called.
        /// </summary>
        private List<string> _log = new List<string>();
        /// <summary>
        /// On by default, so every sent and received string is kept in _log until LogClear.
        /// </summary>
        private bool _isNeedLog = true;
        #endregion

        #region 参数传递

        public event OperResEvent RecEvent;//接收字符串处理事件
        public event OperLogEvent LogEvent;//日志处理事件
        public event OperResultConnetEvent ResultConnetEvent;//连接结果处理
        /// <summary>
        /// One args object per kind is reused by every thread raising events, so handlers must copy
        /// values they keep.
        /// </summary>
        private RecvEventArgs Rec_e = new RecvEventArgs();//字符串接收处理参数
        private LogEventArgs Log_e = new LogEventArgs();//日志处理参数
        private ConnectResultEventArgs ConnectResult_e = new ConnectResultEventArgs();//连接结果处理参数
		
		#endregion
        #endregion

        private static readonly TCPClientHelper _instance = new TCPClientHelper();
        private TCPClientHelper() { }
        public static TCPClientHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        #region Basic_Func
        /// <summary>
        /// 设置连接参数
        /// </summary>
        /// <param name="address">IP地址</param>
        /// <param name="port">IP端口</param>
        /// <param name="delayTime">心跳时间</param>
        public void SetServerIPInfo(string address, string port, string delayTime, string HBContent)
        {
            try
            {
                // IPAddress.Parse takes only literal addresses, not host names. Fields set before
                // a failure stay updated; e.g. a bad delayTime keeps the new address and port but
                // the old interval and text.
                _ipAddress = System.Net.IPAddress.Parse(address);
                _ipPort = Convert.ToInt32(port);
                _heartBeatDelayTimeMS = Convert.ToInt32(delayTime);
                _heartBeatContent = HBContent;
            }
            catch
            {
                Log_e.log = string.Format("{0:F} IP地址或端口配置失败，请正确输入", DateTime.Now);
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        public void Connect()
        {
            // The outcome arrives only through ResultConnetEvent and LogEvent, never as a return
            // value.
            Thread thread_connect = new Thread(new ThreadStart(Connect_Thread));
            thread_connect.IsBackground = true;//置为后台线程
            thread_connect.Start();
        }
        private void Connect_Thread()
        {
            try
            {
                client = new TcpClient();
                // Blocks the worker thread until connected; failures, including an unset address,
                // land in the catch below.
                client.Connect(_ipAddress, _ipPort);
                // A write blocked longer than 500 ms throws, which Send turns into false.
                client.Client.SendTimeout = 500;//设置发送超时时间
                NetworkStream ns = client.GetStream();
                br = new BinaryReader(ns);
                bw = new BinaryWriter(ns);

                // Set before the threads start so their loops do not exit at once.
                isHeartBeat = true;//置为true 进行发送心跳包
                isListen = true;//置为true 进行监听

                // The reader starts before the connected event fires, so RecEvent may be raised
                // before that notice.
                SocketRead();//接收消息
                if (_heartBeatDelayTimeMS > 0)
                {
                    SocketSendHeartBeat();//发送心跳
                }

                ConnectResult_e.isConnected = true;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }

                Log_e.log = string.Format("{0:F} 成功连接服务器！", DateTime.Now);
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
            catch (Exception ex)
            {
                ConnectResult_e.isConnected = false;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }

                Log_e.log = string.Format("{0:F} 连接服务器失败！", DateTime.Now) + ex.Message;
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void DisConnect()
        {
            try
            {
                // The cleared flags stop the loops only at their next check. The reader sits
                // blocked in ReadString, and closing the stream makes it throw, so it raises a
                // disconnected event from its own thread.
                isListen = false;
                isHeartBeat = false;

                if (br != null)
                    br.Close();
                if (bw != null)
                    bw.Close();
                // Streams are closed before the client; br and bw are null until the first
                // connect.
                if (client != null)
                    client.Close();
                // br and bw are null until the first connect.
                if (br != null)
                    br.Dispose();
                if (bw != null)
                    bw.Dispose();

                // Logged once the close calls return without throwing.
                Log_e.log = string.Format("{0:F} 断开连接！", DateTime.Now);
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
            catch (Exception ex)
            {
                Log_e.log = string.Format("{0:F} DisConnect！", DateTime.Now) + ex.Message;
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        public void ReConnect()
        {
            try
            {
                // DisConnect is synchronous but Connect only starts a thread, so this returns
                // before the new connection exists.
                DisConnect();
                Connect();
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("ReConnect：" + ex.Message);
            }
        }

        /// <summary>
        /// 开启心跳线程
        /// </summary>
        private void SocketSendHeartBeat()
        {
            Thread thread_heartbeat = new Thread(new ThreadStart(Thread_HeartBeat));
            thread_heartbeat.IsBackground = true;//置为后台线程
            thread_heartbeat.Start();
        }
        /// <summary>
        /// 心跳线程
        /// </summary>
        private void Thread_HeartBeat()
        {
            // Set again here as well, since the flag is static and shared with any older heartbeat
            // thread.
            isHeartBeat = true;
            // The flags are static and set again by every connect, so the thread also ends once
            // its connection has been replaced.
            TcpClient own = client;
            try
            {
                // The first heartbeat goes out one full interval after connecting.
                while (isHeartBeat && own == client)//心跳持续
                {
                    Thread.Sleep(_heartBeatDelayTimeMS);//延时
                    // Send catches its own errors and returns false; a failed heartbeat ends this
                    // loop through the catch below, which reports the lost connection.
                    if (isHeartBeat && own == client && !Send(_heartBeatContent))
                        throw new IOException("heartbeat send failed");
                }
            }
            catch (Exception ex)
            {
                // Stops this thread's loop for good; a new connect starts a fresh heartbeat
                // thread.
                isHeartBeat = false;//不再发送心跳

                // If the client still reports connected, the full exception text is logged;
                // otherwise a short connection-lost line.
                if (client != null && client.Connected)
                {
                    Log_e.log = string.Format("!!!{0:F} ", DateTime.Now) + ex.ToString();
                }
                else
                {
                    Log_e.log = string.Format("{0:F} 与服务器的连接中断", DateTime.Now);
                }
                ConnectResult_e.isConnected = false;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }

                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }

        /// <summary>
        /// 开启接收线程
        /// </summary>
        private void SocketRead()
        {
            Thread thread_read = new Thread(new ThreadStart(Thread_Read));
            thread_read.IsBackground = true;//置为后台线程
            thread_read.Start();
        }
        /// <summary>
        /// 接收线程
        /// </summary>
        private void Thread_Read()
        {
            // Set here too, so the loop runs even if the flag was cleared between Connect_Thread
            // and this start.
            isListen = true;
            string strMsg = null;
            try
            {
                while (isListen)
                {
                    // Blocks until a whole length-prefixed string arrives, so the server must use
                    // the same framing; end of stream throws and ends the loop through the catch.
                    strMsg = br.ReadString();
                    // Blank or whitespace-only strings are dropped without raising RecEvent or
                    // logging.
                    if (!string.IsNullOrWhiteSpace(strMsg))
                    {
                        Rec_e.BuffString = strMsg;
                        if (RecEvent != null)
                        {
                            RecEvent(this, Rec_e);//接收字符串处理
                        }

                        Log_e.log = "Server:" + strMsg;
                        if (_isNeedLog)
                        {
                            lock (_log) _log.Add(Log_e.log);
                        }
                        if (LogEvent != null)
                        {
                            LogEvent(this, Log_e);//日志记录
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A read failure ends listening; only a new Connect starts another reader.
                isListen = false;

                if (client != null && client.Connected)
                {
                    Log_e.log = string.Format("!!!{0:F} ", DateTime.Now) + ex.ToString();
                }
                else
                {
                    Log_e.log = string.Format("{0:F} 与服务器的连接中断", DateTime.Now);
                }
                ConnectResult_e.isConnected = false;
                if (ResultConnetEvent != null)
                {
                    ResultConnetEvent(this, ConnectResult_e);//连接状态处理
                }
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
            }
        }
        /// <summary>
        /// 发送字符串
        /// </summary>
        /// <param name="strMsg">字符串</param>
        public bool Send(string strMsg)
        {
            try
            {
                // Writes a 7-bit-encoded length prefix followed by the string bytes, so the peer
                // must read the same framing. The heartbeat thread and user code both call this, so
                // each frame is written under a lock.
                lock (_sendLock)
                {
                    // Before the first connect bw is null, so this throws and Send returns false.
                    bw.Write(strMsg);
                    bw.Flush();
                }

                // Every heartbeat is logged here too, so the list grows with each interval.
                Log_e.log = string.Format("{0:F} send:", DateTime.Now) + strMsg;
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
                return true;
            }
            catch
            {
                Log_e.log = string.Format("{0:F} send err", DateTime.Now);
                if (_isNeedLog)
                {
                    lock (_log) _log.Add(Log_e.log);
                }
                if (LogEvent != null)
                {
                    LogEvent(this, Log_e);//日志记录
                }
                return false;
            }
        }


        public bool IsConnected()
        {
            if (client != null && client.Connected)
            {
                // Readable with nothing available means the peer closed; the 1000 is microseconds,
                // so this waits at most 1 ms.
                if (client.Client.Poll(1000, SelectMode.SelectRead) && (client.Available == 0))
                    return false;
                else
                    return client.Connected;
            }
            else
            {
                // With no connected client, the reader flag decides, which is false after a failed
                // read or DisConnect.
                return isListen;
            }
        }

        /// <summary>
        /// 把16进制字符串转化字节数组
        /// </summary>
        /// <param name="hexString">16进制字符串</param>
        /// <returns></returns>
        private static byte[] HexToByte(string hexString)
        {
            // Two hex digits make one byte and a trailing odd digit is dropped, e.g. "0A1" gives
            // {0x0A}; non-hex text makes Convert.ToByte throw.
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return returnBytes;
        }

        /// <summary>
        /// 清空日志
        /// </summary>
        public void LogClear()
        {
            // Locks on the list itself, the same lock every writer uses.
            lock (_log) _log.Clear();
        }
        /// <summary>
        /// 获得日志
        /// </summary>
        public List<string> GetLog
        {
            get
            {
                // Returns the live list, so a caller enumerating it while the threads append must
                // lock on it too.
                return _log;
            }
        }
        /// <summary>
        /// 日志记录
        /// </summary>
        public bool IsNeedLog
        {
            get
            {
                return _isNeedLog;
            }
            set
            {
                _isNeedLog = value;
            }
        }
        #endregion
    }
}
