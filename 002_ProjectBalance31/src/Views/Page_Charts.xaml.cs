/*
 * On load, creates the chart view model with a default range covering today from 00:00:00 to
 * 23:59:59. It redraws the bars whenever ChartData or ShowType changes. The query button checks
 * permission and the date range, builds a filter on record start time and record type, and fetches
 * grouped chart data on a background thread while a waiting overlay shows. The result is applied
 * on the UI thread by replacing ChartData, which triggers the redraw through the property-change
 * handler.
 */
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_Charts.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Charts : UserControl
    {
        public Page_Charts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载完成
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is built each time the control loads, and the handler below is
            // attached to that new instance.
            EntryPoint.vmCharts = new Page_ChartsViewModel();
            EntryPoint.vmCharts.DtDayStart = DateTime.Today;
            EntryPoint.vmCharts.DtHourStart = 0;
            EntryPoint.vmCharts.DtMinuteStart = 0;
            EntryPoint.vmCharts.DtSecondStart = 0;
            EntryPoint.vmCharts.DtDayEnd = DateTime.Today;
            EntryPoint.vmCharts.DtHourEnd = 23;
            EntryPoint.vmCharts.DtMinuteEnd = 59;
            EntryPoint.vmCharts.DtSecondEnd = 59;
            EntryPoint.vmCharts.RecordTypeSelectedIndex = 0;
            EntryPoint.vmCharts.GroupBySelectedIndex = 0;
            EntryPoint.vmCharts.ShowType = 0;
            // Set before the handler is attached, so this setup never triggers UpdateBars.
            EntryPoint.vmCharts.ChartData = new ObservableCollection<ChartingItem>();
            EntryPoint.vmCharts.PropertyChanged += (s, a) =>
            {
                // ChartData is replaced whole rather than edited, so only a new assignment
                // redraws; changes inside the collection do not.
                if (a.PropertyName == "ChartData" || a.PropertyName == "ShowType")
                {
                    UpdateBars();
                }
            };

            // The DataContext is set last, so bindings see the initialized values.
            this.DataContext = EntryPoint.vmCharts;
        }

        /// <summary>
        /// 重画柱条：ShowType为0取净重，否则取金额；条长为占最大值的比例
        /// </summary>
        private void UpdateBars()
        {
            // For example, values of 50, 100 and -10 give shares of 0.5, 1 and 0.
            var items = EntryPoint.vmCharts.ChartData.Select(o => new { o.Name, Value = EntryPoint.vmCharts.ShowType == 0 ? o.NetWeight : o.Amount }).ToList();
            // When the largest value is zero or negative, every share below is 0 and no bar is
            // drawn.
            float max = items.Count > 0 ? items.Max(o => o.Value) : 0;

            icBars.ItemsSource = items.Select(o =>
            {
                // Negative values clamp to 0, so a bar never gets a negative width.
                double share = max > 0 ? Math.Max(o.Value, 0) / max : 0;
                // Bar and Rest are star widths that sum to 1, so a share of 0.25 fills a quarter
                // of the row.
                return new { o.Name, o.Value, Bar = new GridLength(share, GridUnitType.Star), Rest = new GridLength(1 - share, GridUnitType.Star) };
            }).ToList();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_RecordAndChartsSelect)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // Both date pickers must have a date selected before the range is built.
            if (!dpStart.SelectedDate.HasValue || !dpEnd.SelectedDate.HasValue)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordAndCharts_TimeMustChoose"].ToString());
                return;
            }

            // For example, the start day plus 8 hours, 30 minutes and 0 seconds gives 08:30:00 on
            // that day. The end defaults to 23:59:59, so a whole day is covered.
            DateTime timeStart = EntryPoint.vmCharts.DtDayStart;
            timeStart = timeStart.AddHours(EntryPoint.vmCharts.DtHourStart);
            timeStart = timeStart.AddMinutes(EntryPoint.vmCharts.DtMinuteStart);
            timeStart = timeStart.AddSeconds(EntryPoint.vmCharts.DtSecondStart);

            DateTime timeEnd = EntryPoint.vmCharts.DtDayEnd;
            timeEnd = timeEnd.AddHours(EntryPoint.vmCharts.DtHourEnd);
            timeEnd = timeEnd.AddMinutes(EntryPoint.vmCharts.DtMinuteEnd);
            timeEnd = timeEnd.AddSeconds(EntryPoint.vmCharts.DtSecondEnd);

            // Equal start and end pass, selecting records at that exact second.
            if (timeEnd < timeStart)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordAndCharts_TimeStartEndError"].ToString());
                return;
            }

            // Both bounds are inclusive and written to the second in 24-hour "yyyy-MM-dd HH:mm:ss"
            // form.
            string sqlWhere = string.Format("t.timeStart>='{0}' and t.timeStart<='{1}'", timeStart.ToString("yyyy-MM-dd HH:mm:ss"), timeEnd.ToString("yyyy-MM-dd HH:mm:ss"));

            // Index 0 means all record types. Any other index is used directly as the RecordType
            // value.
            if (EntryPoint.vmCharts.RecordTypeSelectedIndex > 0)
            {
                sqlWhere += " and t.RecordType=" + EntryPoint.vmCharts.RecordTypeSelectedIndex;
            }

            // Read into a local on the UI thread, so the worker thread does not read the view
            // model.
            int groupBy = EntryPoint.vmCharts.GroupBySelectedIndex;

            Thread thread = new Thread(() =>
            {
                // A null result is treated below as a timeout.
                var res = EntryPoint.serverHelper.PostGetChartingData(new RequestGetChartData()
                {
                    SQL = sqlWhere,
                    GroupBy = groupBy,
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                // The controls and ChartData are updated only inside Dispatcher.Invoke, because
                // the worker thread may not touch them.
                Dispatcher.Invoke(new Action(() =>
                {
                    uiWaitingRing.IsActive = false;
                    uiWaitingGrid.Visibility = Visibility.Collapsed;

                    List<ChartingItem> data = new List<ChartingItem>();
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_Charts_TimeOut"].ToString());
                    }
                    else if (!res.Success)
                    {
                        MessageBox.Show(res.Message);
                    }
                    else if (res.Data != null)
                    {
                        data = res.Data;
                    }
                    // Always assigned, even after an error, so a failed query clears the previous
                    // bars.
                    EntryPoint.vmCharts.ChartData = new ObservableCollection<ChartingItem>(data);
                }));
            });

            // A background thread does not keep the application alive on exit while a request is
            // still running.
            thread.IsBackground = true;
            thread.Start();

            // The overlay is shown after Start. This is still in time, because Dispatcher.Invoke
            // from the worker cannot run until this click handler returns.
            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;
        }
    }
}
