using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CommonUtility
{
    /// <summary>
    ///  UDP通信工具类，采用单例模式，在同一程序中只能实例化一个对象。
    ///  使用步骤：
    ///     1.设置通信参数
    ///     2.连接
    ///     3.通信
    ///     4.断开连接
    /// </summary>
    public class UDPHelper
    {
        #region 变量及属性定义
        private IPEndPoint remoteIpep;//远程通信端口信息
        private IPEndPoint localIpep;//本地通信端端口信息
        private UdpClient _client;//UDP通信对象client
        private Thread doReceiveWatching;//接收信息线程对象
        public bool isConnected;//连接是否成功
        /// <summary>
        /// 消息接收处理
        /// </summary>
        public event OperResEvent RecEvent;
        private bool isReceiveWorking = true;//接收信息线程对象是否继续
        private RecvEventArgs Rec_e = new RecvEventArgs();//字符串接收处理参数
        #endregion

        private static readonly UDPHelper _instance = new UDPHelper();
        private UDPHelper() { }

        public static UDPHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        #region 方法
        /// <summary>
        /// 设置连接参数
        /// </summary>
        /// <param name="localPort">通信端本地端口</param>
        /// <param name="tagIp">通信端对方IP地址</param>
        /// <param name="tagPort">通信端对方端口</param>
        /// <returns>是否设置成功</returns>
        public bool SetConnectionInfo(int localPort, String tagIp, int tagPort)
        {
            try
            {
                // Endpoints can only be changed while disconnected; otherwise this logs and
                // returns false.
                if (!isConnected)
                {
                    if (remoteIpep != null)
                        remoteIpep = null;
                    remoteIpep = new IPEndPoint(IPAddress.Parse(tagIp), tagPort);
                    if (localIpep != null)
                        localIpep = null;
                    localIpep = new IPEndPoint(IPAddress.Any, localPort);
                    return true;
                }
                else
                {
                    throw new Exception("当前连接被占用，无法更新参数！");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("UDPHelper.SetConnectionInfo："+ ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 连接
        /// </summary>
        /// <returns>是否连接成功</returns>
        public bool Connect()
        {
            try
            {
                if(remoteIpep == null || localIpep == null)
                {
                    throw new Exception("连接参数为空！");
                }
                if(isConnected)
                {
                    throw new Exception("请断开后再连！");
                }

                if(_client != null)
                {
                    _client = null;
                }
                // Binding to the local endpoint throws if the port is taken, which leaves
                // isConnected false.
                _client = new UdpClient(localIpep);//实例化通信Client

                // Reset here so a previous Close does not stop the new receive thread at once.
                isReceiveWorking = true;
                doReceiveWatching = new Thread(new ThreadStart(WatchingReceive));//实例化接收信息线程
                doReceiveWatching.IsBackground = true;
                doReceiveWatching.Start();//线程启动

                isConnected = true;
                return isConnected;
            }
            catch (Exception ex)
            {
                // isConnected is set only after a good connect, so a refusal leaves an open connection as it was.
                Logger.WriteSysErr("UDPHelper.Connect：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public void Close()
        {
            try
            {
                isReceiveWorking = false;
                // Thread.Abort ends the thread even while it is blocked in Receive; if Connect
                // never ran, this throws and isConnected stays unchanged.
                doReceiveWatching.Abort();
                doReceiveWatching = null;

                _client.Close();
                isConnected = false;
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("UDPHelper.Close：" + ex.Message);
            }
        }

        /// <summary>
        /// 发送信息
        /// </summary>
        /// <param name="sendBytes">信息数组</param>
        /// <param name="sendLength">信息长度</param>
        /// <returns>是否发送成功</returns>
        public bool Send(Byte[] sendBytes, int sendLength)
        {
            try
            {
                if (remoteIpep == null)
                {
                    throw new Exception("发送前需先配置！");
                }
                if (!isConnected)
                {
                   throw new Exception("请先连接");
                }

                // sendLength bytes from the start of sendBytes are sent; it must not exceed the
                // array length.
                _client.Send(sendBytes, sendLength, remoteIpep);//发送字节数组

                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("UDPHelper.Send：" + ex.Message);
                return false;
            }
        }

        private void WatchingReceive()
        {
            while (isReceiveWorking)//接收线程持续工作
            {
                try
                {
                    // The sender's address goes into a local endpoint, so Sends keep going to the
                    // configured remote. Bytes arrive as an uppercase hex string without
                    // separators, e.g. {0x0A,0xFF} becomes "0AFF".
                    IPEndPoint senderIpep = null;
                    String hexRece = BitConverter.ToString(_client.Receive(ref senderIpep)).Replace("-", string.Empty);
                    Rec_e.BuffString = hexRece;
                    if (RecEvent != null)
                    {
                        RecEvent(this,Rec_e);//字符串处理
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteSysErr("UDPHelper.WatchingReceive：" + ex.Message);
                    // A failed receive or a throwing handler is logged and receiving goes on; Close
                    // clears isReceiveWorking to end the loop.
                    continue;
                }
            }
        }
        #endregion
    }
}
