/*
 * A test window that connects an MQTT client to a broker once loaded, subscribes to every topic
 * under testtopic, and publishes a fixed UTF-8 payload when its button is clicked. The publish
 * handler uses the client created on load, so publishing depends on Window_Loaded having run
 * first.
 */
using CommonUtility;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace ProjectBalance31
{
    /// <summary>
    /// WinTestMqtt.xaml 的交互逻辑
    /// </summary>
    public partial class WinTestMqtt : Window
    {
        /// <summary>
        /// Created in Window_Loaded and null until then, which the close handler checks for.
        /// </summary>
        MqttClient client;
        public WinTestMqtt()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            client = new MqttClient("http://203.0.113.31:1883", "987654321");
            client.OnMessageArrived += Client_OnMessageArrived;
            client.OnConnectionLost += Client_OnConnectionLost;
            // Subscribing happens only when Connect reports ConnectionAccepted; any other result
            // skips the subscription.
            if (client.Connect(new ConnectOption()
            {
                KeepAliveInterval = 5,
                AutomaticReconnect = false,
                ConnectTimeout = 5,
                Username = "admin",
                Password = "<password>",
                RetryInterval = 5,
                CleanSession = true
            }) == ConnectError.ConnectionAccepted)
            {
                // The # wildcard matches testtopic itself and every level below it.
                client.Subscribe("testtopic/#", MqttQoS.QOS1);
            }
        }

        /// <summary>
        /// Closing the window releases the broker connection, so reopening does not leave a second
        /// client with the same id.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (client != null)
                client.Dispose();
        }

        private void Client_OnConnectionLost(object sender)
        {
        }

        private void Client_OnMessageArrived(object sender, string topic, MqttMessage message)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The topic falls under testtopic, so this window's own subscription also matches it.
            client.SendMessageTaskAsync("testtopic/theTopic", new MqttMessage()
            {
                Dup = false,
                Retain = false,
                QoS = MqttQoS.QOS1,
                Payload = Encoding.UTF8.GetBytes("content")
            });
        }
    }
}
