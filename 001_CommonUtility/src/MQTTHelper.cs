using System;
using System.Runtime.InteropServices;

namespace CommonUtility
{
	/// <summary>
	/// Configurable MQTTAsync options
	/// </summary>
	internal interface IMQTTAsync_options
	{
		/// <summary>
		/// Initialize the structure
		/// </summary>
		void Init();

		/// <summary>
		/// Sets the context
		/// </summary>
		/// <param name="value">The context value</param>
		void SetContext(System.IntPtr value);

		/// <summary>
		/// Sets the callbacks.
		/// </summary>
		/// <param name="success">The success callback</param>
		/// <param name="failure">The failure callback</param>
		void SetCallbacks(MQTTAsync_onSuccess success, MQTTAsync_onFailure failure);
	}

	/// <summary>
    /// Data returned to the client application if a request fails
    /// </summary>
	internal struct MQTTAsync_failureData
	{
		/// <summary>
		/// The MQTT token used in the request
		/// </summary>
		public int token;

		/// <summary>
		/// Code representing the failure
		/// </summary>
		public int code;

		/// <summary>
		/// Pointer to the error message text
		/// </summary>
		public IntPtr message;
	}

	/// <summary>
    /// Data returned for successful subscribe calls
    /// </summary>
	internal struct MQTTAsync_successDataSubscribe
	{
		/// <summary>
		/// The MQTT token used in the subscribe request
		/// </summary>
		public int token;

		/// <summary>
		/// The union alt of the C struct (pointer-aligned); for subscribe its first int is the granted QoS
		/// </summary>
		public IntPtr alt;

		/// <summary>
		/// The Quality of Service (QoS) value
		/// </summary>
		public MqttQoS qos => (MqttQoS)(int)alt.ToInt64();
	}

	/// <summary>
    /// Successful response data if a connect succeeds
    /// </summary>
	internal struct MQTTAsync_successDataConnect
	{
		/// <summary>
		/// The MQTT token used in the connect request
		/// </summary>
		public int token;

		/// <summary>
		/// The server connected to
		/// </summary>
		public IntPtr serverURI;

		/// <summary>
		/// The version number of the version of the MQTT protocol used to connect
		/// </summary>
		public int MQTTVersion;

		/// <summary>
		/// The session present flag
		/// </summary>
		public int sessionPresent;
	}

	/// <summary>
    /// Trace callback function definition
    /// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void MQTTAsync_traceCallback(
        MqttTraceLevels level, 
        [MarshalAs(UnmanagedType.LPStr)]string message);

	/// <summary>
	/// Interface specifying asynchronous request options
	/// </summary>
	internal interface IMqttOptions
	{
		/// <summary>
		/// Sets a method to call on successful completion
		/// </summary>
		/// <param name="action">Completion method</param>
		void OnCompleted(OptionCompletedHandler action);

		/// <summary>
		/// Sets a method to call if there is an exception
		/// </summary>
		/// <param name="action">The method to call on exception</param>
		void OnException(OptionExceptionHandler action);
	}

	/// <summary>
    /// Interface definition for setting a task
    /// </summary>
	internal interface ITaskSetter
	{
		/// <summary>
		/// Sets the result
		/// </summary>
		/// <param name="value">The task result</param>
		bool SetResult(object value);

		/// <summary>
		/// Sets the exception.
		/// </summary>
		/// <param name="ex">An exception to set.</param>
		bool SetException(Exception ex);
	}

	/// <summary>
    /// Interface definition for setting a task with a return type
    /// </summary>
	internal interface ITaskSetter<TResult> : ITaskSetter
	{
		/// <summary>
		/// Sets the result.
		/// </summary>
		/// <param name="value">The task result</param>
		bool SetResult(TResult value);

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <returns>The task result</returns>
		TResult GetResult();

		/// <summary>
		/// Returns a Task object
		/// </summary>
		/// <returns>A Task</returns>
		System.Threading.Tasks.Task<TResult> GetTask();
	}

	/// <summary>
    /// Defines a connection lost callback signature.
    /// </summary>
	public delegate void ConnectionLostdHandler(object sender);

	/// <summary>
    /// Defines an MQTT message arrived callback signature.
    /// </summary>
	public delegate void MessageArrivedHandler(object sender, string topic, MqttMessage message);
}
