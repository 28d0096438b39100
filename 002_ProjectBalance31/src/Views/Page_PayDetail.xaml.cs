/*
 * Lets the user query payment history records from the server and close a selected open payment
 * request. On load, the control builds a fresh view model, stores it in EntryPoint.vmPayDetails
 * and binds it as DataContext; the button handlers then read and write that shared instance. Both
 * server calls run on background threads and switch back through the Dispatcher before touching
 * the UI or the bound list. Operating on payments needs Enable_Operate_PayAccount, while the query
 * itself does not check it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Entity;
using System.Threading;

namespace ProjectBalance31.Views
{
    public partial class Page_PayDetail : UserControl
    {
        #region Constructor

        /// <summary>
        /// Control构造
        /// </summary>
        public Page_PayDetail()
        {
            InitializeComponent();
        }

        #endregion
        #region Control Event

        /// <summary>
        /// 整体Control的事件，用于初始化一些控件内容
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model replaces any earlier one on every load, so filters and results from
            // a previous visit are reset.
            EntryPoint.vmPayDetails = new ViewModels.Page_PayDetailViewModel();
            EntryPoint.vmPayDetails.DtDayStart = System.DateTime.Today;
            EntryPoint.vmPayDetails.DtHourStart = 0;
            EntryPoint.vmPayDetails.DtMinuteStart = 0;
            EntryPoint.vmPayDetails.DtSecondStart = 0;
            EntryPoint.vmPayDetails.DtDayEnd = System.DateTime.Today;
            // The default range covers all of today, from 00:00:00 to 23:59:59.
            EntryPoint.vmPayDetails.DtHourEnd = 23;
            EntryPoint.vmPayDetails.DtMinuteEnd = 59;
            EntryPoint.vmPayDetails.DtSecondEnd = 59;
            EntryPoint.vmPayDetails.PayResultTypeSelectedIndex = 0;
            EntryPoint.vmPayDetails.PayTypeSelectedIndex = 0;
            EntryPoint.vmPayDetails.LstRecord = new System.Collections.ObjectModel.ObservableCollection<PayHistoryItem>();
            // -1 means no row is selected; BtnClosePay_Click treats any value above -1 as an index
            // into LstRecord.
            EntryPoint.vmPayDetails.RecordLineSelected = -1;

            this.DataContext = EntryPoint.vmPayDetails;
        }

        #endregion
        #region Control Method
        /// <summary>
        /// 显示查询对话框
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void BtnShowSelectParam_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            // Only makes the panel visible; hiding it is left to BtnExitSelect_Click.
            if (this.gridSelectParam.Visibility == Visibility.Collapsed)
            {
                this.gridSelectParam.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 尝试关闭支付记录
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void BtnClosePay_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            if (EntryPoint.vmPayDetails.RecordLineSelected > -1)
            {
                // Relies on RecordLineSelected being a valid index into the current LstRecord,
                // since the list is replaced wholesale by each query.
                PayHistoryItem theOrder = EntryPoint.vmPayDetails.LstRecord[EntryPoint.vmPayDetails.RecordLineSelected];
                if (theOrder.Closed)
                {
                    MessageBox.Show("本记录已处于关闭状态，无需再次关闭！");
                    return;
                }
                if (MessageBox.Show("是否确认关闭该支付请求记录？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // PayType 1 goes to PostOrderCloseByWechat and 2 to PostOrderCloseByAlipay;
                    // any other value does nothing after the user confirms.
                    if (theOrder.PayType == 1)
                    {
                        // The request runs off the UI thread so the window stays responsive, and
                        // IsBackground stops a pending call from keeping the process alive at
                        // exit.
                        new Thread(() =>
                        {
                            RespnsBase<OrderCloseByWechat> res = EntryPoint.serverHelper.PostOrderCloseByWechat(
                                new RequestCloseOrder { device_info = theOrder.Device_Info, out_trade_no = theOrder.out_trade_no },
                                EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                            // MessageBox must be shown on the UI thread, so the result is
                            // marshalled back through the Dispatcher.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                // A null response is reported as a network or configuration
                                // problem; a non-null failure shows the server's Message.
                                if (res != null && res.Success)
                                    MessageBox.Show("关闭成功");
                                else
                                    MessageBox.Show(res == null ? "关闭失败,请检查网络环境和配置" : "关闭失败," + res.Message);
                            }));
                        })
                        { IsBackground = true }.Start();
                    }
                    else if (theOrder.PayType == 2)
                    {
                        // Same flow as the PayType 1 branch, using the Alipay close call and
                        // response type.
                        new Thread(() =>
                        {
                            RespnsBase<OrderCloseByAlipay> res = EntryPoint.serverHelper.PostOrderCloseByAlipay(
                                new RequestCloseOrder { device_info = theOrder.Device_Info, out_trade_no = theOrder.out_trade_no },
                                EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (res != null && res.Success)
                                    MessageBox.Show("关闭成功");
                                else
                                    MessageBox.Show(res == null ? "关闭失败,请检查网络环境和配置" : "关闭失败," + res.Message);
                            }));
                        })
                        { IsBackground = true }.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 查询支付记录
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            // The pickers are checked for a date, but the range itself is built from the view
            // model fields below.
            if (!this.dpStart.SelectedDate.HasValue || !this.dpEnd.SelectedDate.HasValue)
            {
                MessageBox.Show("请先选取开始时间和截止时间再执行操作");
                return;
            }
            // Example: DtDayStart 2 with hour 8, minute 30, second 0 gives 08:30:00 on that day;
            // the end time is built the same way.
            DateTime dtStart = EntryPoint.vmPayDetails.DtDayStart.AddHours(EntryPoint.vmPayDetails.DtHourStart).AddMinutes(EntryPoint.vmPayDetails.DtMinuteStart).AddSeconds(EntryPoint.vmPayDetails.DtSecondStart);
            DateTime dtEnd = EntryPoint.vmPayDetails.DtDayEnd.AddHours(EntryPoint.vmPayDetails.DtHourEnd).AddMinutes(EntryPoint.vmPayDetails.DtMinuteEnd).AddSeconds(EntryPoint.vmPayDetails.DtSecondEnd);
            // Equal start and end times are accepted, since only an end strictly earlier than the
            // start is rejected.
            if (dtEnd < dtStart)
            {
                MessageBox.Show("开始时间不能晚于截止时间");
                return;
            }
            // Both bounds are inclusive and formatted as text like 2024-01-05 23:59:59 inside the
            // filter string sent to the server.
            string theSQL = string.Format("t.CreateOn>='{0}' and t.CreateOn<='{1}' ", dtStart.ToString("yyyy-MM-dd HH:mm:ss"), dtEnd.ToString("yyyy-MM-dd HH:mm:ss"));
            if (EntryPoint.vmPayDetails.PayResultTypeSelectedIndex > 0)
            {
                // Index 0 means no filter; otherwise the index is shifted down, so index 1 gives
                // t.Payed=0 and index 2 gives t.Payed=1.
                theSQL += " and t.Payed=" + (EntryPoint.vmPayDetails.PayResultTypeSelectedIndex - 1).ToString();
            }
            if (EntryPoint.vmPayDetails.PayTypeSelectedIndex > 0)
            {
                // Index 3 selects every PayType outside 1 and 2; indexes 1 and 2 match that
                // PayType directly.
                if (EntryPoint.vmPayDetails.PayTypeSelectedIndex == 3)
                    theSQL += " and (t.PayType<1 or t.PayType>2) ";
                else
                    theSQL += " and t.PayType=" + EntryPoint.vmPayDetails.PayTypeSelectedIndex.ToString();
            }
            new Thread(() =>
            {
                RespnsBase<System.Collections.Generic.List<PayHistoryItem>> devResRecord = EntryPoint.serverHelper.PostGetPayments(new RequestSQLBase { SQL = theSQL }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The waiting overlay is cleared first, whether or not the query returned
                    // data.
                    this.uiWaitingRing.IsActive = false;
                    this.uiWaitingGrid.Visibility = Visibility.Collapsed;
                    if (devResRecord != null && devResRecord.Data != null && devResRecord.Data.Count > 0)
                    {
                        // Each row's ID is overwritten with its 1-based position in the result, so
                        // the first row becomes 1.
                        for (int i = 0, len = devResRecord.Data.Count; i < len; ++i)
                        {
                            devResRecord.Data[i].ID = i + 1;
                        }
                        // A new collection is assigned rather than filled in place, so the list
                        // view depends on the view model raising a change for LstRecord.
                        EntryPoint.vmPayDetails.LstRecord = new System.Collections.ObjectModel.ObservableCollection<PayHistoryItem>(devResRecord.Data);
                    }
                    else
                    {
                        // A failed call and an empty result both leave an empty list, and no error
                        // message is shown.
                        EntryPoint.vmPayDetails.LstRecord = new System.Collections.ObjectModel.ObservableCollection<PayHistoryItem>();
                    }
                }));
            })
            { IsBackground = true }.Start();
            // Setting the overlay after Start still works: the callback goes through
            // Dispatcher.Invoke, which cannot run until this handler returns on the UI thread.
            this.uiWaitingGrid.Visibility = Visibility.Visible;
            this.uiWaitingRing.IsActive = true;
        }

        /// <summary>
        /// 隐藏查询对话框
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void BtnExitSelect_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the panel; the filter values stay in the view model for the next query.
            this.gridSelectParam.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
