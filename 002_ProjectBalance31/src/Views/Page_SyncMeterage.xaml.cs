/*
 * Forwards every on/off change of the switches on the SyncMeterage page into one shared change
 * list. When the control loads, it binds itself to the view model held in the static
 * EntryPoint.vmDeviceSetting, so this page works on the same object as any other code that uses
 * EntryPoint. Each switch has a Checked handler and an Unchecked handler, and both call
 * EntryPoint.UpdateChangeList with the same three arguments: the switch itself, a string key, and
 * ChangeListSyncMeterage. Since the two handlers pass identical arguments, anything that differs
 * between turning a switch on and turning it off has to be worked out inside UpdateChangeList from
 * the switch's state or the list's contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ProjectBalance31.Views;
using ProjectBalance31.CustomCtrl;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SyncMeterage.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SyncMeterage : UserControl
    {
        /// <summary>
        /// Does no data setup of its own. The view model is attached later, in UserControl_Loaded,
        /// so bindings in this control have no source until the control has loaded.
        /// </summary>
        public Page_SyncMeterage()
        {
            // Builds the element tree declared in the markup and assigns the
            // switch_key_syncmeterage_* fields that every handler below reads. Using those fields
            // before this call would find them null.
            InitializeComponent();
        }
        /// <summary>
        /// WPF raises Loaded each time the control enters the visual tree, so this can run more
        /// than once. Each run assigns the same static view model again, so repeated loads leave
        /// the context pointing at one object.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Points the bindings at EntryPoint.vmDeviceSetting rather than a new instance. The
            // values shown on this page and the ChangeListSyncMeterage list the handlers write to
            // therefore belong to one object reachable through EntryPoint.
            this.DataContext = EntryPoint.vmDeviceSetting;
        }

        /// <summary>
        /// Passes the switch control rather than a bool, so UpdateChangeList can read the switch's
        /// own current state. The string "CalibrateZero" goes along with it to identify the
        /// setting.
        /// </summary>
        private void Switch_key_syncmeterage_CalibrateZero_Checked(object sender, RoutedEventArgs e)
        {
            // Reads the list through EntryPoint.vmDeviceSetting when the event fires, not through
            // this.DataContext. If vmDeviceSetting is null at that moment, reading
            // ChangeListSyncMeterage throws before UpdateChangeList is ever reached.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_CalibrateZero, "CalibrateZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        /// <summary>
        /// Adding a new switch takes two handlers like this one, a Checked and an Unchecked, with
        /// the same key. If only one exists, changes in the other direction never reach the change
        /// list.
        /// </summary>
        private void Switch_key_syncmeterage_CalibrateRate_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_CalibrateRate, "CalibrateRate", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Range_Checked(object sender, RoutedEventArgs e)
        {
            // Each key is the text after switch_key_syncmeterage_ in the field name. ExtMeterage9
            // further down is the one exception to this rule.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Range, "Range", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_NonlineaCorrection_Checked(object sender, RoutedEventArgs e)
        {
            // The key is spelled "NonlineaCorrection", letter for letter the same as the field.
            // Renaming either one alone makes the field name and the key drift apart.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_NonlineaCorrection, "NonlineaCorrection", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ADCode_Checked(object sender, RoutedEventArgs e)
        {
            // Worked example: turning ADCode on and then off gives two calls, both
            // UpdateChangeList(switch_key_syncmeterage_ADCode, "ADCode", ChangeListSyncMeterage).
            // Between the two calls, only the switch's checked state has changed, from true to
            // false.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ADCode, "ADCode", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Division_Checked(object sender, RoutedEventArgs e)
        {
            // Neither sender nor e is used; the switch is taken from its field. If this handler
            // were attached to another control's event, it would still report the Division switch.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Division, "Division", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Point_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Point, "Point", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_InitialZero_Checked(object sender, RoutedEventArgs e)
        {
            // Checked is raised both when the user clicks and when code sets the switch's checked
            // state. Programmatic changes therefore reach UpdateChangeList as well.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_InitialZero, "InitialZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ManualZero_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ManualZero, "ManualZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ZeroTrackingSpeed_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ZeroTrackingSpeed, "ZeroTrackingSpeed", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ZeroTrackingRange_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ZeroTrackingRange, "ZeroTrackingRange", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_FilteringAlgorithm_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_FilteringAlgorithm, "FilteringAlgorithm", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_BoundaryStrength_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_BoundaryStrength, "BoundaryStrength", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_stabilize_Checked(object sender, RoutedEventArgs e)
        {
            // The key "stabilize" is passed exactly as written, with a lower-case first letter,
            // unlike the other keys here.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_stabilize, "stabilize", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ADSpeed_Checked(object sender, RoutedEventArgs e)
        {
            // ChangeListSyncMeterage is looked up fresh on every event. If the view model's list
            // is replaced, the next toggle writes to the new list and no earlier list is touched
            // again.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ADSpeed, "ADSpeed", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Alarm_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Alarm, "Alarm", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_AutoSetZero_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_AutoSetZero, "AutoSetZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_PrintRound_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_PrintRound, "PrintRound", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Unit_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Unit, "Unit", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        /// <summary>
        /// Starts a run of twelve numbered switches, ExtMeterage1 through ExtMeterage12. Each is
        /// handled the same way, with its number carried in the key.
        /// </summary>
        private void Switch_key_syncmeterage_ExtMeterage1_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage1, "ExtMeterage1", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage2_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage2, "ExtMeterage2", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage3_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage3, "ExtMeterage3", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage4_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage4, "ExtMeterage4", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage5_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage5, "ExtMeterage5", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage6_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage6, "ExtMeterage6", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage7_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage7, "ExtMeterage7", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage8_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage8, "ExtMeterage8", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage9_Checked(object sender, RoutedEventArgs e)
        {
            // This switch reports under the key "TareWeight" rather than "ExtMeterage9". Code
            // reading ChangeListSyncMeterage finds this switch under "TareWeight", and its
            // Unchecked handler uses the same key.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage9, "TareWeight", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage10_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage10, "ExtMeterage10", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage11_Checked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage11, "ExtMeterage11", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage12_Checked(object sender, RoutedEventArgs e)
        {
            // Ends the Checked set, which has one handler per switch, 31 in all, in the order
            // listed above.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage12, "ExtMeterage12", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        /// <summary>
        /// Begins the Unchecked set, in the same switch order as the Checked set. The matching
        /// handler for any setting sits the same distance into each block.
        /// </summary>
        private void Switch_key_syncmeterage_CalibrateZero_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_CalibrateZero, "CalibrateZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_CalibrateRate_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_CalibrateRate, "CalibrateRate", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Range_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Range, "Range", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_NonlineaCorrection_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_NonlineaCorrection, "NonlineaCorrection", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ADCode_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ADCode, "ADCode", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Division_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Division, "Division", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Point_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Point, "Point", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_InitialZero_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_InitialZero, "InitialZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ManualZero_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ManualZero, "ManualZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ZeroTrackingSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            // A switch's Checked and Unchecked handlers must keep the same control and key. If
            // they differ, turning a switch on and off would be recorded against different
            // entries.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ZeroTrackingSpeed, "ZeroTrackingSpeed", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ZeroTrackingRange_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ZeroTrackingRange, "ZeroTrackingRange", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_FilteringAlgorithm_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_FilteringAlgorithm, "FilteringAlgorithm", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_BoundaryStrength_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_BoundaryStrength, "BoundaryStrength", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_stabilize_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_stabilize, "stabilize", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ADSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            // Every handler uses the same list, ChangeListSyncMeterage, so entries from all 31
            // switches end up together in that one list on the view model.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ADSpeed, "ADSpeed", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Alarm_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Alarm, "Alarm", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_AutoSetZero_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_AutoSetZero, "AutoSetZero", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_PrintRound_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_PrintRound, "PrintRound", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_Unit_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_Unit, "Unit", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage1_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage1, "ExtMeterage1", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage2_Unchecked(object sender, RoutedEventArgs e)
        {
            // The numbered switches use plain keys such as "ExtMeterage2", so the number in the
            // key matches the number in the field name.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage2, "ExtMeterage2", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage3_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage3, "ExtMeterage3", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage4_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage4, "ExtMeterage4", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage5_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage5, "ExtMeterage5", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage6_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage6, "ExtMeterage6", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage7_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage7, "ExtMeterage7", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage8_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage8, "ExtMeterage8", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage9_Unchecked(object sender, RoutedEventArgs e)
        {
            // Keeps the "TareWeight" key of Switch_key_syncmeterage_ExtMeterage9_Checked. If that
            // key changes, both handlers must change together, or on and off would be recorded
            // under different keys.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage9, "TareWeight", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage10_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage10, "ExtMeterage10", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage11_Unchecked(object sender, RoutedEventArgs e)
        {
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage11, "ExtMeterage11", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }
        private void Switch_key_syncmeterage_ExtMeterage12_Unchecked(object sender, RoutedEventArgs e)
        {
            // Last of the 31 Unchecked handlers. Each switch handled on this page has exactly one
            // Checked and one Unchecked handler, both calling UpdateChangeList.
            EntryPoint.UpdateChangeList(this.switch_key_syncmeterage_ExtMeterage12, "ExtMeterage12", EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);
        }  
    }
}
