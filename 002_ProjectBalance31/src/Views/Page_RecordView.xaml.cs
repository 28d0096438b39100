/*
 * Lists weighing records from the server, filters them, and edits them, with all screen state kept
 * in the shared view model EntryPoint.vmRecordView. UserControl_Loaded must run first, because
 * every other handler reads that view model. A query handler builds a SQL condition from the time
 * range, record type, goods, customer and up to eight extension-value lists, then fetches matching
 * rows on a background thread. Insert, update and delete go through an edit panel whose mode is
 * held only in the text of btnEdit, and each successful write reruns the query. Preview, Excel
 * export and the print designer all turn the current LstRecord into a table titled by _headerDict.
 */
using CommonUtility;
using Entity;
using Microsoft.Win32;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_RecordView.xaml 的交互逻辑
    /// </summary>
    public partial class Page_RecordView : UserControl
    {
        /// <summary>
        /// Maps RecordItem property names to column titles. UpdateHeaders rebuilds it, adding an
        /// entry only for columns enabled in settings. Preview, Excel export and the print designer
        /// all pass it to ToDataTableWithTitle.
        /// </summary>
        Dictionary<string, string> _headerDict = new Dictionary<string, string>();
        /// <summary>
        /// Size limit for one extension filter list. A list with more than this many values becomes
        /// a bracketed OR group. Loops over such a list start at this index because item 0 is
        /// written before the loop.
        /// </summary>
        int MIN_COUNT = 1;
        /// <summary>
        /// Created anew for each Excel export, then disposed and set back to null once the export
        /// finishes.
        /// </summary>
        public NPOIExcelHelper excelHelper;

        /// <summary>
        /// Only builds the XAML tree; the view model and its commands are set up later, in
        /// UserControl_Loaded.
        /// </summary>
        public Page_RecordView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载完成
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every Loaded event replaces the shared view model. If the control is loaded again,
            // filters, results, selection and edit state all start over.
            EntryPoint.vmRecordView = new Page_RecordViewModel();
            // The default range runs from today 00:00:00 to today 23:59:59, both ends included.
            // BtnSelect_Click adds the hour, minute and second fields to the day values to get
            // these two moments.
            EntryPoint.vmRecordView.DtDayStart = DateTime.Today;
            EntryPoint.vmRecordView.DtHourStart = 0;
            EntryPoint.vmRecordView.DtMinuteStart = 0;
            EntryPoint.vmRecordView.DtSecondStart = 0;
            EntryPoint.vmRecordView.DtDayEnd = DateTime.Today;
            EntryPoint.vmRecordView.DtHourEnd = 23;
            EntryPoint.vmRecordView.DtMinuteEnd = 59;
            EntryPoint.vmRecordView.DtSecondEnd = 59;
            // Index 0 of the record-type filter means no type condition; BtnSelect_Click adds one
            // only for indexes above 0.
            EntryPoint.vmRecordView.RecordTypeSelectedIndex = 0;
            EntryPoint.vmRecordView.LstRecord = new System.Collections.ObjectModel.ObservableCollection<RecordItem>();
            EntryPoint.vmRecordView.HeaderSetting = new Models.DataGridHead_Record();
            // -1 means no row is selected. Every handler that indexes LstRecord checks for a
            // negative value first.
            EntryPoint.vmRecordView.RecordSelectedIndex = -1;
            // RecordEdit starts null. Opening the panel in update mode with no row selected
            // therefore shows an empty editor until a row is chosen.
            EntryPoint.vmRecordView.RecordEdit = null;
            EntryPoint.vmRecordView.IsDoingChoose = false;
            // Each command's can-execute check reads a busy flag (IsDoingChoose, IsDoingEdit). A
            // command cannot start again while its modal dialog is still open.
            EntryPoint.vmRecordView.ChooseCMD = new RelayCommand(DoChoose, CanChoose);
            EntryPoint.vmRecordView.EditCMD = new RelayCommand(DoEditSelect, CanEditSelect);

            // The eight extension filter lists start empty, and an empty list adds no condition to
            // the query.
            EntryPoint.vmRecordView.ParamValue_extvalue1 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue2 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue3 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue4 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue5 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue6 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue7 = new System.Collections.ObjectModel.ObservableCollection<string>();
            EntryPoint.vmRecordView.ParamValue_extvalue8 = new System.Collections.ObjectModel.ObservableCollection<string>();

            // Each extension filter's display text starts as the resource string for "nothing
            // selected".
            EntryPoint.vmRecordView.ParamShow_extvalue1 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue2 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue3 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue4 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue5 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue6 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue7 = Application.Current.Resources["msgNullSelectParams"].ToString();
            EntryPoint.vmRecordView.ParamShow_extvalue8 = Application.Current.Resources["msgNullSelectParams"].ToString();

            // Must run after HeaderSetting is created above, because UpdateHeaders writes every
            // flag and title into it and also fills _headerDict.
            UpdateHeaders();
            // DataContext is set last, so the bindings first see a view model that is already
            // filled in.
            this.DataContext = EntryPoint.vmRecordView;
        }

        /// <summary>
        /// 展开参数选择窗口
        /// </summary>
        private void BtnShowSelectParam_Click(object sender, RoutedEventArgs e)
        {
            // Opening the filter panel needs the record-and-charts query permission; without it a
            // message is shown and nothing changes.
            if (!EntryPoint.user_permission.Enable_RecordAndChartsSelect)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // Acts only while the panel is collapsed, so a second click does nothing;
            // BtnExitSelect_Click closes it. The edit panel is hidden first because the two panels
            // are never open together.
            if (gridSelectParam.Visibility == Visibility.Collapsed)
            {
                if (gridRecordEdit.Visibility != Visibility.Collapsed)
                {
                    gridRecordEdit.Visibility = Visibility.Collapsed;
                }

                gridSelectParam.Visibility = Visibility.Visible;
                // Reloads the goods and client lists in the background; the goods and customer
                // filters go back to index 0 ("all").
                UpdateGoodsAndClientsSource();
            }
        }

        /// <summary>
        /// 预览打印
        /// </summary>
        private void BtnPreview_Click(object sender, RoutedEventArgs e)
        {
            // Builds the preview from whatever LstRecord holds now, using only the columns in
            // _headerDict. An empty list gives a table with headers but no rows.
            WinPrintPreview win = new WinPrintPreview(DataTableTransform.ToDataTableWithTitle<RecordItem>(EntryPoint.vmRecordView.LstRecord, _headerDict));
            win.SetReportType(EnumReportType.RecordView);
            win.ShowDialog();
        }

        /// <summary>
        /// 保存到Excel
        /// </summary>
        private void BtnSaveToExcel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing to export when the last query returned no rows, so the user is told and no
            // file dialog opens.
            if (EntryPoint.vmRecordView.LstRecord.Count == 0)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordAndCharts_Export_NoNeed"].ToString());
                return;
            }

            string filePath = string.Empty;
            var win = new SaveFileDialog();

            // The dialog opens in the process's current directory. RestoreDirectory makes it put
            // that directory back after the user browses elsewhere.
            win.InitialDirectory = System.Environment.CurrentDirectory;
            win.RestoreDirectory = true;
            // Offers .xls and .xlsx, with .xls as the default extension when the user types a name
            // without one.
            win.Filter = "Excel Files(*.xls)|*.xls|Excel Files(*.xlsx)|*.xlsx";
            win.DefaultExt = "xls";

            // Cancelling the dialog leaves filePath empty, so the blank check below ends the
            // export.
            if (win.ShowDialog() == true)
            {
                filePath = win.FileName;
            }

            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            // The helper is bound to the chosen path. It exists only for this one export and is
            // released right after it.
            excelHelper = new NPOIExcelHelper(filePath);

            // DataTableToExcel returns -1 on failure; any other return value is reported as a
            // successful export. The sheet is always named "sheet1".
            MessageBox.Show(excelHelper.DataTableToExcel(DataTableTransform.ToDataTableWithTitle<RecordItem>(EntryPoint.vmRecordView.LstRecord, _headerDict), "sheet1", true) == -1 ?
                Application.Current.Resources["msg_RecordAndCharts_ExportErr"].ToString() : Application.Current.Resources["msg_RecordAndCharts_ExportOK"].ToString());

            // Disposed before the field is cleared, so the helper does not stay live between
            // exports.
            excelHelper.Dispose();
            excelHelper = null;
        }

        /// <summary>
        /// 打印设计器
        /// </summary>
        private void BtnPrintDesigner_Click(object sender, RoutedEventArgs e)
        {
            // Unlike preview and export, the print designer needs its own permission.
            if (!EntryPoint.user_permission.Enable_Modify_PrintDesigner)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // The designer gets the same table as preview, so it sees the current rows and the
            // enabled column titles.
            WinPrintDesigner win = new WinPrintDesigner(DataTableTransform.ToDataTableWithTitle<RecordItem>(EntryPoint.vmRecordView.LstRecord, _headerDict));
            win.SetReportType(EnumReportType.RecordView);
            win.ShowDialog();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote, so a value placed between quotes in the condition stays
            // one literal; for example a'b becomes a''b. A null value comes back as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            // Both date pickers must hold a date. The times are built from the view model's day,
            // hour, minute and second fields below.
            if (!dpStart.SelectedDate.HasValue || !dpEnd.SelectedDate.HasValue)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordAndCharts_TimeMustChoose"].ToString());
                return;
            }

            // Start is the chosen day at midnight plus the hour, minute and second fields. For
            // example, 8, 30 and 0 give 08:30:00 on that day.
            DateTime timeStart = EntryPoint.vmRecordView.DtDayStart;
            timeStart = timeStart.AddHours(EntryPoint.vmRecordView.DtHourStart);
            timeStart = timeStart.AddMinutes(EntryPoint.vmRecordView.DtMinuteStart);
            timeStart = timeStart.AddSeconds(EntryPoint.vmRecordView.DtSecondStart);

            // End is built the same way; the defaults 23, 59 and 59 reach the last second of the
            // end day.
            DateTime timeEnd = EntryPoint.vmRecordView.DtDayEnd;
            timeEnd = timeEnd.AddHours(EntryPoint.vmRecordView.DtHourEnd);
            timeEnd = timeEnd.AddMinutes(EntryPoint.vmRecordView.DtMinuteEnd);
            timeEnd = timeEnd.AddSeconds(EntryPoint.vmRecordView.DtSecondEnd);

            // Only a strictly earlier end is rejected; equal start and end is allowed and matches
            // records at exactly that second.
            if (timeEnd < timeStart)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordAndCharts_TimeStartEndError"].ToString());
                return;
            }

            // Both moments are written as quoted "yyyy-MM-dd HH:mm:ss" text and compared with
            // t.timeStart using >= and <=, so both ends are included. Every later condition is
            // joined to this base with " and".
            string sqlWhere = string.Format("t.timeStart>='{0}' and t.timeStart<='{1}'", timeStart.ToString("yyyy-MM-dd HH:mm:ss"), timeEnd.ToString("yyyy-MM-dd HH:mm:ss"));

            // Filter index n is used directly as RecordType n, and 0 means all. The edit panel's
            // combo has no "all" entry, so there RecordType_Edit is RecordType minus 1.
            if (EntryPoint.vmRecordView.RecordTypeSelectedIndex > 0)
            {
                sqlWhere += " and t.RecordType=" + EntryPoint.vmRecordView.RecordTypeSelectedIndex;
            }

            // The goods condition applies only when the goods column is enabled. ParamGoodsList
            // starts with the "all" entry, so an index above 0 picks a material name; indexing
            // GoodsList instead would be off by one.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_goods)
            {
                if (EntryPoint.vmRecordView.GoodsListSelectedIndex > 0)
                {
                    sqlWhere += string.Format(" and t.goods='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamGoodsList[EntryPoint.vmRecordView.GoodsListSelectedIndex]));
                }
            }
            
            // Customer works like goods: ParamClientList has "all" at index 0, and only a real
            // client name adds a condition.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_customer)
            {
                if (EntryPoint.vmRecordView.ClientListSelectedIndex > 0)
                {
                    sqlWhere += string.Format(" and t.customer='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamClientList[EntryPoint.vmRecordView.ClientListSelectedIndex]));
                }
            }
            
            // Each enabled extension column with at least one chosen value adds one condition. For
            // values A, B and C the clause becomes " and ( t.extvalue1='A' or t.extvalue1='B' or
            // t.extvalue1='C')". A single value gives " and t.extvalue1='A'".
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue1)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue1.Count > 0)
                {
                    sqlWhere += " and";

                    // The brackets keep the OR terms grouped. Without them the ORs would bind
                    // against the and-chain before them and widen the result beyond the time
                    // range.
                    if (EntryPoint.vmRecordView.ParamValue_extvalue1.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue1='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue1[0]));
                        // Starts at MIN_COUNT because item 0 was already written without the
                        // leading " or".
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue1.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue1='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue1[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        // Exactly one value, so a plain equality is enough and no brackets are
                        // needed.
                        sqlWhere += string.Format(" t.extvalue1='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue1[0]));
                    }
                }
            }

            // Same clause shape as extvalue1, applied to extvalue2. All eight blocks are written
            // out separately, so a change to the clause must be made in each of them.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue2)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue2.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue2.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue2='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue2[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue2.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue2='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue2[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue2='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue2[0]));
                    }
                }
            }

            // extvalue3 uses the same single-equality or bracketed-OR rule.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue3)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue3.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue3.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue3='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue3[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue3.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue3='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue3[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue3='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue3[0]));
                    }
                }
            }

            // extvalue4 uses the same single-equality or bracketed-OR rule.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue4)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue4.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue4.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue4='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue4[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue4.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue4='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue4[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue4='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue4[0]));
                    }
                }
            }

            // extvalue5 uses the same single-equality or bracketed-OR rule.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue5)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue5.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue5.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue5='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue5[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue5.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue5='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue5[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue5='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue5[0]));
                    }
                }
            }

            // extvalue6 uses the same single-equality or bracketed-OR rule.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue6)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue6.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue6.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue6='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue6[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue6.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue6='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue6[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue6='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue6[0]));
                    }
                }
            }

            // extvalue7 uses the same single-equality or bracketed-OR rule.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue7)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue7.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue7.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue7='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue7[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue7.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue7='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue7[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue7='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue7[0]));
                    }
                }
            }

            // extvalue8 is the last condition. After it sqlWhere is complete and is captured by
            // the worker lambda below.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue8)
            {
                if (EntryPoint.vmRecordView.ParamValue_extvalue8.Count > 0)
                {
                    sqlWhere += " and";

                    if (EntryPoint.vmRecordView.ParamValue_extvalue8.Count > MIN_COUNT)
                    {
                        sqlWhere += " (";
                        sqlWhere += string.Format(" t.extvalue8='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue8[0]));
                        for (int i = MIN_COUNT; i < EntryPoint.vmRecordView.ParamValue_extvalue8.Count; i++)
                        {
                            sqlWhere += string.Format(" or t.extvalue8='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue8[i]));
                        }
                        sqlWhere += ")";
                    }
                    else
                    {
                        sqlWhere += string.Format(" t.extvalue8='{0}'", EscapeSql(EntryPoint.vmRecordView.ParamValue_extvalue8[0]));
                    }
                }
            }

            // The server call runs off the UI thread so the window stays responsive. The finished
            // condition string is captured here.
            Thread thread = new Thread(() =>
            {
                // The condition goes to the server as the SQL of a RequestSQLBase. A null result
                // or a null or empty Data list is treated below as no rows.
                var devResRecord = EntryPoint.serverHelper.PostGetRecordData(new RequestSQLBase()
                {
                    SQL = sqlWhere,
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                if (devResRecord != null && devResRecord.Data != null && devResRecord.Data.Count > 0)
                {
                    foreach (var item in devResRecord.Data)
                    {
                        // Fills the display fields RecordTypeDisc and UnitDict from the shared
                        // lookup tables, keyed by each record's RecordType and unit. This is done
                        // on the worker thread before the rows reach the UI.
                        item.RecordTypeDisc = RecordTypeDict.Instance.TypeList[item.RecordType];

                        item.UnitDict = UnitDict.Instance.UnitList[item.unit];
                    }
                }

                // Dispatcher.Invoke runs the rest on the UI thread, since it touches controls and
                // bound collections. The worker waits until that block finishes.
                Dispatcher.Invoke(new Action(() =>
                {
                    uiWaitingRing.IsActive = false;
                    uiWaitingGrid.Visibility = Visibility.Collapsed;

                    // The selection is cleared before the list is replaced, so an old index never
                    // points into the new rows.
                    EntryPoint.vmRecordView.RecordSelectedIndex = -1;

                    if (devResRecord != null && devResRecord.Data != null && devResRecord.Data.Count > 0)
                    {
                        // ID is renumbered 1, 2, 3… in the order the server returned the rows, so
                        // it is a row number and not RID. For three rows the IDs are 1, 2 and 3.
                        int id = 1;
                        for (int i = 0, j = devResRecord.Data.Count; i < j; i++)
                        {
                            devResRecord.Data[i].ID = id++;
                        }
                        // A new collection is assigned rather than refilling the old one, so the
                        // grid rebinds to the new property value.
                        EntryPoint.vmRecordView.LstRecord = new System.Collections.ObjectModel.ObservableCollection<RecordItem>(devResRecord.Data);

                        // Inserts, updates and deletes rerun this query while RecordEdit still
                        // holds the record just sent. If that RID is among the results, the row is
                        // found again.
                        if (EntryPoint.vmRecordView.RecordEdit != null)
                        {
                            if (EntryPoint.vmRecordView.LstRecord.Any(o => o.RID == EntryPoint.vmRecordView.RecordEdit.RID))
                            {
                                // The edited record is a copy, so the grid scrolls to its row in the new list.
                                lvRecord.ScrollIntoView(EntryPoint.vmRecordView.LstRecord.First(o => o.RID == EntryPoint.vmRecordView.RecordEdit.RID));
                                // Selects the matching row by its position in the new list, which
                                // also brings the editor back to that record.
                                EntryPoint.vmRecordView.RecordSelectedIndex = EntryPoint.vmRecordView.LstRecord.IndexOf(EntryPoint.vmRecordView.LstRecord.Where(o => o.RID == EntryPoint.vmRecordView.RecordEdit.RID).First());                                
                            }
                        }
                    }
                    else
                    {
                        // A failed call or an empty result both leave an empty list, with no
                        // separate error message.
                        EntryPoint.vmRecordView.LstRecord = new System.Collections.ObjectModel.ObservableCollection<RecordItem>();
                    }
                }));
            });

            // A background thread does not keep the process alive if the window closes while a
            // request is still pending.
            thread.IsBackground = true;
            thread.Start();

            // Shown after Start. The hiding code runs through Dispatcher.Invoke on this same UI
            // thread, so it cannot run before these lines finish.
            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;
        }

        /// <summary>
        /// 关闭参数选择窗口
        /// </summary>
        private void BtnExitSelect_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the panel; chosen filter values stay in the view model for the next
            // query.
            gridSelectParam.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 插入一条记录
        /// </summary>
        private void BtnRecordInsert_Click(object sender, RoutedEventArgs e)
        {
            // Inserting needs the record-modify permission, the same one checked by update and
            // delete.
            if (!EntryPoint.user_permission.Enable_Modify_Record)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // With the edit panel closed, it opens in insert mode and the filter panel is hidden,
            // since only one panel shows at a time.
            if (gridRecordEdit.Visibility == Visibility.Collapsed)
            {
                if (gridSelectParam.Visibility != Visibility.Collapsed)
                {
                    gridSelectParam.Visibility = Visibility.Collapsed;
                }

                // Starts a blank record stamped with the current time, split into the day, hour,
                // minute and second fields the editor binds to.
                EntryPoint.vmRecordView.RecordEdit = new RecordItem();
                DateTime dt = DateTime.Now;
                EntryPoint.vmRecordView.RecordEdit.DtDayStart = dt.Date;
                EntryPoint.vmRecordView.RecordEdit.DtHourStart = dt.Hour;
                EntryPoint.vmRecordView.RecordEdit.DtMinuteStart = dt.Minute;
                EntryPoint.vmRecordView.RecordEdit.DtSecondStart = dt.Second;

                // Without a logged-in user, TerminalName is left at the new record's default.
                if (EntryPoint.user != null)
                {
                    EntryPoint.vmRecordView.RecordEdit.TerminalName = EntryPoint.user.UserNameCn;
                }

                gridRecordEdit.Visibility = Visibility.Visible;
                // btnEdit's text is the only mode flag. BtnEdit_Click and
                // LvRecord_SelectedCellsChanged compare it with the insert and update resource
                // strings, so both resources must stay different.
                btnEdit.Content = Application.Current.Resources["winRecordView_BtnSubmitRecordInsert"].ToString();

                // Refreshes the goods and client lists the editor's choices come from.
                UpdateGoodsAndClientsSource();
 
            }
            else
            {
                // With the panel already open, this switches only from update mode. In insert mode
                // a second click changes nothing and keeps what the user typed.
                if (btnEdit.Content.ToString() == Application.Current.Resources["winRecordView_BtnSubmitRecordUpdate"].ToString())
                {
                    // Switching from update to insert throws away the copied record and starts a
                    // new one stamped with the current time.
                    EntryPoint.vmRecordView.RecordEdit = new RecordItem();
                    DateTime dt = DateTime.Now;
                    EntryPoint.vmRecordView.RecordEdit.DtDayStart = dt.Date;
                    EntryPoint.vmRecordView.RecordEdit.DtHourStart = dt.Hour;
                    EntryPoint.vmRecordView.RecordEdit.DtMinuteStart = dt.Minute;
                    EntryPoint.vmRecordView.RecordEdit.DtSecondStart = dt.Second;

                    if (EntryPoint.user != null)
                    {
                        EntryPoint.vmRecordView.RecordEdit.TerminalName = EntryPoint.user.UserNameCn;
                    }

                    btnEdit.Content = Application.Current.Resources["winRecordView_BtnSubmitRecordInsert"].ToString();

                    UpdateGoodsAndClientsSource();
   
                }
            }

           
        }

        /// <summary>
        /// 编辑或插入一条记录
        /// </summary>
        private void BtnRecordUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Update mode also needs the record-modify permission.
            if (!EntryPoint.user_permission.Enable_Modify_Record)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // Opening in update mode happens even with no row selected; the editor then shows
            // whatever RecordEdit holds, which is null right after load.
            if (gridRecordEdit.Visibility == Visibility.Collapsed)
            {
                if (gridSelectParam.Visibility != Visibility.Collapsed)
                {
                    gridSelectParam.Visibility = Visibility.Collapsed;
                }
               
                gridRecordEdit.Visibility = Visibility.Visible;
                btnEdit.Content = Application.Current.Resources["winRecordView_BtnSubmitRecordUpdate"].ToString();

                // The lists are refreshed before the selection check, so they stay current even
                // when the method returns early.
                UpdateGoodsAndClientsSource();

                if (EntryPoint.vmRecordView.RecordSelectedIndex < 0)
                {
                    return;
                }

                // Edits go to a copy, so the grid row does not change until the server accepts the
                // update and the list is reloaded.
                EntryPoint.vmRecordView.RecordEdit = CopyHelper.Copy<RecordItem>(EntryPoint.vmRecordView.LstRecord[EntryPoint.vmRecordView.RecordSelectedIndex]);
                // The edit combo is zero-based over real types: RecordType 1 shows as index 0.
                // BtnEdit_Click adds 1 back before sending.
                EntryPoint.vmRecordView.RecordEdit.RecordType_Edit = EntryPoint.vmRecordView.RecordEdit.RecordType - 1;

                DateTime timeStart = DateTime.MinValue;

                // timeStart is stored as text. Only when it parses are the four editor fields
                // replaced; otherwise they keep whatever the copy already held.
                if (DateTime.TryParse(EntryPoint.vmRecordView.RecordEdit.timeStart, out timeStart))
                {
                    EntryPoint.vmRecordView.RecordEdit.DtDayStart = timeStart.Date;
                    EntryPoint.vmRecordView.RecordEdit.DtHourStart = timeStart.Hour;
                    EntryPoint.vmRecordView.RecordEdit.DtMinuteStart = timeStart.Minute;
                    EntryPoint.vmRecordView.RecordEdit.DtSecondStart = timeStart.Second;
                }
            }
            else
            {
                // With the panel open in insert mode, this switches it to update mode and loads
                // the selected row. In update mode a second click does nothing.
                if (btnEdit.Content.ToString() == Application.Current.Resources["winRecordView_BtnSubmitRecordInsert"].ToString())
                {
                    btnEdit.Content = Application.Current.Resources["winRecordView_BtnSubmitRecordUpdate"].ToString();
                    UpdateGoodsAndClientsSource();

                    if (EntryPoint.vmRecordView.RecordSelectedIndex < 0)
                    {
                        return;
                    }

                    EntryPoint.vmRecordView.RecordEdit = CopyHelper.Copy<RecordItem>(EntryPoint.vmRecordView.LstRecord[EntryPoint.vmRecordView.RecordSelectedIndex]);
                    EntryPoint.vmRecordView.RecordEdit.RecordType_Edit = EntryPoint.vmRecordView.RecordEdit.RecordType - 1;

                    DateTime timeStart = DateTime.MinValue;

                    if (DateTime.TryParse(EntryPoint.vmRecordView.RecordEdit.timeStart, out timeStart))
                    {
                        EntryPoint.vmRecordView.RecordEdit.DtDayStart = timeStart.Date;
                        EntryPoint.vmRecordView.RecordEdit.DtHourStart = timeStart.Hour;
                        EntryPoint.vmRecordView.RecordEdit.DtMinuteStart = timeStart.Minute;
                        EntryPoint.vmRecordView.RecordEdit.DtSecondStart = timeStart.Second;
                    }
                }
            }

          
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        private void BtnRecordDelete_Click(object sender, RoutedEventArgs e)
        {
            // Deleting needs the record-modify permission.
            if (!EntryPoint.user_permission.Enable_Modify_Record)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }

            // Only the selected grid row can be deleted; with no selection a message is shown.
            if (EntryPoint.vmRecordView.RecordSelectedIndex < 0)
            {
                MessageBox.Show(Application.Current.Resources["msg_RecordView_NothingCanDelete"].ToString());              
                return;
            }

            // The worker reads the RID from this copy. When the query reruns, that RID is gone, so
            // no row is reselected.
            EntryPoint.vmRecordView.RecordEdit = CopyHelper.Copy<RecordItem>(EntryPoint.vmRecordView.LstRecord[EntryPoint.vmRecordView.RecordSelectedIndex]);

            Thread thread = new Thread(() =>
            {
                // The delete request carries a list of RIDs but always sends exactly one, the
                // selected record's.
                var rtn = EntryPoint.serverHelper.PostRecordItemDelete(new RequestRecordItemDelete()
                {
                    ExtendList = new System.Collections.Generic.List<RidItem>() { new RidItem() { RID = EntryPoint.vmRecordView.RecordEdit.RID } }
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                // The result is handled on the UI thread, which also hides the waiting ring
                // started below.
                Dispatcher.Invoke(new Action(() =>
                {
                    uiWaitingGrid.Visibility = Visibility.Collapsed;
                    uiWaitingRing.IsActive = false;

                    // A null reply means the server gave no response, so a network message is
                    // shown instead of the server's message.
                    if (rtn == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_RecordView_Delete_CheckNetwork"].ToString());
                        return;
                    }

                    if (rtn.Success)
                    {
                        // On success the query reruns with the current filters. It passes null
                        // sender and args, which BtnSelect_Click never reads.
                        BtnSelect_Click(null, null);
                    }
                    else
                    {
                        // The server's Message is put into the localized error text's format slot.
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_RecordView_Delete_ErrMsg"].ToString(), rtn.Message));
                    }
                }));
            });

            thread.IsBackground = true;
            thread.Start();

            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;
        }

        /// <summary>
        /// 修改编辑框按钮 提交一条记录
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The mode comes from the button text: the insert string sends an add request, and any
            // other text is handled as an update.
            if (btnEdit.Content.ToString() == Application.Current.Resources["winRecordView_BtnSubmitRecordInsert"].ToString())
            {
                // Work on RecordEdit and the request both happen on the worker thread. Nothing is
                // checked here, so any record with fields filled is sent as it is.
                Thread thread = new Thread(() =>
                {
                    // Day plus hour, minute and second gives the stored timeStart. For example 14,
                    // 5 and 9 give "… 14:05:09". timeEnd gets the same text.
                    DateTime dt = EntryPoint.vmRecordView.RecordEdit.DtDayStart;
                    dt = dt.AddHours(EntryPoint.vmRecordView.RecordEdit.DtHourStart);
                    dt = dt.AddMinutes(EntryPoint.vmRecordView.RecordEdit.DtMinuteStart);
                    dt = dt.AddSeconds(EntryPoint.vmRecordView.RecordEdit.DtSecondStart);
                    EntryPoint.vmRecordView.RecordEdit.timeStart = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    EntryPoint.vmRecordView.RecordEdit.timeEnd = EntryPoint.vmRecordView.RecordEdit.timeStart;
                    // Turns the zero-based combo index back into the stored type. Index 0 becomes
                    // RecordType 1, the inverse of the minus 1 used when a row is loaded.
                    EntryPoint.vmRecordView.RecordEdit.RecordType = EntryPoint.vmRecordView.RecordEdit.RecordType_Edit + 1;

                    // The edited record itself is posted as the add request.
                    var rtn = EntryPoint.serverHelper.PostRecordItemAdd(EntryPoint.vmRecordView.RecordEdit, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                    Dispatcher.Invoke(new Action(() =>
                    {
                        uiWaitingRing.IsActive = false;
                        uiWaitingGrid.Visibility = Visibility.Collapsed;

                        // A null reply is reported as a network problem. A reply with Success
                        // false shows the server's own message.
                        if (rtn == null)
                        {
                            MessageBox.Show(Application.Current.Resources["msg_RecordView_Insert_CheckNetwork"].ToString());
                            return;
                        }

                        if (rtn.Success)
                        {
                            // Reloads with the current filters so the new record appears if it
                            // falls inside the queried range.
                            BtnSelect_Click(null, null);
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Application.Current.Resources["msg_RecordView_Insert_ErrMsg"].ToString(), rtn.Message));
                        }
                    }));

                });

                thread.IsBackground = true;
                thread.Start();

                uiWaitingGrid.Visibility = Visibility.Visible;
                uiWaitingRing.IsActive = true;
            }
            else
            {
                // Update mode needs a selected grid row, even though RecordEdit is a copy made
                // earlier.
                if (EntryPoint.vmRecordView.RecordSelectedIndex < 0)
                {
                    MessageBox.Show(Application.Current.Resources["msg_RecordView_Update_CanNotDo"].ToString());
                    return;
                }

                Thread thread = new Thread(() =>
                {
                    // Same timestamp and type conversion as the insert branch, applied to the copy
                    // being updated.
                    DateTime dt = EntryPoint.vmRecordView.RecordEdit.DtDayStart;
                    dt = dt.AddHours(EntryPoint.vmRecordView.RecordEdit.DtHourStart);
                    dt = dt.AddMinutes(EntryPoint.vmRecordView.RecordEdit.DtMinuteStart);
                    dt = dt.AddSeconds(EntryPoint.vmRecordView.RecordEdit.DtSecondStart);
                    EntryPoint.vmRecordView.RecordEdit.timeStart = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    EntryPoint.vmRecordView.RecordEdit.timeEnd = EntryPoint.vmRecordView.RecordEdit.timeStart;
                    EntryPoint.vmRecordView.RecordEdit.RecordType = EntryPoint.vmRecordView.RecordEdit.RecordType_Edit + 1;

                    // The update request is built from RecordEdit with CopyEx and carries the
                    // edited fields along with the record's RID.
                    var request = CopyHelper.CopyEx<RequestRecordItemUpdate, RecordItem>(EntryPoint.vmRecordView.RecordEdit);

                    var rtn = EntryPoint.serverHelper.PostRecordItemUpdate(request, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                    Dispatcher.Invoke(new Action(() =>
                    {
                        uiWaitingRing.IsActive = false;
                        uiWaitingGrid.Visibility = Visibility.Collapsed;

                        if (rtn == null)
                        {
                            MessageBox.Show(Application.Current.Resources["msg_RecordView_Update_CheckNetwork"].ToString());
                            return;
                        }

                        if (rtn.Success)
                        {
                            // After a successful update the query reruns, and BtnSelect_Click's
                            // RID match selects the updated row and scrolls to it.
                            BtnSelect_Click(null, null);
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Application.Current.Resources["msg_RecordView_Update_ErrMsg"].ToString(), rtn.Message));
                        }
                    }));
                });

                thread.IsBackground = true;
                thread.Start();

                uiWaitingGrid.Visibility = Visibility.Visible;
                uiWaitingRing.IsActive = true;
            }
        }

        /// <summary>
        /// 退出修改编辑框
        /// </summary>
        private void BtnExitEdit_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the panel; btnEdit keeps its mode text and RecordEdit keeps its contents
            // for the next time it opens.
            gridRecordEdit.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 更新头部
        /// </summary>
        public void UpdateHeaders()
        {
            // Copies each column's enable flag from the application settings into HeaderSetting,
            // which the grid bindings and the query filters both read.
            EntryPoint.vmRecordView.HeaderSetting.Enable_CorpNameCn = EntryPoint.AppSetting.Enable_CorpNameCn;
            EntryPoint.vmRecordView.HeaderSetting.Enable_customer = EntryPoint.AppSetting.Enable_customer;
            EntryPoint.vmRecordView.HeaderSetting.Enable_Device_Info = EntryPoint.AppSetting.Enable_Device_Info;
            EntryPoint.vmRecordView.HeaderSetting.Enable_goods = EntryPoint.AppSetting.Enable_goods;
            EntryPoint.vmRecordView.HeaderSetting.Enable_GrossWeight = EntryPoint.AppSetting.Enable_GrossWeight;
            EntryPoint.vmRecordView.HeaderSetting.Enable_NetWeight = EntryPoint.AppSetting.Enable_NetWeight;
            EntryPoint.vmRecordView.HeaderSetting.Enable_RecordType = EntryPoint.AppSetting.Enable_RecordType;
            EntryPoint.vmRecordView.HeaderSetting.Enable_Remark = EntryPoint.AppSetting.Enable_Remark;
            EntryPoint.vmRecordView.HeaderSetting.Enable_TareWeight = EntryPoint.AppSetting.Enable_TareWeight;
            EntryPoint.vmRecordView.HeaderSetting.Enable_timeStart = EntryPoint.AppSetting.Enable_timeStart;

            EntryPoint.vmRecordView.HeaderSetting.Enable_Amount = EntryPoint.AppSetting.Enable_Amount;
            EntryPoint.vmRecordView.HeaderSetting.Enable_Unit = EntryPoint.AppSetting.Enable_Unit;
            EntryPoint.vmRecordView.HeaderSetting.Enable_unitprice = EntryPoint.AppSetting.Enable_unitprice;

            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue1 = EntryPoint.AppSetting.Enable_extvalue1;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue2 = EntryPoint.AppSetting.Enable_extvalue2;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue3 = EntryPoint.AppSetting.Enable_extvalue3;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue4 = EntryPoint.AppSetting.Enable_extvalue4;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue5 = EntryPoint.AppSetting.Enable_extvalue5;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue6 = EntryPoint.AppSetting.Enable_extvalue6;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue7 = EntryPoint.AppSetting.Enable_extvalue7;
            EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue8 = EntryPoint.AppSetting.Enable_extvalue8;

            // Fixed column titles come from application resources, so they follow the resource
            // dictionary loaded at the time of this call.
            EntryPoint.vmRecordView.HeaderSetting.Header_ID = Application.Current.Resources["Header_ID"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_CorpNameCn = Application.Current.Resources["Header_CorpNameCn"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_customer = Application.Current.Resources["Header_customer"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_Device_Info = Application.Current.Resources["Header_Device_Info"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_goods = Application.Current.Resources["Header_goods"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_GrossWeight = Application.Current.Resources["Header_GrossWeight"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_NetWeight = Application.Current.Resources["Header_NetWeight"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_RecordType = Application.Current.Resources["Header_RecordType"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_Remark = Application.Current.Resources["Header_Remark"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_TareWeight = Application.Current.Resources["Header_TareWeight"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_timeStart = Application.Current.Resources["Header_timeStart"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_Amount = Application.Current.Resources["Header_Amount"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_Unit = Application.Current.Resources["Header_Unit"].ToString();
            EntryPoint.vmRecordView.HeaderSetting.Header_unitprice = Application.Current.Resources["Header_unitprice"].ToString();


            // A configured title for an extension column wins. A null, empty or whitespace setting
            // falls back to that column's resource title.
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue1 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue1) ? Application.Current.Resources["Header_extvalue1"].ToString() : EntryPoint.AppSetting.Header_extvalue1;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue2 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue2) ? Application.Current.Resources["Header_extvalue2"].ToString() : EntryPoint.AppSetting.Header_extvalue2;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue3 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue3) ? Application.Current.Resources["Header_extvalue3"].ToString() : EntryPoint.AppSetting.Header_extvalue3;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue4 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue4) ? Application.Current.Resources["Header_extvalue4"].ToString() : EntryPoint.AppSetting.Header_extvalue4;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue5 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue5) ? Application.Current.Resources["Header_extvalue5"].ToString() : EntryPoint.AppSetting.Header_extvalue5;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue6 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue6) ? Application.Current.Resources["Header_extvalue6"].ToString() : EntryPoint.AppSetting.Header_extvalue6;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue7 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue7) ? Application.Current.Resources["Header_extvalue7"].ToString() : EntryPoint.AppSetting.Header_extvalue7;
            EntryPoint.vmRecordView.HeaderSetting.Header_extvalue8 = string.IsNullOrWhiteSpace(EntryPoint.AppSetting.Header_extvalue8) ? Application.Current.Resources["Header_extvalue8"].ToString() : EntryPoint.AppSetting.Header_extvalue8;

            // Cleared first because Add throws on a duplicate key; without this a second call
            // would fail on the "ID" entry.
            _headerDict.Clear();
            // The row-number column is always included, whatever the settings say.
            _headerDict.Add("ID", EntryPoint.vmRecordView.HeaderSetting.Header_ID);

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_Device_Info)
            {
                _headerDict.Add("Device_Info", EntryPoint.vmRecordView.HeaderSetting.Header_Device_Info);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_CorpNameCn)
            {
                _headerDict.Add("CorpNameCn", EntryPoint.vmRecordView.HeaderSetting.Header_CorpNameCn);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_RecordType)
            {
                // The record type column maps to RecordTypeDisc, the text filled from the lookup
                // table, not to the numeric RecordType.
                _headerDict.Add("RecordTypeDisc", EntryPoint.vmRecordView.HeaderSetting.Header_RecordType);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_GrossWeight)
            {
                _headerDict.Add("GrossWeight", EntryPoint.vmRecordView.HeaderSetting.Header_GrossWeight);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_TareWeight)
            {
                _headerDict.Add("TareWeight", EntryPoint.vmRecordView.HeaderSetting.Header_TareWeight);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_NetWeight)
            {
                _headerDict.Add("NetWeight", EntryPoint.vmRecordView.HeaderSetting.Header_NetWeight);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_Unit)
            {
                // The unit column maps to UnitDict, the display value filled from the unit lookup
                // when records load.
                _headerDict.Add("UnitDict", EntryPoint.vmRecordView.HeaderSetting.Header_Unit);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_timeStart)
            {
                _headerDict.Add("timeStart", EntryPoint.vmRecordView.HeaderSetting.Header_timeStart);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_goods)
            {
                _headerDict.Add("goods", EntryPoint.vmRecordView.HeaderSetting.Header_goods);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_customer)
            {
                _headerDict.Add("customer", EntryPoint.vmRecordView.HeaderSetting.Header_customer);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_Remark)
            {
                _headerDict.Add("Remark", EntryPoint.vmRecordView.HeaderSetting.Header_Remark);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_unitprice)
            {
                _headerDict.Add("unitprice", EntryPoint.vmRecordView.HeaderSetting.Header_unitprice);
            }

            if (EntryPoint.vmRecordView.HeaderSetting.Enable_Amount)
            {
                _headerDict.Add("Amount", EntryPoint.vmRecordView.HeaderSetting.Header_Amount);
            }
            
            // Each enabled extension column adds its resolved title, the configured text or the
            // resource fallback chosen above.
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue1)
            {
                _headerDict.Add("extvalue1", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue1);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue2)
            {
                _headerDict.Add("extvalue2", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue2);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue3)
            {
                _headerDict.Add("extvalue3", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue3);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue4)
            {
                _headerDict.Add("extvalue4", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue4);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue5)
            {
                _headerDict.Add("extvalue5", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue5);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue6)
            {
                _headerDict.Add("extvalue6", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue6);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue7)
            {
                _headerDict.Add("extvalue7", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue7);
            }
            
            if (EntryPoint.vmRecordView.HeaderSetting.Enable_extvalue8)
            {
                _headerDict.Add("extvalue8", EntryPoint.vmRecordView.HeaderSetting.Header_extvalue8);
            }
        }

        /// <summary>
        /// 选择一条记录显示到编辑框
        /// </summary>
        private void LvRecord_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Picking a row loads it into the editor only while the panel is open in update mode.
            // In insert mode, row clicks do not disturb the new record.
            if (EntryPoint.vmRecordView.RecordSelectedIndex > -1 && gridRecordEdit.Visibility == Visibility.Visible && btnEdit.Content.ToString() == Application.Current.Resources["winRecordView_BtnSubmitRecordUpdate"].ToString())
            {
                // Replaces the editor's contents with a copy of the newly selected row; unsent
                // changes to the previous record are lost.
                EntryPoint.vmRecordView.RecordEdit = CopyHelper.Copy<RecordItem>(EntryPoint.vmRecordView.LstRecord[EntryPoint.vmRecordView.RecordSelectedIndex]);

                if (EntryPoint.vmRecordView.RecordEdit == null)
                {
                    return;
                }

                DateTime timeStart = DateTime.MinValue;

                // Same parse as in BtnRecordUpdate_Click: the editor's time fields change only if
                // timeStart parses.
                if (DateTime.TryParse(EntryPoint.vmRecordView.RecordEdit.timeStart, out timeStart))
                {
                    EntryPoint.vmRecordView.RecordEdit.DtDayStart = timeStart.Date;
                    EntryPoint.vmRecordView.RecordEdit.DtHourStart = timeStart.Hour;
                    EntryPoint.vmRecordView.RecordEdit.DtMinuteStart = timeStart.Minute;
                    EntryPoint.vmRecordView.RecordEdit.DtSecondStart = timeStart.Second;
                }

                // Keeps the edit combo in step with the loaded record: stored type n shows as
                // index n - 1.
                EntryPoint.vmRecordView.RecordEdit.RecordType_Edit = EntryPoint.vmRecordView.RecordEdit.RecordType - 1;
            }
        }

        /// <summary>
        /// ChooseCMD stays disabled while the device dialog it opened is still showing.
        /// </summary>
        private bool CanChoose(Object obj)
        {
            return !EntryPoint.vmRecordView.IsDoingChoose;
        }

        /// <summary>
        /// Opens the device tree dialog modally, then copies the chosen device's Device_Info into
        /// the record being edited. Any exception, such as one from an empty selection or a null
        /// RecordEdit, is swallowed, and Device_Info stays unchanged.
        /// </summary>
        public void DoChoose(Object obj)
        {
            try
            {
                EntryPoint.vmRecordView.IsDoingChoose = true;

                WinDeviceTreeView win = new WinDeviceTreeView();
                win.ShowDialog();

                //更新ID
                EntryPoint.vmRecordView.RecordEdit.Device_Info = EntryPoint.vmDevicesTreeView.DeviceSelected.Device.Device_Info;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Always clears the busy flag, even after an exception, so the command can run
                // again.
                EntryPoint.vmRecordView.IsDoingChoose = false;
            }
        }

        /// <summary>
        /// EditCMD stays disabled while the value-selection dialog is open.
        /// </summary>
        private bool CanEditSelect(Object obj)
        {
            return !EntryPoint.vmRecordView.IsDoingEdit;
        }

        /// <summary>
        /// The command parameter names which extension filter to edit. That filter's chosen values
        /// are loaded into the shared selection view model, and WinSelectOperate opens modally.
        /// </summary>
        public void DoEditSelect(Object obj)
        {
            EntryPoint.vmRecordView.IsDoingEdit = true;

            // The selection view model is created once and shared afterward; later calls reuse it.
            if (EntryPoint.vmSelectOperate == null)
            {
                EntryPoint.vmSelectOperate = new WinSelectOperateViewModel();
                EntryPoint.vmSelectOperate.ContentList = new System.Collections.ObjectModel.ObservableCollection<LogEntity>();
            }

            // Clears the previous list and selection so values from another extension field never
            // carry over.
            EntryPoint.vmSelectOperate.ListSelectIndex = -1;
            EntryPoint.vmSelectOperate.ContentList.Clear();
            EntryPoint.vmSelectOperate.SelectTypeValue = obj.ToString();

            // A parameter matching no case leaves the list empty and keeps the SelectTypeName from
            // the previous call.
            switch (obj.ToString())
            {
                case "txParam_extvalue1":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue1;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue1)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue2":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue2;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue2)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue3":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue3;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue3)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue4":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue4;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue4)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue5":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue5;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue5)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue6":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue6;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue6)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue7":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue7;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue7)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
                case "txParam_extvalue8":
                    EntryPoint.vmSelectOperate.SelectTypeName = EntryPoint.vmRecordView.HeaderSetting.Header_extvalue8;

                    foreach (var item in EntryPoint.vmRecordView.ParamValue_extvalue8)
                    {
                        EntryPoint.vmSelectOperate.ContentList.Add(new LogEntity() { Log = item });
                    }
                    break;
            }

            WinSelectOperate win = new WinSelectOperate();
            win.ShowDialog();

            // Re-enables EditCMD once the modal dialog has closed.
            EntryPoint.vmRecordView.IsDoingEdit = false;
        }

        /// <summary>
        /// Fetches material and vendor names from the server on a background thread, then rebuilds
        /// the editor lists and the filter lists on the UI thread. Both requests send an empty SQL
        /// string and run one after the other.
        /// </summary>
        private void UpdateGoodsAndClientsSource()
        {
            Thread thread = new Thread(() =>
            {
                var goodsRtn = EntryPoint.serverHelper.PostGetMaterials(new RequestSQLBase()
                {
                    SQL = string.Empty,
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                var clients = EntryPoint.serverHelper.PostGetVenders(new RequestSQLBase()
                {
                    SQL = string.Empty,
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                // All four collections are replaced on the UI thread, since they are bound to
                // controls.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (goodsRtn != null && goodsRtn.Data != null && goodsRtn.Data.Count > 0)
                    {
                        // GoodsList holds only material names for the editor. A failed or empty
                        // reply gives an empty list rather than null.
                        EntryPoint.vmRecordView.GoodsList = new System.Collections.ObjectModel.ObservableCollection<string>(goodsRtn.Data.Select(o => o.MaterialName));
                    }
                    else
                    {
                        EntryPoint.vmRecordView.GoodsList = new System.Collections.ObjectModel.ObservableCollection<string>();
                    }

                    // ParamGoodsList is the filter's version: the "all" resource entry at index 0,
                    // then the same names. This offset is why BtnSelect_Click treats index 0 as no
                    // filter.
                    EntryPoint.vmRecordView.ParamGoodsList = new System.Collections.ObjectModel.ObservableCollection<string>();
                    EntryPoint.vmRecordView.ParamGoodsList.Add(Application.Current.Resources["RecordType_All"].ToString());
                    foreach (var g in EntryPoint.vmRecordView.GoodsList)
                    {
                        EntryPoint.vmRecordView.ParamGoodsList.Add(g);
                    }

                    // Every refresh resets the goods filter to "all", so opening either panel
                    // drops the previous goods choice.
                    EntryPoint.vmRecordView.GoodsListSelectedIndex = 0;

                    if (clients != null && clients.Data != null && clients.Data.Count > 0)
                    {
                        // Client names come from the vendor reply's VenderName field and are
                        // handled the same way as goods.
                        EntryPoint.vmRecordView.ClientList = new System.Collections.ObjectModel.ObservableCollection<string>(clients.Data.Select(o => o.VenderName));
                    }
                    else
                    {
                        EntryPoint.vmRecordView.ClientList = new System.Collections.ObjectModel.ObservableCollection<string>();
                    }

                    // The client filter list also has the "all" entry at index 0, matching the
                    // check in BtnSelect_Click.
                    EntryPoint.vmRecordView.ParamClientList = new System.Collections.ObjectModel.ObservableCollection<string>();
                    EntryPoint.vmRecordView.ParamClientList.Add(Application.Current.Resources["RecordType_All"].ToString());
                    foreach (var c in EntryPoint.vmRecordView.ClientList)
                    {
                        EntryPoint.vmRecordView.ParamClientList.Add(c);
                    }

                    // The customer filter goes back to "all" on every refresh, just like goods.
                    EntryPoint.vmRecordView.ClientListSelectedIndex = 0;
                }));
            });

            // A background thread, so a pending list request does not keep the process alive if
            // the window closes.
            thread.IsBackground = true;
            thread.Start();

        }
    }
}
