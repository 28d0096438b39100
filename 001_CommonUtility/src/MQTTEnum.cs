using System.Runtime.InteropServices;

namespace CommonUtility
{
    /// <summary>
    /// Status of attempt to connect to server
    /// </summary>
    public enum ConnectError
    {
        /// <summary>
        /// Server accepted the connection
        /// </summary>
        ConnectionAccepted = 0,

        /// <summary>
        /// The server does not support the level of the MQTT protocol 
        /// requested by the client
        /// </summary>
        UnacceptedProtocolVersion = 1,

        /// <summary>
        /// The client identifier is correct UTF-8 but not allowed 
        /// by the server
        /// </summary>
        IdentifierRejected = 2,

        /// <summary>
        /// The network connection has been made but the MQTT service 
        /// is unavailable
        /// </summary>
        BrokerUnavailable = 3,

        /// <summary>
        /// The userid or password is malformed
        /// </summary>
        BadUsernameOrPassword = 4,

        /// <summary>
        /// The client is not authorized to connect
        /// </summary>
        NotAuthorized = 5
    }

    /// <summary>
    /// Trace logging levels
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Specifies data logging
        /// </summary>
        LogData = 0,

        /// <summary>
        /// Specifies Sys logging
        /// </summary>
        LogSys = 1,

        /// <summary>
        /// Specifies Exception logging
        /// </summary>
        LogException = 2
    }

    /// <summary>
    /// This is a callback function. The client application 
    /// must provide an implementation of this function to enable asynchronous receipt
    /// of messages.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate int MQTTAsync_messageArrived(System.IntPtr context, System.IntPtr topicName, int topicLen, System.IntPtr message);

    /// <summary>
    /// This is a callback function.It is called when a response
    /// is received indicating that a request was successful.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal unsafe delegate void MQTTAsync_onSuccess(System.IntPtr context, void* successData);

    /// <summary>
    /// This is a callback function.It is called when a response
    /// is received indicating a request failed.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal unsafe delegate void MQTTAsync_onFailure(System.IntPtr context, MQTTAsync_failureData* failureData);

    /// <summary>
    /// This is a callback function.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void MQTTAsync_connectionLost(System.IntPtr context, [MarshalAs(UnmanagedType.LPStr)]string cause);

    /// <summary>
    /// This is a callback function.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void MQTTAsync_deliveryComplete(System.IntPtr context, int token);
}
