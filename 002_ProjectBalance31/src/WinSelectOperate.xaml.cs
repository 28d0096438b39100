/*
 * Lets the user build a list of unique, non-blank text conditions in the shared
 * EntryPoint.vmSelectOperate view model and hand them to the record view. Add and Remove edit
 * ContentList in place. Save copies the list into one of eight value collections on
 * EntryPoint.vmRecordView, chosen by SelectTypeValue, updates the matching summary text and closes
 * the window. The view model is read from EntryPoint, not created here, so it has to be set before
 * the window loads.
 */
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Yaohua.MUI.Windows.Controls;

namespace ProjectBalance31
{
    /// <summary>
    /// WinSelectOperate.xaml 的交互逻辑
    /// </summary>
    public partial class WinSelectOperate : ModernWindow
	{
		public WinSelectOperate()
		{
			this.InitializeComponent();
		}
        /// <summary>
        /// 移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e) { if (e.ChangedButton == MouseButton.Left) this.DragMove(); }

        /// <summary>
        /// Binds to the view model already held by EntryPoint, so any conditions stored in it
        /// before the window opened appear in the list.
        /// </summary>
        private void ModernWindow_Loaded(object sender, RoutedEventArgs e) {
            this.DataContext = EntryPoint.vmSelectOperate;
        }

        /// <summary>
        /// Input made only of whitespace counts as empty. The duplicate check uses string.Equals,
        /// which is case-sensitive, so "abc" and "ABC" can both be added.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e) {
            if (string.IsNullOrWhiteSpace( EntryPoint.vmSelectOperate.Content)) {
                MessageBox.Show("添加条件不能为空！");
                return;
            }
            if( EntryPoint.vmSelectOperate.ContentList.Any(o => o.Log.Equals(EntryPoint.vmSelectOperate.Content)) ) {
                MessageBox.Show("添加条件不得重复！");
                return;
            }
            // ContentList holds LogEntity items, and their Log text is what the check above
            // compares and what Save copies out. Content is then reset to an empty string.
            EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = EntryPoint.vmSelectOperate.Content });
            EntryPoint.vmSelectOperate.Content = string.Empty;
        }

        /// <summary>
        /// The checks run in order, so an empty list is reported before a missing selection.
        /// ListSelectIndex is used as the position to remove in ContentList, and -1 means nothing
        /// is selected.
        /// </summary>
        private void BtnRemove_Click(object sender, RoutedEventArgs e) {
            if (EntryPoint.vmSelectOperate.ContentList.Count < 1) {
                MessageBox.Show("当前条件为空，无需移除");
                return;
            }
            if( EntryPoint.vmSelectOperate.ListSelectIndex < 0) {
                MessageBox.Show("请先选择需要移除的条件后再点击移除按钮");
                return;
            }
            EntryPoint.vmSelectOperate.ContentList.RemoveAt(EntryPoint.vmSelectOperate.ListSelectIndex);
        }

        private void LvSelectParams_SelectionChanged(object sender, SelectionChangedEventArgs e) {

        }

        /// <summary>
        /// Each case replaces the chosen ParamValue collection rather than appending to it: the
        /// collection is cleared and refilled with the Log text of every ContentList item, in list
        /// order. The summary becomes msgNullSelectParams when nothing was copied; otherwise it is
        /// msgHaveSelectParams formatted with the count, so three conditions pass 3 as the format
        /// argument. A SelectTypeValue that matches none of the eight cases copies nothing, but the
        /// window still closes.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            switch (EntryPoint.vmSelectOperate.SelectTypeValue) {
                // The eight cases differ only in which ParamValue and ParamShow pair of
                // vmRecordView they write. A change made to one case usually needs the same change
                // in the other seven.
                case "txParam_extvalue1":
                    EntryPoint.vmRecordView.ParamValue_extvalue1.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue1.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue1 = EntryPoint.vmRecordView.ParamValue_extvalue1.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue1.Count()) ;
                    break;
                case "txParam_extvalue2":
                    EntryPoint.vmRecordView.ParamValue_extvalue2.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue2.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue2 = EntryPoint.vmRecordView.ParamValue_extvalue2.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue2.Count());
                    break;
                case "txParam_extvalue3":
                    EntryPoint.vmRecordView.ParamValue_extvalue3.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue3.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue3 = EntryPoint.vmRecordView.ParamValue_extvalue3.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue3.Count());
                    break;
                case "txParam_extvalue4":
                    EntryPoint.vmRecordView.ParamValue_extvalue4.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue4.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue4 = EntryPoint.vmRecordView.ParamValue_extvalue4.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue4.Count());
                    break;
                case "txParam_extvalue5":
                    EntryPoint.vmRecordView.ParamValue_extvalue5.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue5.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue5 = EntryPoint.vmRecordView.ParamValue_extvalue5.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue5.Count());
                    break;
                case "txParam_extvalue6":
                    EntryPoint.vmRecordView.ParamValue_extvalue6.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue6.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue6 = EntryPoint.vmRecordView.ParamValue_extvalue6.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue6.Count());
                    break;
                case "txParam_extvalue7":
                    EntryPoint.vmRecordView.ParamValue_extvalue7.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue7.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue7 = EntryPoint.vmRecordView.ParamValue_extvalue7.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                        string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue7.Count());
                    break;
                case "txParam_extvalue8":
                    EntryPoint.vmRecordView.ParamValue_extvalue8.Clear();
                    foreach (LogEntity item in EntryPoint.vmSelectOperate.ContentList) {
                        EntryPoint.vmRecordView.ParamValue_extvalue8.Add(item.Log);
                    }
                    EntryPoint.vmRecordView.ParamShow_extvalue8 = EntryPoint.vmRecordView.ParamValue_extvalue8.Count() == 0 ? Application.Current.Resources["msgNullSelectParams"].ToString() :
                         string.Format(Application.Current.Resources["msgHaveSelectParams"].ToString(), EntryPoint.vmRecordView.ParamValue_extvalue8.Count());
                    break;
            }
            this.Close();
        }

        /// <summary>
        /// Closes without copying anything to the record view. Adds and removes already made to
        /// ContentList stay in the shared view model.
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e) => this.Close();

    }
}
