/*
 * Wraps the native paho-mqtt3a asynchronous client so that connect, subscribe and publish can be
 * waited on or awaited. Each request gets a fresh integer context id, stored with a
 * TaskCompletionSource in _pending. The native success or failure callback hands that id back, and
 * Complete removes the entry and sets the result code. A callback for an unknown or already
 * finished id therefore does nothing. Incoming messages are copied out of native memory, freed,
 * and raised through OnMessageArrived. Connect must run first, because it sets the wait limit that
 * Subscribe uses.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CommonUtility
{
    /// <summary>
    /// Options of MqttClient.Connect (times in seconds)
    /// </summary>
    public class ConnectOption
    {
        public int KeepAliveInterval { get; set; } = 60;
        public bool AutomaticReconnect { get; set; }
        /// <summary>
        /// Used both as the native connect timeout and, multiplied by 1000, as the managed wait
        /// limit in Connect and Subscribe.
        /// </summary>
        public int ConnectTimeout { get; set; } = 30;
        public string Username { get; set; }
        public string Password { get; set; }
        public int RetryInterval { get; set; }
        public bool CleanSession { get; set; } = true;
    }

    /// <summary>
    /// MQTT client over the Paho MQTT C asynchronous library (paho-mqtt3a)
    /// </summary>
    public class MqttClient : IDisposable
    {
        private const string Lib = "paho-mqtt3a";
        private IntPtr _handle;
        /// <summary>
        /// Set only by Connect. Before that it is 0, so Subscribe waits 0 ms and returns false
        /// unless the task has already finished.
        /// </summary>
        private int _timeoutMs;
        /// <summary>
        /// Incremented atomically per request, so ids start at 1 and IntPtr.Zero never names a
        /// pending request.
        /// </summary>
        private int _lastId;
        /// <summary>
        /// Maps each context id to its waiting task. Entries leave only through Complete.
        /// </summary>
        private readonly ConcurrentDictionary<int, TaskCompletionSource<int>> _pending = new ConcurrentDictionary<int, TaskCompletionSource<int>>();
        // 委托须一直被引用，本机库保存的是它们的函数指针
        private readonly MQTTAsync_onSuccess _onSuccess;
        private readonly MQTTAsync_onSuccess _onSubscribed;
        private readonly MQTTAsync_onFailure _onFailure;
        private readonly MQTTAsync_messageArrived _messageArrived;
        private readonly MQTTAsync_connectionLost _connectionLost;

        public event MessageArrivedHandler OnMessageArrived;
        public event ConnectionLostdHandler OnConnectionLost;

        public unsafe MqttClient(string serverUri, string clientId)
        {
            _onSuccess = (context, data) => Complete(context, 0);
            // The subscribe reply carries the granted QoS. A value of 0x80 or above means the
            // broker refused the subscription, which becomes -1.
            _onSubscribed = (context, data) => Complete(context, (int)((MQTTAsync_successDataSubscribe*)data)->qos < 0x80 ? 0 : -1);
            // A zero failure code is mapped to -1, so a failure can never read as success (0).
            _onFailure = (context, data) => Complete(context, data->code != 0 ? data->code : -1);
            _messageArrived = MessageArrived;
            // The handler receives this client as its argument.
            _connectionLost = (context, cause) => OnConnectionLost?.Invoke(this);
            // paho 只认 tcp://，界面给的是 http://host:port
            if (serverUri.StartsWith("http://"))
                serverUri = "tcp://" + serverUri.Substring(7);
            // Persistence type 1 is MQTTCLIENT_PERSISTENCE_NONE, so in-flight state is kept only
            // in memory.
            MQTTAsync_create(out _handle, serverUri, clientId, 1, IntPtr.Zero);
            // The delivery-complete callback is null, so publish completion is reported only
            // through each request's onSuccess.
            MQTTAsync_setCallbacks(_handle, IntPtr.Zero, _connectionLost, _messageArrived, null);
        }

        /// <summary>
        /// Connects and waits for the answer, at most ConnectTimeout
        /// </summary>
        public ConnectError Connect(ConnectOption option)
        {
            // Init must come first because it fills struct_id, struct_version and the library
            // defaults. The assignments after it override individual fields.
            var opts = new MQTTAsync_connectOptions();
            opts.Init();
            opts.keepAliveInterval = option.KeepAliveInterval;
            opts.cleansession = option.CleanSession ? 1 : 0;
            opts.username = option.Username;
            opts.password = option.Password;
            opts.connectTimeout = option.ConnectTimeout;
            opts.retryInterval = option.RetryInterval;
            opts.automaticReconnect = option.AutomaticReconnect ? 1 : 0;
            // Also kept for later Subscribe waits; for example, a ConnectTimeout of 30 gives 30000
            // ms.
            _timeoutMs = option.ConnectTimeout * 1000;
            // The lambda receives the copy of opts that Request has filled with the context and
            // callbacks, and passes it by ref to the native call.
            var task = Request(opts, _onSuccess, o => MQTTAsync_connect(_handle, ref o));
            // A wait timeout, a negative local error code, or a broker code above NotAuthorized
            // all become BrokerUnavailable. Codes from 0 up to NotAuthorized map directly onto
            // ConnectError.
            if (!task.Wait(_timeoutMs) || task.Result < 0 || task.Result > (int)ConnectError.NotAuthorized)
                return ConnectError.BrokerUnavailable;
            return (ConnectError)task.Result;
        }

        public bool Subscribe(string topic, MqttQoS qos)
        {
            var opts = new MQTTAsync_responseOptions();
            opts.Init();
            // Success is reported through _onSubscribed, which checks the granted QoS rather than
            // only the fact that the callback fired.
            var task = Request(opts, _onSubscribed, o => MQTTAsync_subscribe(_handle, topic, qos, ref o));
            // True only if the reply came within the connect timeout and the broker granted the
            // subscription.
            return task.Wait(_timeoutMs) && task.Result == 0;
        }

        public unsafe Task<bool> SendMessageTaskAsync(string topic, MqttMessage message)
        {
            var opts = new MQTTAsync_responseOptions();
            opts.Init();
            // fixed pins the payload array so that its address can go into the native message
            // struct.
            fixed (byte* payload = message.Payload)
            {
                // struct_version is left 0, matching the layout without MQTT 5 properties.
                var msg = new MQTTAsync_message
                {
                    struct_id = Encoding.ASCII.GetBytes("MQTM"),
                    payloadlen = message.Payload.Length,
                    payload = (IntPtr)payload,
                    qos = message.QoS,
                    retained = message.Retain ? 1 : 0,
                    dup = message.Dup ? 1 : 0
                };
                // The task yields true only for a success callback. A failure code, or a nonzero
                // return from sendMessage, gives false.
                return Request(opts, _onSuccess, o => MQTTAsync_sendMessage(_handle, topic, ref msg, ref o)).ContinueWith(t => t.Result == 0);
            }
        }

        public void Dispose()
        {
            // A client whose handle was never created is not passed to the native destroy.
            if (_handle != IntPtr.Zero)
                MQTTAsync_destroy(ref _handle);
        }

        /// <summary>
        /// Registers a request under a new context id and starts it; the task gives 0 or the failure code
        /// </summary>
        private Task<int> Request<T>(T options, MQTTAsync_onSuccess onSuccess, Func<T, int> call) where T : struct, IMQTTAsync_options
        {
            // RunContinuationsAsynchronously keeps continuations, such as the ContinueWith in
            // SendMessageTaskAsync, off the native callback thread that calls TrySetResult.
            var tcs = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            // For example, the third request gets context 3, which the native callback returns
            // unchanged so that Complete can find the task.
            var context = (IntPtr)Interlocked.Increment(ref _lastId);
            // Registered before the native call, since the callback may fire before the call
            // returns.
            _pending[(int)context] = tcs;
            // options is a struct copy, so setting the context and callbacks here leaves the
            // caller's variable untouched. Only the copy passed to call carries them.
            options.SetContext(context);
            options.SetCallbacks(onSuccess, _onFailure);
            int rc = call(options);
            // A nonzero return means the request never started, so no callback will come.
            // Completing with rc here removes the entry instead of leaving the task pending
            // forever.
            if (rc != 0)
                Complete(context, rc);
            return tcs.Task;
        }

        private void Complete(IntPtr context, int code)
        {
            TaskCompletionSource<int> tcs;
            // TryRemove ensures a task is completed only once, even if two paths report the same
            // id.
            if (_pending.TryRemove((int)context, out tcs))
                tcs.TrySetResult(code);
        }

        private int MessageArrived(IntPtr context, IntPtr topicName, int topicLen, IntPtr message)
        {
            // Only the struct fields are copied here. The payload bytes are copied next, and then
            // the native message is freed.
            var msg = (MQTTAsync_message)Marshal.PtrToStructure(message, typeof(MQTTAsync_message));
            // A topic length of 0 means the name is NUL-terminated, so the bytes are counted up to
            // the terminating zero.
            if (topicLen == 0)
                while (Marshal.ReadByte(topicName, topicLen) != 0)
                    topicLen++;
            var topic = new byte[topicLen];
            Marshal.Copy(topicName, topic, 0, topicLen);
            var payload = new byte[msg.payloadlen];
            Marshal.Copy(msg.payload, payload, 0, msg.payloadlen);
            // The message and the topic string belong to the library and are freed here. The
            // managed copies made above stay valid for the handler.
            MQTTAsync_freeMessage(ref message);
            MQTTAsync_free(topicName);
            OnMessageArrived?.Invoke(this, Encoding.UTF8.GetString(topic), new MqttMessage
            {
                Dup = msg.dup != 0,
                Retain = msg.retained != 0,
                QoS = msg.qos,
                Payload = payload
            });
            // Returning 1 tells the library the message was handled, so it is not delivered again.
            return 1;
        }

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern int MQTTAsync_create(out IntPtr handle, string serverURI, string clientId, int persistence_type, IntPtr persistence_context);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern int MQTTAsync_setCallbacks(IntPtr handle, IntPtr context, MQTTAsync_connectionLost cl, MQTTAsync_messageArrived ma, MQTTAsync_deliveryComplete dc);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern int MQTTAsync_connect(IntPtr handle, ref MQTTAsync_connectOptions options);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern int MQTTAsync_subscribe(IntPtr handle, string topic, MqttQoS qos, ref MQTTAsync_responseOptions response);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern int MQTTAsync_sendMessage(IntPtr handle, string destinationName, ref MQTTAsync_message msg, ref MQTTAsync_responseOptions response);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void MQTTAsync_freeMessage(ref IntPtr msg);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void MQTTAsync_free(IntPtr ptr);

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        private static extern void MQTTAsync_destroy(ref IntPtr handle);
    }

    /// <summary>
    /// MQTTAsync_message of MQTTAsync.h, struct_version 0 (no MQTT 5 properties)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MQTTAsync_message
    {
        /// <summary>
        /// Four ASCII bytes marshalled inline as the C char[4]; sending sets them to "MQTM".
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] struct_id;
        public int struct_version;
        public int payloadlen;
        /// <summary>
        /// Points at pinned managed bytes when sending, and at library memory when receiving.
        /// </summary>
        public IntPtr payload;
        public MqttQoS qos;
        public int retained;
        public int dup;
        public int msgid;
    }

    /// <summary>
    /// MQTTAsync_responseOptions of MQTTAsync.h, struct_version 1 (the library reads onSuccess5/onFailure5 whatever the version)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MQTTAsync_responseOptions : IMQTTAsync_options
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] struct_id;
        public int struct_version;
        public MQTTAsync_onSuccess onSuccess;
        public MQTTAsync_onFailure onFailure;
        public IntPtr context;
        public int token;
        /// <summary>
        /// Left zero so that the library finds no MQTT 5 callbacks and calls onSuccess or
        /// onFailure.
        /// </summary>
        public IntPtr onSuccess5;
        public IntPtr onFailure5;
        // MQTTProperties properties
        public int properties_count;
        public int properties_max_count;
        public int properties_length;
        public IntPtr properties_array;
        // MQTTSubscribe_options subscribeOptions
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] subscribeOptions_struct_id;
        public int subscribeOptions_struct_version;
        public byte subscribeOptions_noLocal;
        public byte subscribeOptions_retainAsPublished;
        public byte subscribeOptions_retainHandling;
        public int subscribeOptionsCount;
        public IntPtr subscribeOptionsList;

        /// <summary>
        /// Values of MQTTAsync_responseOptions_initializer
        /// </summary>
        public void Init()
        {
            // Assigning to this replaces every field, so Init also clears any context or callbacks
            // set earlier.
            this = new MQTTAsync_responseOptions
            {
                struct_id = Encoding.ASCII.GetBytes("MQTR"),
                struct_version = 1,
                subscribeOptions_struct_id = Encoding.ASCII.GetBytes("MQSO")
            };
        }

        public void SetContext(IntPtr value)
        {
            context = value;
        }

        public void SetCallbacks(MQTTAsync_onSuccess success, MQTTAsync_onFailure failure)
        {
            onSuccess = success;
            onFailure = failure;
        }
    }

    /// <summary>
    /// MQTTAsync_connectOptions of MQTTAsync.h, struct_version 8 (the library reads past shorter versions)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MQTTAsync_connectOptions : IMQTTAsync_options
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] struct_id;
        public int struct_version;
        public int keepAliveInterval;
        public int cleansession;
        public int maxInflight;
        public IntPtr will;
        /// <summary>
        /// Copied straight from ConnectOption; null leaves the field empty, which means no user
        /// name or password is sent.
        /// </summary>
        public string username;
        public string password;
        public int connectTimeout;
        public int retryInterval;
        public IntPtr ssl;
        public MQTTAsync_onSuccess onSuccess;
        public MQTTAsync_onFailure onFailure;
        public IntPtr context;
        public int serverURIcount;
        public IntPtr serverURIs;
        public int MQTTVersion;
        /// <summary>
        /// With this set, the library's reconnect delays run between minRetryInterval and
        /// maxRetryInterval, which Init sets to 1 and 60 seconds.
        /// </summary>
        public int automaticReconnect;
        public int minRetryInterval;
        public int maxRetryInterval;
        public int binarypwd_len;
        public IntPtr binarypwd_data;
        public int cleanstart;
        public IntPtr connectProperties;
        public IntPtr willProperties;
        public IntPtr onSuccess5;
        public IntPtr onFailure5;
        public IntPtr httpHeaders;
        public IntPtr httpProxy;
        public IntPtr httpsProxy;

        /// <summary>
        /// Values of MQTTAsync_connectOptions_initializer
        /// </summary>
        public void Init()
        {
            // struct_version 8 tells the library that every field up to httpsProxy is present.
            // Fields not listed stay zero: no will, no SSL, and MQTTVersion 0, which selects the
            // library default.
            this = new MQTTAsync_connectOptions
            {
                struct_id = Encoding.ASCII.GetBytes("MQTC"),
                struct_version = 8,
                keepAliveInterval = 60,
                cleansession = 1,
                maxInflight = 65535,
                connectTimeout = 30,
                minRetryInterval = 1,
                maxRetryInterval = 60
            };
        }

        public void SetContext(IntPtr value)
        {
            context = value;
        }

        public void SetCallbacks(MQTTAsync_onSuccess success, MQTTAsync_onFailure failure)
        {
            onSuccess = success;
            onFailure = failure;
        }
    }
}
