/*
 * Shows and edits one scale device's settings in three groups (local, metering and run
 * parameters), all held on the shared view model EntryPoint.vmDeviceSetting. UserControl_Loaded
 * builds that view model with placeholder values, and then a search by Device_Info text fetches
 * the device's three groups from the server. Read fetches the group on the selected tab again, and
 * Write sends that group back with its change list. Every server call runs on a background thread
 * and returns to the UI thread through Dispatcher.Invoke. Outcomes go to LogCollection or a
 * message box, and the -1 values and the ShowSyncParamDefault text mark a group with no device
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Entity;
using ProjectBalance31.Event;
using ProjectBalance31.ViewModels;
using CommonUtility;
using System.Threading;
using System.IO.Ports;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_DeviceSetting.xaml 的交互逻辑
    /// </summary>
    public partial class Page_DeviceSetting : UserControl
    {
        public Page_DeviceSetting()
        {
            InitializeComponent();

            // Subscribes once per page instance. The handler writes straight into
            // EntryPoint.vmDeviceSetting, so it needs UserControl_Loaded to have built that view
            // model and its three tab items first.
            EntryPoint.LanguageChangedEvent += new OperLanguageChangedEvent(App_LanguageChangedEvent);
        }

        #region - private function -

        /// <summary>
        /// Re-reads the tab captions and the placeholder text from the current resources after a
        /// language switch. BtnRead_Click and BtnWrite_Click compare Device_Info with the current
        /// ShowSyncParamDefault text, so relabelling the placeholder here keeps that "no device
        /// loaded" test working in the new language.
        /// </summary>
        private void App_LanguageChangedEvent(object sender, LanguageInfo e)
        {
            // Positions 0, 1 and 2 follow the order built in UserControl_Loaded: local, metering,
            // run.
            EntryPoint.vmDeviceSetting.TabSyncAll[0].funcName = Application.Current.Resources["deviceSettingMenu_SyncLocal"].ToString();
            EntryPoint.vmDeviceSetting.TabSyncAll[1].funcName = Application.Current.Resources["deviceSettingMenu_SyncMeterage"].ToString();
            EntryPoint.vmDeviceSetting.TabSyncAll[2].funcName = Application.Current.Resources["deviceSettingMenu_SyncRun"].ToString();

            // Only the placeholder shown before any device is loaded is relabelled; a loaded device
            // (it has an RID) keeps its id, which SyncLocal shares.
            if (string.IsNullOrEmpty(EntryPoint.vmDeviceSetting.CurrentDeviceInfo.RID))
            {
                EntryPoint.vmDeviceSetting.CurrentDeviceInfo.Device_Info = Application.Current.Resources["ShowSyncParamDefault"].ToString();
                EntryPoint.vmDeviceSetting.CurrentDeviceInfo.A31Version = Application.Current.Resources["ShowSyncParamDefault"].ToString();
                EntryPoint.vmDeviceSetting.CurrentDeviceInfo.A31Description = Application.Current.Resources["ShowSyncParamDefault"].ToString();
            }
        }

        /// <summary>
        /// Rebuilds the whole shared view model each time the control loads, so any device, edits,
        /// change lists or log from an earlier load are dropped. The DataContext is assigned only
        /// at the end, after every bound property has a value.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmDeviceSetting = new Page_DeviceSettingViewModel();

            // Each item's idx equals its position. Lst_syncTypeMenu_SelectionChanged switches
            // panels on idx, while Read, Write and the select buttons switch on TabSelectedIndex,
            // so the two must stay in step.
            EntryPoint.vmDeviceSetting.TabSyncAll = new System.Collections.ObjectModel.ObservableCollection<ToolbarItem>() { 
                new ToolbarItem(){ funcName=Application.Current.Resources["deviceSettingMenu_SyncLocal"].ToString(),idx=0},
                new ToolbarItem(){ funcName=Application.Current.Resources["deviceSettingMenu_SyncMeterage"].ToString(),idx=1},
                new ToolbarItem(){ funcName=Application.Current.Resources["deviceSettingMenu_SyncRun"].ToString(),idx=2}
            };
            // Selecting tab 0 first makes the local-parameter panel the starting one.
            EntryPoint.vmDeviceSetting.TabSelectedIndex = 0;
            EntryPoint.vmDeviceSetting.StrDeviceInfo = string.Empty;
            EntryPoint.vmDeviceSetting.IsDoingSearch = false;
            // CanSearch reads IsDoingSearch, so the command's button is disabled while DoSearch
            // has that flag set.
            EntryPoint.vmDeviceSetting.SearchCMD = new RelayCommand(DoSearch, CanSearch);

            // CurrentDeviceInfo and SyncLocal get two separate placeholder objects.
            // CurrentDeviceInfo's Device_Info is what Read and Write test against the placeholder
            // text.
            EntryPoint.vmDeviceSetting.CurrentDeviceInfo = DefaultSyncLocal();
            EntryPoint.vmDeviceSetting.SyncLocal = DefaultSyncLocal();
            // The three change lists start empty, and Write does nothing for a group whose list is
            // still empty.
            EntryPoint.vmDeviceSetting.ChangeListSyncLocal = new List<string>();

            EntryPoint.vmDeviceSetting.SyncMeterage = DefaultSyncMeterage();
            EntryPoint.vmDeviceSetting.ChangeListSyncMeterage = new List<string>();

            EntryPoint.vmDeviceSetting.SyncRun = DefaultSyncRun();
            EntryPoint.vmDeviceSetting.ChangeListSyncRun = new List<string>();

            // Read and Write append to this collection, and BtnLogClear_Click empties it.
            EntryPoint.vmDeviceSetting.LogCollection = new System.Collections.ObjectModel.ObservableCollection<Entity.LogEntity>();

            EntryPoint.vmDeviceSetting.CheckAllChooseSyncLocal = false;
            EntryPoint.vmDeviceSetting.CheckAllChooseSyncMeterage = false;
            EntryPoint.vmDeviceSetting.CheckAllChooseSyncRun = false;

            this.DataContext = EntryPoint.vmDeviceSetting;
        }

        /// <summary>
        /// Hides the panel of the tab that was left and shows the panel of the tab that was picked,
        /// keyed on the ToolbarItem's idx (0 local, 1 metering, 2 run).
        /// </summary>
        private void Lst_syncTypeMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region - 关闭上一个控件 -

            // On the first selection nothing was selected before, so RemovedItems is empty and
            // only the new panel is shown.
            if (e.RemovedItems.Count != 0)
            {
                switch (((ToolbarItem)e.RemovedItems[0]).idx)
                {
                    case 0:
                        this.syncLocal.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case 1:
                        this.syncMeterage.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case 2:
                        this.syncRun.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }

            #endregion

            #region - 开启当前控件 -

            // An idx outside 0–2 returns without showing any panel.
            switch (((ToolbarItem)e.AddedItems[0]).idx)
            {
                case 0:
                    this.syncLocal.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 1:
                    this.syncMeterage.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 2:
                    this.syncRun.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    return;
            }

            #endregion
        }

        /// <summary>
        /// 构造本机参数缺省显示信息
        /// </summary>
        /// <returns></returns>
        private DeviceInfoLocal DefaultSyncLocal()
        {
            return new DeviceInfoLocal()
            {
                Device_Info = Application.Current.Resources["ShowSyncParamDefault"].ToString(),
                A31Version = Application.Current.Resources["ShowSyncParamDefault"].ToString(),
                A31Description = Application.Current.Resources["ShowSyncParamDefault"].ToString(),
                BaudRate_232 = -1,
                DataBits_232 = -1,
                ParityMode_232 = -1,
                StopBits_232 = -1,
                Tmode_232 = -1,
                BaudRate_485 = -1,
                DataBits_485 = -1,
                ParityMode_485 = -1,
                StopBits_485 = -1,
                Tmode_485 = -1,

                b_Save = -1,

                PrintLableSize = -1,
                PrintCodeType = -1,
            };
        }

        /// <summary>
        /// 构造计量参数缺省显示信息
        /// </summary>
        /// <returns></returns>
        private DeviceInfoMeterage DefaultSyncMeterage()
        {
            return new DeviceInfoMeterage()
            {
                Division = -1,

                ADSpeed = -1,
                Unit = -1,
            };
        }

        /// <summary>
        /// 构造运行参数缺省显示信息
        /// </summary>
        /// <returns></returns>
        private DeviceInfoRun DefaultSyncRun()
        {
            return new DeviceInfoRun()
            {

            };
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside the quoted literal the callers build.
        /// For example, O'Neil becomes O''Neil, and the filter reads t.Device_Info='O''Neil'. A
        /// null input returns null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region - TextBox -

        /// <summary>
        /// The search command can run only while IsDoingSearch is false.
        /// </summary>
        private bool CanSearch(object obj)
        {
            return !EntryPoint.vmDeviceSetting.IsDoingSearch;
        }

        /// <summary>
        /// IsDoingSearch is set only around the call, and GetDeviceByDeviceInfo returns as soon as
        /// its worker thread starts. Overlapping lookups are held off by the waiting-grid check
        /// inside that method.
        /// </summary>
        public void DoSearch(object obj)
        {
            EntryPoint.vmDeviceSetting.IsDoingSearch = true;
            GetDeviceByDeviceInfo(txDeviceInfo.Text.Trim());
            EntryPoint.vmDeviceSetting.IsDoingSearch = false;
        }

        /// <summary>
        /// Only the Return key starts a lookup, with the trimmed text box content. This path skips
        /// SearchCMD and IsDoingSearch and relies on the waiting-grid check alone.
        /// </summary>
        private void TxDeviceInfo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            GetDeviceByDeviceInfo(txDeviceInfo.Text.Trim());
        }

        /// <summary>
        /// With an empty box, the suggestion list is filled with every device in
        /// EntryPoint.vmRoot.DeviceInfoLst. If text is already present, the list is left as it is.
        /// </summary>
        private void TxDeviceInfo_GotFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txDeviceInfo.Text))
                EntryPoint.vmDeviceSetting.ShowAllDeviceInfosAvailable = EntryPoint.vmRoot.DeviceInfoLst;
        }

        /// <summary>
        /// Searches with the text box's current trimmed text, not with the selected list item
        /// itself.
        /// </summary>
        private void LvInputDeviceInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetDeviceByDeviceInfo(txDeviceInfo.Text.Trim());
        }

        /// <summary>
        /// Loads a device by its Device_Info in three steps on one background thread: local
        /// parameters first, then metering, then run. The metering and run steps happen only if the
        /// local step found the device. The waiting grid is shown for the whole run and is hidden
        /// again on every path.
        /// </summary>
        private void GetDeviceByDeviceInfo(string _deviceInfo)
        {
            // A visible waiting grid means a lookup is still running, so a second request is
            // ignored rather than queued.
            if (this.uiWaitingGrid.Visibility == System.Windows.Visibility.Visible)
                return;

            this.uiWaitingGrid.Visibility = System.Windows.Visibility.Visible;
            this.uiWaitingRing.IsActive = true;

            // The server calls block, so they run on a background thread to keep the UI
            // responsive.
            Thread t3 = new Thread(() =>
            {
                // Asks for page 1 of local-parameter records matching the Device_Info. The filter
                // text is built as t.Device_Info='value' with quotes doubled by EscapeSqlText, so
                // device A31-001 gives t.Device_Info='A31-001'.
                RespnsSyncLocalItems<List<DeviceInfoLocal>> devResLocal = EntryPoint.serverHelper.PostGetSyncLocalItems(
                    new RequestWithPage { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)), PageNumber = 1, PageSize = EntryPoint.AppSetting.Server_PageSize },
                        EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");

                // isGoOn is set inside the Dispatcher.Invoke below and read after it. That works
                // because Invoke waits until the UI-thread delegate has finished.
                bool isGoOn = false;
                // A return inside this delegate leaves only the delegate. The thread still goes on
                // to hide the waiting grid at the end.
                this.Dispatcher.Invoke(() =>
                {
                    // A null response is reported with the timeout message.
                    if (devResLocal == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_DeviceSetting_IF_Err_TimeOut"].ToString());
                        return;
                    }

                    // A successful reply with no records means the device does not exist. A failed
                    // reply shows the server's own Message, and neither case goes on to the other
                    // groups.
                    if (devResLocal.Success)
                    {
                        if (devResLocal.Data == null || devResLocal.Data.Count == 0)
                        {
                            MessageBox.Show(Application.Current.Resources["msg_DeviceSetting_IF_Err_DeviceNotExist"].ToString());
                            return;
                        }

                        // Only the first matching record is used. It becomes the device identity
                        // that Read and Write later use.
                        EntryPoint.vmDeviceSetting.CurrentDeviceInfo = devResLocal.Data[0];
                        isGoOn = true;
                    }
                    else
                        MessageBox.Show(devResLocal.Message);
                });

                if (isGoOn)
                {
                    EntryPoint.vmDeviceSetting.SyncLocal = devResLocal.Data[0];

                    // Runs only once the device is known. It fetches the metering group with the
                    // same Device_Info filter.
                    RespnsBase<List<DeviceInfoMeterage>> devResMeterage = EntryPoint.serverHelper.PostGetSyncMeterageItems(new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)) }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                    this.Dispatcher.Invoke(() =>
                    {
                        // A missing or empty reply gives a fresh DeviceInfoMeterage rather than
                        // the -1 placeholder, so the old device's values don't stay on screen.
                        if (devResMeterage == null || devResMeterage.Data == null || devResMeterage.Data.Count < 1)
                        {
                            EntryPoint.vmDeviceSetting.SyncMeterage = new DeviceInfoMeterage();
                        }
                        else
                        {
                            EntryPoint.vmDeviceSetting.SyncMeterage = devResMeterage.Data[0];
                        }
                    });

                    // Same pattern for the run group: a missing result gives a fresh
                    // DeviceInfoRun, otherwise the first record is used.
                    RespnsBase<List<DeviceInfoRun>> devResRun = EntryPoint.serverHelper.PostGetSyncRunItems(new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)) }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                    this.Dispatcher.Invoke(() =>
                    {
                        if (devResRun == null || devResRun.Data == null || devResRun.Data.Count < 1)
                        {
                            EntryPoint.vmDeviceSetting.SyncRun = new DeviceInfoRun();
                        }
                        else
                        {
                            EntryPoint.vmDeviceSetting.SyncRun = devResRun.Data[0];
                        }
                    });
                }

                // Runs on every path, whether found, not found, timed out or failed, so the
                // waiting grid is always cleared and a new search can start.
                this.Dispatcher.Invoke(() =>
                {
                    this.uiWaitingRing.IsActive = false;
                    this.uiWaitingGrid.Visibility = System.Windows.Visibility.Collapsed;
                });
            });
            // A background thread does not keep the process alive if the application exits while a
            // request is pending.
            t3.IsBackground = true;
            t3.Start();
        }

        #endregion

        #region - Button -

        /// <summary>
        /// Re-fetches from the server only the group on the selected tab, for the device currently
        /// shown. The button stays disabled until the reply has been handled, and every exit path
        /// turns it back on.
        /// </summary>
        private void BtnRead_Click(object sender, RoutedEventArgs e)
        {
            btnRead.IsEnabled = false;

            // Device_Info is captured on the UI thread before any worker starts. The request and
            // the log lines therefore name the device that was shown when the button was clicked.
            string _deviceInfo = EntryPoint.vmDeviceSetting.CurrentDeviceInfo.Device_Info;

            // Still showing the placeholder text means no device has been loaded, so nothing is
            // sent and a log entry explains why.
            if (_deviceInfo == Application.Current.Resources["ShowSyncParamDefault"].ToString())
            {
                btnRead.IsEnabled = true;

                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                {
                    Dt = DateTime.Now,
                    Log = Application.Current.Resources["log_DeviceSetting_ReadErr_DeviceNotExist"].ToString()
                });
                return;
            }

            // 0 reads local, 1 metering and 2 run parameters, matching the idx order of
            // TabSyncAll.
            switch (EntryPoint.vmDeviceSetting.TabSelectedIndex)
            {
                case 0:
                    Thread t1 = new Thread(() =>
                    {
                        // Same filter and paging as the search. Only the first record is kept, and
                        // nothing else on the page is touched.
                        RespnsSyncLocalItems<List<DeviceInfoLocal>> devResLocal = EntryPoint.serverHelper.PostGetSyncLocalItems(new RequestWithPage { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)), PageNumber = 1, PageSize = EntryPoint.AppSetting.Server_PageSize }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        this.Dispatcher.Invoke(() =>
                        {
                            btnRead.IsEnabled = true;

                            // A missing or empty reply logs a read error naming the device and
                            // leaves the current SyncLocal values unchanged.
                            if (devResLocal == null || devResLocal.Data == null || devResLocal.Data.Count < 1)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadErr_SyncLocal"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.SyncLocal = devResLocal.Data[0];
                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadOK_SyncLocal"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t1.IsBackground = true;
                    t1.Start();
                    break;
                case 1:
                    Thread t2 = new Thread(() =>
                    {
                        // Metering read: on an empty or missing reply it logs and keeps the
                        // current SyncMeterage, otherwise it replaces it with the first record.
                        RespnsBase<List<DeviceInfoMeterage>> devResMeterage = EntryPoint.serverHelper.PostGetSyncMeterageItems(new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)) }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        this.Dispatcher.Invoke(() =>
                        {
                            btnRead.IsEnabled = true;

                            if (devResMeterage == null || devResMeterage.Data == null || devResMeterage.Data.Count < 1)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadErr_SyncMeterage"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.SyncMeterage = devResMeterage.Data[0];
                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadOK_SyncMeterage"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t2.IsBackground = true;
                    t2.Start();
                    break;
                case 2:
                    Thread t3 = new Thread(() =>
                    {
                        // Run-parameter read, following the same pattern as the other two tabs.
                        RespnsBase<List<DeviceInfoRun>> devResRun = EntryPoint.serverHelper.PostGetSyncRunItems(new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", EscapeSqlText(_deviceInfo)) }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        this.Dispatcher.Invoke(() =>
                        {
                            btnRead.IsEnabled = true;

                            if (devResRun == null || devResRun.Data == null || devResRun.Data.Count < 1)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadErr_SyncRun"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.SyncRun = devResRun.Data[0];
                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_ReadOK_SyncRun"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t3.IsBackground = true;
                    t3.Start();
                    break;
                // An index outside 0–2 starts no request, so the button is turned back on here.
                default:
                    btnRead.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Sends the group on the selected tab to the server, after three checks that each
        /// re-enable the button and stop: a device is loaded, the user has modify permission for
        /// that group, and the group's change list is not empty. The request body is built on the
        /// UI thread, and only the server call runs in the background.
        /// </summary>
        private void BtnWrite_Click(object sender, RoutedEventArgs e)
        {
            btnWrite.IsEnabled = false;

            string _deviceInfo = EntryPoint.vmDeviceSetting.CurrentDeviceInfo.Device_Info;

            // The same placeholder test as BtnRead_Click. No write is made without a loaded
            // device.
            if (_deviceInfo == Application.Current.Resources["ShowSyncParamDefault"].ToString())
            {
                btnWrite.IsEnabled = true;

                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                {
                    Dt = DateTime.Now,
                    Log = Application.Current.Resources["log_DeviceSetting_WriteErr_DeviceNotExist"].ToString()
                });
                return;
            }

            switch (EntryPoint.vmDeviceSetting.TabSelectedIndex)
            {
                case 0:
                    #region - 检查权限 -

                    // Permission is checked per group through EntryPoint.user_permission. Refusal
                    // is shown in a message box, not in the log.
                    if (!EntryPoint.user_permission.Enable_Modify_SyncLocal)
                    {
                        MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                        btnWrite.IsEnabled = true;
                        return;
                    }

                    #endregion

                    #region - 检查修改列表 -

                    // An empty ChangeListSyncLocal means nothing was edited, so this is logged as
                    // "no need to write" and no request is sent.
                    if (EntryPoint.vmDeviceSetting.ChangeListSyncLocal.Count == 0)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteNoNeedSyncLocal"].ToString(), _deviceInfo)
                        });
                        return;
                    }

                    #endregion

                    // Converts the displayed DeviceInfoLocal into the DeviceInfoLocalSet type the
                    // write request carries. A null result is logged as a copy failure and aborts
                    // the write.
                    DeviceInfoLocalSet devWriteLocal = CopyHelper.CopyEx<DeviceInfoLocalSet, DeviceInfoLocal>(EntryPoint.vmDeviceSetting.SyncLocal);
                    if (devWriteLocal == null)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncLocalExceptionCopy"].ToString(), _deviceInfo)
                        });
                        return;
                    }
                    // The names of the changed fields travel with the values in ChangeList.
                    devWriteLocal.ChangeList = CopyHelper.Copy<List<string>>(EntryPoint.vmDeviceSetting.ChangeListSyncLocal);

                    Thread t1 = new Thread(() =>
                    {
                        // The write request wraps exactly one DeviceInfoLocalSet in ExtendList.
                        RespnsBase<string> devResLocal = EntryPoint.serverHelper.PostSetSyncLocalItems(new RequestSetSyncLocal() { ExtendList = new List<DeviceInfoLocalSet>() { devWriteLocal } }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");

                        this.Dispatcher.Invoke(() =>
                        {
                            btnWrite.IsEnabled = true;

                            // Success is judged by the reply's Success flag alone. A null reply or
                            // Success false logs a write error, and the change list is left as it
                            // is.
                            if (devResLocal == null || !devResLocal.Success)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncLocal"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteOK_SyncLocal"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t1.IsBackground = true;
                    t1.Start();
                    break;
                case 1:
                    #region - 检查权限 -

                    // Metering tab: the same sequence of permission, change list, conversion to
                    // DeviceInfoMeterageSet and background write, using the metering permission
                    // and list.
                    if (!EntryPoint.user_permission.Enable_Modify_SyncMeterage)
                    {
                        MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                        btnWrite.IsEnabled = true;
                        return;
                    }

                    #endregion

                    #region - 检查修改列表 -

                    if (EntryPoint.vmDeviceSetting.ChangeListSyncMeterage.Count == 0)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteNoNeedSyncMeterage"].ToString(), _deviceInfo)
                        });
                        return;
                    }

                    #endregion

                    // A null conversion result aborts the metering write with its own copy-failure
                    // log entry.
                    DeviceInfoMeterageSet devWriteMeterage = CopyHelper.CopyEx<DeviceInfoMeterageSet, DeviceInfoMeterage>(EntryPoint.vmDeviceSetting.SyncMeterage);
                    if (devWriteMeterage == null)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncMeterageExceptionCopy"].ToString(), _deviceInfo)
                        });
                        return;
                    }
                    devWriteMeterage.ChangeList = CopyHelper.Copy<List<string>>(EntryPoint.vmDeviceSetting.ChangeListSyncMeterage);

                    Thread t2 = new Thread(() =>
                    {
                        // Sends one DeviceInfoMeterageSet and logs success or failure for the
                        // device captured above.
                        RespnsBase<string> devResMeterage = EntryPoint.serverHelper.PostSetSyncMeterageItems(new RequestSetSyncMeterage() { ExtendList = new List<DeviceInfoMeterageSet>() { devWriteMeterage } }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        this.Dispatcher.Invoke(() =>
                        {
                            btnWrite.IsEnabled = true;

                            if (devResMeterage == null || !devResMeterage.Success)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncMeterage"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteOK_SyncMeterage"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t2.IsBackground = true;
                    t2.Start();
                    break;
                case 2:
                    #region - 检查权限 -

                    // Run tab: the same sequence again, with Enable_Modify_SyncRun and
                    // ChangeListSyncRun.
                    if (!EntryPoint.user_permission.Enable_Modify_SyncRun)
                    {
                        MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                        btnWrite.IsEnabled = true;
                        return;
                    }

                    #endregion

                    #region - 检查修改列表 -

                    if (EntryPoint.vmDeviceSetting.ChangeListSyncRun.Count == 0)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteNoNeedSyncRun"].ToString(), _deviceInfo)
                        });
                        return;
                    }

                    #endregion

                    // Converts SyncRun to DeviceInfoRunSet. A null result stops the write with a
                    // copy-failure log entry.
                    DeviceInfoRunSet devWriteRun = CopyHelper.CopyEx<DeviceInfoRunSet, DeviceInfoRun>(EntryPoint.vmDeviceSetting.SyncRun);
                    if (devWriteRun == null)
                    {
                        btnWrite.IsEnabled = true;

                        EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                        {
                            Dt = DateTime.Now,
                            Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncRunExceptionCopy"].ToString(), _deviceInfo)
                        });
                        return;
                    }
                    devWriteRun.ChangeList = CopyHelper.Copy<List<string>>(EntryPoint.vmDeviceSetting.ChangeListSyncRun);

                    Thread t3 = new Thread(() =>
                    {
                        // Sends one DeviceInfoRunSet and logs the outcome on the UI thread.
                        RespnsBase<string> devResRun = EntryPoint.serverHelper.PostSetSyncRunItems(new RequestSetSyncRun() { ExtendList = new List<DeviceInfoRunSet>() { devWriteRun } }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        this.Dispatcher.Invoke(() =>
                        {
                            btnWrite.IsEnabled = true;

                            if (devResRun == null || !devResRun.Success)
                            {
                                EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                                {
                                    Dt = DateTime.Now,
                                    Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteErr_SyncRun"].ToString(), _deviceInfo)
                                });
                                return;
                            }

                            EntryPoint.vmDeviceSetting.LogCollection.Add(new LogEntity()
                            {
                                Dt = DateTime.Now,
                                Log = string.Format(Application.Current.Resources["log_DeviceSetting_WriteOK_SyncRun"].ToString(), _deviceInfo)
                            });
                        });
                    });
                    t3.IsBackground = true;
                    t3.Start();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the select-all flag of the active tab's group only, and leaves the other two
        /// groups' flags as they are.
        /// </summary>
        private void ParamKeySelectNone_Click(object sender, RoutedEventArgs e)
        {
            switch (EntryPoint.vmDeviceSetting.TabSelectedIndex)
            {
                case 0:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncLocal = false;
                    break;
                case 1:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncMeterage = false;
                    break;
                case 2:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncRun = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the select-all flag of the active tab's group only, using the same index mapping as
        /// Read and Write.
        /// </summary>
        private void ParamKeySelectAll_Click(object sender, RoutedEventArgs e)
        {
            switch (EntryPoint.vmDeviceSetting.TabSelectedIndex)
            {
                case 0:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncLocal = true;
                    break;
                case 1:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncMeterage = true;
                    break;
                case 2:
                    EntryPoint.vmDeviceSetting.CheckAllChooseSyncRun = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empties the shared log shown on the page. No server call is involved.
        /// </summary>
        private void BtnLogClear_Click(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmDeviceSetting.LogCollection.Clear();
        }

        #endregion
    }
}
