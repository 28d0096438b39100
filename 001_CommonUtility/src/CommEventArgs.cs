using System;

namespace CommonUtility
{
    /// <summary>
    /// 接收数据处理事件
    /// </summary>
    public delegate void OperResEvent(object sender, RecvEventArgs e);

    /// <summary>
    /// 日志处理事件
    /// </summary>
    public delegate void OperLogEvent(object sender, LogEventArgs e);

    /// <summary>
    /// 连接结果处理事件
    /// </summary>
    public delegate void OperResultConnetEvent(object sender, ConnectResultEventArgs e);

    /// <summary>
    /// 接收数据参数：整段字符串，或逐字节接收时的当前字节
    /// </summary>
    public class RecvEventArgs : EventArgs
    {
        public string BuffString { get; set; }
        public byte BuffByte { get; set; }
    }

    /// <summary>
    /// 日志参数
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public string log { get; set; }
    }

    /// <summary>
    /// 连接结果参数
    /// </summary>
    public class ConnectResultEventArgs : EventArgs
    {
        public bool isConnected { get; set; }
    }
}
