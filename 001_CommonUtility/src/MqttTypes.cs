using System;

namespace CommonUtility
{
    /// <summary>
    /// Quality of Service level of a message (int-sized: it is passed to the native library)
    /// </summary>
    public enum MqttQoS
    {
        /// <summary>
        /// At most once
        /// </summary>
        QOS0 = 0,

        /// <summary>
        /// At least once
        /// </summary>
        QOS1 = 1,

        /// <summary>
        /// Exactly once
        /// </summary>
        QOS2 = 2
    }

    /// <summary>
    /// Trace levels of the native MQTT library
    /// </summary>
    public enum MqttTraceLevels
    {
        Maximum = 1,
        Medium,
        Minimum,
        Protocol,
        Error,
        Severe,
        Fatal
    }

    /// <summary>
    /// An MQTT message
    /// </summary>
    public class MqttMessage
    {
        /// <summary>
        /// Whether the message is a duplicate of one sent before
        /// </summary>
        public bool Dup { get; set; }

        /// <summary>
        /// Whether the server keeps the message for new subscribers
        /// </summary>
        public bool Retain { get; set; }

        /// <summary>
        /// The Quality of Service level
        /// </summary>
        public MqttQoS QoS { get; set; }

        /// <summary>
        /// The message payload
        /// </summary>
        public byte[] Payload { get; set; }
    }

    /// <summary>
    /// Called when an asynchronous request completes
    /// </summary>
    internal delegate void OptionCompletedHandler(int taskId, object value);

    /// <summary>
    /// Called when an asynchronous request fails
    /// </summary>
    internal delegate void OptionExceptionHandler(int taskId, Exception ex);
}
