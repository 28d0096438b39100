/*
 * Code-behind for a control with twelve switches that correspond to ExtRun1 through ExtRun12. Once
 * loaded, it binds to the shared device-setting view model held by EntryPoint. Every Checked and
 * every Unchecked handler makes the same call: it passes the switch, its key and the view model's
 * ChangeListSyncRun list to EntryPoint.UpdateChangeList. Because both directions send identical
 * arguments, that method has to read the switch's current state itself to know which way it moved.
 * The handlers go to EntryPoint.vmDeviceSetting directly instead of through DataContext, so they
 * still target the shared instance if DataContext is replaced.
 */
using System.Windows;
using System.Windows.Controls;
using ProjectBalance31.Models;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SyncRun.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SyncRun : UserControl
    {
        public Page_SyncRun()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is set when the control loads rather than in the constructor. Loaded can
        /// fire more than once, and each time it assigns the same shared instance again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = EntryPoint.vmDeviceSetting;
        }

        /// <summary>
        /// Each key string must match the switch's number. Here switch_key_syncrun_ExtRun1 pairs
        /// with "ExtRun1", and a mismatch would record the change under the wrong key.
        /// </summary>
        private void Switch_key_syncrun_ExtRun1_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun1, "ExtRun1", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun2_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun2, "ExtRun2", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun3_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun3, "ExtRun3", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun4_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun4, "ExtRun4", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun5_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun5, "ExtRun5", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun6_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun6, "ExtRun6", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun7_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun7, "ExtRun7", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun8_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun8, "ExtRun8", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun9_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun9, "ExtRun9", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        /// <summary>
        /// The two-digit switches follow the same pairing: switch_key_syncrun_ExtRun10 goes with
        /// "ExtRun10".
        /// </summary>
        private void Switch_key_syncrun_ExtRun10_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun10, "ExtRun10", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun11_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun11, "ExtRun11", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        /// <summary>
        /// ExtRun12 is the last of the twelve. A new switch would need its own Checked and
        /// Unchecked handlers built the same way.
        /// </summary>
        private void Switch_key_syncrun_ExtRun12_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun12, "ExtRun12", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        /// <summary>
        /// Unchecked handlers repeat the Checked ones exactly, so switching off reaches
        /// UpdateChangeList through the same path as switching on.
        /// </summary>
        private void Switch_key_syncrun_ExtRun1_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun1, "ExtRun1", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun2_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun2, "ExtRun2", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun3_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun3, "ExtRun3", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun4_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun4, "ExtRun4", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun5_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun5, "ExtRun5", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun6_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun6, "ExtRun6", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun7_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun7, "ExtRun7", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun8_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun8, "ExtRun8", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun9_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun9, "ExtRun9", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun10_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun10, "ExtRun10", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        private void Switch_key_syncrun_ExtRun11_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun11, "ExtRun11", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

        /// <summary>
        /// Sends the same list as all the other handlers, so all twelve switches record into one
        /// shared ChangeListSyncRun.
        /// </summary>
        private void Switch_key_syncrun_ExtRun12_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(switch_key_syncrun_ExtRun12, "ExtRun12", EntryPoint.vmDeviceSetting.ChangeListSyncRun);
        }

    }
}
