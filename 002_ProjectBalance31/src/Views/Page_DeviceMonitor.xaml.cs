/*
 * Shows a live list of weighing devices and lets the user tare, zero, filter and locate them.
 * Loading the control builds a fresh view model in EntryPoint.vmDeviceMonitor and starts one
 * background thread. About every 100 ms that thread pulls three device lists from the server
 * (Local, Meterage, Run), merges each into DeviceCollection by Device_Info on the UI thread, and
 * reorders the collection so online devices come first. Local data sets state flags, weight text
 * and visibility, Meterage adds scale settings such as Point and Unit, and Run supplies the RID
 * that the tare and zero commands need. Unloading the control stops the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using Entity;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Controls.Primitives;
using CommonUtility;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// 实时磅站。涉及的字段。
    /// Meterage表（包括EnumSubADCode.Value对应的字段，还有Init组中的数据字段，但是数据要在表中，而非仅在Meterage.dll中）；
    /// Run表（仅CRecord）；
    /// Local表。
    /// </summary>
    public partial class Page_DeviceMonitor : UserControl
    {
        /// <summary>
        /// 线程，负责定期获取硬件设备信息数据
        /// </summary>
        Thread doGetDeviceList = null;
        /// <summary>
        /// Set only by the three radio-button handlers. UpdateDeviceShow_SyncLocal reads it when it
        /// computes each device's Show, so a change takes effect on the next polling pass.
        /// </summary>
        DeviceShowTypeEnum deviceShowType = DeviceShowTypeEnum.All;
        /// <summary>
        /// CorpKey of the synthetic "all companies" entry that is always placed at index 0 of
        /// CorpCollection.
        /// </summary>
        const string flagAllCorp = "-1";

        public Page_DeviceMonitor()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is built on every load, so selection, filters and the device list
            // start empty each time the control is shown. It is stored on EntryPoint, where the
            // other methods in this class and the polling thread reach it.
            EntryPoint.vmDeviceMonitor = new Page_DeviceMonitorViewModel();
            EntryPoint.vmDeviceMonitor.DeviceCollection = new ObservableCollection<DeviceItemShow>();
            // -1 means no device is selected; SortByIsOnline relies on this when it restores the
            // selection.
            EntryPoint.vmDeviceMonitor.DeviceSelectIndex = -1;
            EntryPoint.vmDeviceMonitor.IsDoingKTare = false;
            EntryPoint.vmDeviceMonitor.IsDoingSetZero = false;
            EntryPoint.vmDeviceMonitor.KTareCMD = new RelayCommand(DoKTare, CanKTare);
            EntryPoint.vmDeviceMonitor.SetZeroCMD = new RelayCommand(DoSetZero, CanSetZero);
            EntryPoint.vmDeviceMonitor.ChooseCMD = new RelayCommand(DoChoose, CanChoose);
            EntryPoint.vmDeviceMonitor.ShowFilter = false;
            EntryPoint.vmDeviceMonitor.FilterBtnContent = Application.Current.Resources["winMain_lstDeviceFilterBtnContent_Show"].ToString();
            EntryPoint.vmDeviceMonitor.DeviceToolbarShow = "0/0";
            EntryPoint.vmDeviceMonitor.CorpCollection = new ObservableCollection<CorpItem>();
            // The "all" entry goes in first so that CorpSelectIndex 0 means no company filter; the
            // Show computation treats any index <= 0 that way.
            EntryPoint.vmDeviceMonitor.CorpCollection.Add(new CorpItem() { CorpKey = flagAllCorp, CorpNameCn = Application.Current.Resources["RecordType_All"].ToString() });
            EntryPoint.vmDeviceMonitor.CorpSelectIndex = 0;
            // DataContext is set before the polling thread starts, so the bindings are attached
            // before the first merge fills DeviceCollection.
            this.DataContext = EntryPoint.vmDeviceMonitor;
            // The handler is called directly with null arguments only to reset deviceShowType to
            // All.
            this.Rdb_ShowAll_Click(null, null);
            // Must follow the view model setup above, because the polling thread immediately
            // dereferences EntryPoint.vmDeviceMonitor and its collections.
            this.StartUpdateDeviceShow();
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.StopUpdateDeviceShow();
        }

        /// <summary>
        /// 启动线程，定期更新设备数据
        /// </summary>
        public void StartUpdateDeviceShow()
        {
            // Guards against a second polling thread; the field is cleared again only by
            // StopUpdateDeviceShow.
            if (doGetDeviceList == null)
            {
                doGetDeviceList = new Thread(() =>
                {
                    while (true)
                    {
                        try
                        {
                            // The order fixes which sync creates a device entry first. Only the
                            // Local pass sets Show and the online state, so entries first created
                            // by the Meterage or Run pass get those values once the device appears
                            // in Local data.
                            this.UpdateDeviceShow_SyncLocal();
                            this.UpdateDeviceShow_SyncMeterage();
                            this.UpdateDeviceShow_SyncRun();
                            // Sorting moves items in a bound ObservableCollection, so it runs on
                            // the UI thread through the Dispatcher.
                            this.Dispatcher.Invoke(() =>
                            {
                                this.SortByIsOnline();
                            });
                            // The Sleep sits inside the try, so a pass that throws skips the pause
                            // and the next pass starts at once.
                            Thread.Sleep(100);
                        }
                        catch (ThreadAbortException) { break; }
                        catch (Exception ex)
                        {
                            // Any other failure is logged and the loop keeps polling.
                            Logger.WriteSysErr("Page_DeviceMonitor.StartUpdateDeviceShow：" + ex.Message);
                        }
                    }
                });
                doGetDeviceList.IsBackground = true;
                doGetDeviceList.Start();
            }
        }
        /// <summary>
        /// 停止线程，不再定期更新设备数据
        /// </summary>
        public void StopUpdateDeviceShow()
        {
            // Join(200) waits at most 200 ms for the thread to end. Abort then raises
            // ThreadAbortException inside the loop, and resetting the field lets a later load
            // start a new thread.
            if (doGetDeviceList != null)
            {
                doGetDeviceList.Join(200);
                doGetDeviceList.Abort();
                doGetDeviceList = null;
            }
        }

        /// <summary>
        /// 从服务端，更新设备Local列表
        /// </summary>
        private void UpdateDeviceShow_SyncLocal()
        {
            // Pages of 20 items are requested from page 1 on until a page comes back short, so every
            // device is listed.
            RespnsSyncLocalItems<List<DeviceInfoLocal>> devResLocal = EntryPoint.serverHelper.PostGetSyncLocalItems(new RequestWithPage { SQL = string.Empty, PageNumber = 1, PageSize = 20 }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
            // Worked example: if page 1 returns 20 items, the test 20 == (2-1)*20 fetches page 2.
            // If that also returns 20, 40 == (3-1)*20 fetches page 3. If page 3 returns 7, then 47
            // != 60 and the loop stops. A first page of 0 to 19 items skips the loop.
            for (int page = 2; devResLocal != null && devResLocal.Data != null && devResLocal.Data.Count == (page - 1) * 20; page++)
            {
                RespnsSyncLocalItems<List<DeviceInfoLocal>> nextPage = EntryPoint.serverHelper.PostGetSyncLocalItems(new RequestWithPage { SQL = string.Empty, PageNumber = page, PageSize = 20 }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                // A failed page ends paging but keeps the pages already collected.
                if (nextPage == null || nextPage.Data == null) break;
                devResLocal.Data.AddRange(nextPage.Data);
            }
            if (devResLocal != null && devResLocal.Data != null && devResLocal.Data.Count > 0)
            {
                // Every read and write of DeviceCollection happens inside this Dispatcher call, so
                // the collection is only touched on the UI thread.
                lst_deviceList.Dispatcher.Invoke(new Action(() =>
                {
                    for (int i = 0; i < devResLocal.Data.Count; i++)
                    {
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection == null) { continue; }
                        // Devices are matched by Device_Info equality. Any guards the First below,
                        // so First cannot throw; with duplicate keys only the first match is
                        // updated.
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection.Any(theOne => theOne.Device_Info == devResLocal.Data[i].Device_Info))
                        {
                            DeviceItemShow device = EntryPoint.vmDeviceMonitor.DeviceCollection.First(theOne => theOne.Device_Info == devResLocal.Data[i].Device_Info);
                            if (device != null)
                            {
                                device.RID_SyncLocal = devResLocal.Data[i].RID;
                                device.A31Version = devResLocal.Data[i].A31Version;
                                device.A31Description = devResLocal.Data[i].A31Description;
                                device.StateCode = devResLocal.Data[i].StateCode;
                                // Each flag is true only when every bit of its EntryPoint mask is
                                // set in StateCode.
                                device.StableFlag_StateCode = (device.StateCode & EntryPoint.bit0_Stable) == EntryPoint.bit0_Stable;
                                device.LowBatteryFlag_StateCode = (device.StateCode & EntryPoint.bit5_LowBatteryFlag) == EntryPoint.bit5_LowBatteryFlag;
                                device.CalSwitchFlag_StateCode = (device.StateCode & EntryPoint.bit7_NotCalibration) == EntryPoint.bit7_NotCalibration;
                                device.IsOnline = devResLocal.Data[i].IsOnline;
                                device.NetWeight = devResLocal.Data[i].NetWeight;
                                // When the calibration-switch flag is set the raw value is shown;
                                // otherwise Point sets the decimals. For example, Point 2 builds
                                // "{0:F2}", so 12.5 becomes "12.50". Point comes from the Meterage
                                // pass and keeps its default until that pass has run.
                                device.NetWeightString = device.CalSwitchFlag_StateCode ? device.NetWeight.ToString() : string.Format("{0:F" + device.Point.ToString() + "}", device.NetWeight);
                                device.CorpKey = devResLocal.Data[i].CorpKey;
                                device.CorpCode = devResLocal.Data[i].CorpCode;
                                device.CorpNameCn = devResLocal.Data[i].CorpNameCn;
                                // A device is visible when it passes the online filter and the
                                // company filter. With OnLine selected, an offline device is
                                // hidden. With CorpSelectIndex 2, only devices whose CorpKey
                                // equals CorpCollection[2].CorpKey are shown.
                                device.Show = (this.deviceShowType == DeviceShowTypeEnum.All
                                        || (this.deviceShowType == DeviceShowTypeEnum.OnLine && devResLocal.Data[i].IsOnline == true)
                                        || (this.deviceShowType == DeviceShowTypeEnum.OffLine && devResLocal.Data[i].IsOnline == false))
                                    && (EntryPoint.vmDeviceMonitor.CorpSelectIndex <= 0 || devResLocal.Data[i].CorpKey == EntryPoint.vmDeviceMonitor.CorpCollection[EntryPoint.vmDeviceMonitor.CorpSelectIndex].CorpKey);
                            }
                        }
                        else
                        {
                            EntryPoint.vmDeviceMonitor.DeviceCollection.Add(
                                new DeviceItemShow()
                                {
                                    Device_Info = devResLocal.Data[i].Device_Info,
                                    RID_SyncLocal = devResLocal.Data[i].RID,
                                    A31Version = devResLocal.Data[i].A31Version,
                                    A31Description = devResLocal.Data[i].A31Description,
                                    NetWeight = devResLocal.Data[i].NetWeight,
                                    NetWeightString = devResLocal.Data[i].NetWeight.ToString(),
                                    StateCode = devResLocal.Data[i].StateCode,
                                    StableFlag_StateCode = (devResLocal.Data[i].StateCode & EntryPoint.bit0_Stable) == EntryPoint.bit0_Stable,
                                    LowBatteryFlag_StateCode = (devResLocal.Data[i].StateCode & EntryPoint.bit5_LowBatteryFlag) == EntryPoint.bit5_LowBatteryFlag,
                                    CalSwitchFlag_StateCode = (devResLocal.Data[i].StateCode & EntryPoint.bit7_NotCalibration) == EntryPoint.bit7_NotCalibration,
                                    IsOnline = devResLocal.Data[i].IsOnline,
                                    Unit = -1,
                                    CorpKey = devResLocal.Data[i].CorpKey,
                                    CorpCode = devResLocal.Data[i].CorpCode,
                                    CorpNameCn = devResLocal.Data[i].CorpNameCn,
                                    Show = (this.deviceShowType == DeviceShowTypeEnum.All
                                            || (this.deviceShowType == DeviceShowTypeEnum.OnLine && devResLocal.Data[i].IsOnline == true)
                                            || (this.deviceShowType == DeviceShowTypeEnum.OffLine && devResLocal.Data[i].IsOnline == false))
                                        && (EntryPoint.vmDeviceMonitor.CorpSelectIndex <= 0 || devResLocal.Data[i].CorpKey == EntryPoint.vmDeviceMonitor.CorpCollection[EntryPoint.vmDeviceMonitor.CorpSelectIndex].CorpKey)
                                });
                        }
                    }
                }));
                this.txRecordCount.Dispatcher.Invoke(new Action(() =>
                {
                    // The count shows visible over total. For example, 3 of 5 devices passing the
                    // filters gives "3/5".
                    EntryPoint.vmDeviceMonitor.DeviceToolbarShow = string.Format("{0}/{1}", EntryPoint.vmDeviceMonitor.DeviceCollection.Where(o => o.Show == true).ToList().Count, EntryPoint.vmDeviceMonitor.DeviceCollection.Count);
                }));
            }
        }
        /// <summary>
        /// 从服务端，更新设备Meterage列表
        /// </summary>
        private void UpdateDeviceShow_SyncMeterage()
        {
            // Meterage and Run lists come back in a single request with no paging, unlike the
            // Local list.
            RespnsBase<List<DeviceInfoMeterage>> devResMeterage = EntryPoint.serverHelper.PostGetSyncMeterageItems(new RequestSQLBase { SQL = string.Empty }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
            if (devResMeterage != null && devResMeterage.Data != null && devResMeterage.Data.Count > 0)
            {
                lst_deviceList.Dispatcher.Invoke(new Action(() =>
                {
                    for (int i = 0; i < devResMeterage.Data.Count; i++)
                    {
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection == null) { continue; }
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection.Any(theOne => theOne.Device_Info == devResMeterage.Data[i].Device_Info))
                        {
                            DeviceItemShow device = EntryPoint.vmDeviceMonitor.DeviceCollection.First(theOne => theOne.Device_Info == devResMeterage.Data[i].Device_Info);
                            if (device != null)
                            {
                                // The Meterage pass only writes scale and flag fields; it leaves
                                // online state, weight and Show to the Local pass.
                                device.RID_SyncMeterage = devResMeterage.Data[i].RID;
                                device.Point = devResMeterage.Data[i].Point;
                                device.Unit = devResMeterage.Data[i].Unit;
                                device.StabilizeFlag = devResMeterage.Data[i].StabilizeFlag;
                                device.NetFlag = devResMeterage.Data[i].NetFlag;
                                device.ZeroFlag = devResMeterage.Data[i].ZeroFlag;
                                device.ADCode = devResMeterage.Data[i].ADCode;
                            }
                        }
                        else
                        {
                            // A device known only to Meterage is added with its scale fields set
                            // and its Local fields left at their defaults until a Local pass fills
                            // them.
                            EntryPoint.vmDeviceMonitor.DeviceCollection.Add(
                                new DeviceItemShow()
                                {
                                    Device_Info = devResMeterage.Data[i].Device_Info,
                                    RID_SyncMeterage = devResMeterage.Data[i].RID,
                                    Point = devResMeterage.Data[i].Point,
                                    Unit = devResMeterage.Data[i].Unit,
                                    StabilizeFlag = devResMeterage.Data[i].StabilizeFlag,
                                    NetFlag = devResMeterage.Data[i].NetFlag,
                                    ZeroFlag = devResMeterage.Data[i].ZeroFlag,
                                    ADCode = devResMeterage.Data[i].ADCode
                                });
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// 从服务端，更新设备Run列表
        /// </summary>
        private void UpdateDeviceShow_SyncRun()
        {
            RespnsBase<List<DeviceInfoRun>> devResRun = EntryPoint.serverHelper.PostGetSyncRunItems(new RequestSQLBase { SQL = string.Empty }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
            if (devResRun != null && devResRun.Data != null && devResRun.Data.Count > 0)
            {
                lst_deviceList.Dispatcher.Invoke(new Action(() =>
                {
                    for (int i = 0; i < devResRun.Data.Count; i++)
                    {
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection == null) { continue; }
                        if (EntryPoint.vmDeviceMonitor.DeviceCollection.Any(theOne => theOne.Device_Info == devResRun.Data[i].Device_Info))
                        {
                            DeviceItemShow device = EntryPoint.vmDeviceMonitor.DeviceCollection.First(theOne => theOne.Device_Info == devResRun.Data[i].Device_Info);
                            if (device != null)
                            {
                                // RID_SyncRun is the only value taken from Run data. DoKTare and
                                // DoSetZero refuse to act until it is filled.
                                device.RID_SyncRun = devResRun.Data[i].RID;
                            }
                        }
                        else
                        {
                            EntryPoint.vmDeviceMonitor.DeviceCollection.Add(
                                new DeviceItemShow()
                                {
                                    Device_Info = devResRun.Data[i].Device_Info,
                                    RID_SyncRun = devResRun.Data[i].RID
                                });
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Device_Info order from the last applied sort. It starts empty, so the first non-empty
        /// list is always sorted; with an empty collection both counts are 0 and no sort happens.
        /// </summary>
        List<string> deviceInfoList_Last = new List<string>();
        /// <summary>
        /// Returns true when the online-first order of Device_Info values differs from the last
        /// applied order in length or sequence.
        /// </summary>
        public bool IsNeedSort()
        {
            List<string> device_Infos = EntryPoint.vmDeviceMonitor.DeviceCollection.OrderByDescending(x => x.IsOnline).ThenBy(y => y.Device_Info).Select(p => p.Device_Info).ToList();
            if (deviceInfoList_Last.Count != device_Infos.Count || (!device_Infos.SequenceEqual(deviceInfoList_Last)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public void SortByIsOnline()
        {
            try
            {
                // OrderByDescending on a bool puts true first. For example, A offline, B online
                // and C online becomes B, C, A, with ties broken by ascending Device_Info.
                List<DeviceItemShow> deviceSort = EntryPoint.vmDeviceMonitor.DeviceCollection.OrderByDescending(x => x.IsOnline).ThenBy(y => y.Device_Info).ToList();
                List<string> deviceInfoList = deviceSort.Select(p => p.Device_Info).ToList();

                bool isNeedSort = false;
                // The target order is compared with the last applied one, so the collection is
                // only moved when the order has actually changed.
                if (deviceInfoList_Last.Count == deviceInfoList.Count)
                {
                    for (int i = 0; i < deviceInfoList.Count; i++)
                    {
                        if (!deviceInfoList_Last[i].Equals(deviceInfoList[i]))
                        {
                            isNeedSort = true; break;
                        }
                    }
                }
                else
                {
                    isNeedSort = true;
                }

                if (!isNeedSort) { return; }

                int newSelectIndex = -1;
                string theChoosenOne = string.Empty;
                if (EntryPoint.vmDeviceMonitor.DeviceSelectIndex >= 0)
                {
                    // The selected device is recorded by Device_Info before any Move, because the
                    // moves change what the old index points to.
                    theChoosenOne = EntryPoint.vmDeviceMonitor.DeviceCollection[EntryPoint.vmDeviceMonitor.DeviceSelectIndex].Device_Info;
                }

                for (int i = 0; i < deviceSort.Count(); i++)
                {
                    // Each pass moves sorted item i from its current position into slot i. Slots
                    // 0..i-1 are already final, so after the loop the collection matches
                    // deviceSort.
                    EntryPoint.vmDeviceMonitor.DeviceCollection.Move(EntryPoint.vmDeviceMonitor.DeviceCollection.IndexOf(deviceSort[i]), i);
                    if (!string.IsNullOrWhiteSpace(theChoosenOne) && theChoosenOne.Equals(deviceSort[i].Device_Info))
                    {
                        newSelectIndex = i;
                    }
                }
                // Recorded only after the moves succeed, so a failed reorder is retried on the
                // next pass.
                deviceInfoList_Last = deviceSort.Select(p => p.Device_Info).ToList();
                // Set to -1 when the previously selected device is no longer in the list.
                EntryPoint.vmDeviceMonitor.DeviceSelectIndex = newSelectIndex;
                // This list is ordered by Device_Info alone, not online-first like the page list.
                EntryPoint.vmRoot.DeviceInfoLst = EntryPoint.vmDeviceMonitor.DeviceCollection.OrderBy(x => x.Device_Info).Select(o => o.Device_Info).ToList();
            }
            catch (Exception ex)
            {
                Logger.WriteSysErr("Page_DeviceMonitor.SortByIsOnlineEx：" + ex.Message);
            }
        }

        /// <summary>
        /// 控制按钮是否可用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanKTare(object obj)
        {
            // One flag serves every row, so while one tare request is pending the tare command is
            // disabled for all devices.
            return !EntryPoint.vmDeviceMonitor.IsDoingKTare;
        }
        /// <summary>
        /// KTare去皮
        /// </summary>
        /// <param name="obj"></param>
        public void DoKTare(object obj)
        {
            DeviceItemShow device = obj as DeviceItemShow;
            if (device == null) { return; }

            // Without the Run-table RID the server request has no record to target, so the user is
            // told and nothing is sent.
            if (string.IsNullOrWhiteSpace(device.RID_SyncRun))
            {
                MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnKTare_err_NoRid"].ToString(), device.Device_Info));
                return;
            }
            // Set on the UI thread before the request thread starts and cleared back on the UI
            // thread when the response arrives, so the button stays disabled for the whole round
            // trip.
            EntryPoint.vmDeviceMonitor.IsDoingKTare = true;
            new Thread(() =>
            {
                RespnsBase<string> resDo = EntryPoint.serverHelper.PostSetSyncRunItems(new RequestSetSyncRun
                {
                    ExtendList = new List<DeviceInfoRunSet>{
                        new DeviceInfoRunSet
                        {
                            // ChangeList names the single field the server should apply from this
                            // DeviceInfoRunSet; here that is KTare.
                            ChangeList = new List<string>{ "KTare" }, 
                            RID= device.RID_SyncRun, 
                            KTare = true
                        }
                    }
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                this.Dispatcher.Invoke(new Action(() =>
                {
                    EntryPoint.vmDeviceMonitor.IsDoingKTare = false;
                    // A null response is reported with the timeout message; otherwise the server's
                    // Success flag picks the success or server-message text.
                    if (resDo == null)
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnKTare_err_TimeOut"].ToString(), device.Device_Info));
                        return;
                    }
                    if (resDo.Success)
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnKTare_success"].ToString(), device.Device_Info));
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnKTare_err_ServerMsg"].ToString(), device.Device_Info, resDo.Message));
                    }
                }));
            }) { IsBackground = true }.Start();
        }//KTare去皮(使当前毛重归零)

        /// <summary>
        /// 控制按钮是否可用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanSetZero(object obj)
        {
            // Shares the pattern of CanKTare: one page-wide flag blocks zeroing on every device
            // while a zero request is pending.
            return !EntryPoint.vmDeviceMonitor.IsDoingSetZero;
        }
        /// <summary>
        /// SetZero 置零
        /// </summary>
        /// <param name="obj"></param>
        public void DoSetZero(object obj)
        {
            DeviceItemShow device = obj as DeviceItemShow;
            if (device == null) { return; }

            if (string.IsNullOrWhiteSpace(device.RID_SyncRun))
            {
                MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnSetZero_err_NoRid"].ToString(), device.Device_Info));
                return;
            }
            // The flag is set before the thread starts and cleared in the Dispatcher callback
            // below.
            EntryPoint.vmDeviceMonitor.IsDoingSetZero = true;
            new Thread(() =>
            {
                RespnsBase<string> resDo = EntryPoint.serverHelper.PostSetSyncRunItems(new RequestSetSyncRun
                {
                    ExtendList = new List<DeviceInfoRunSet>{
                        new DeviceInfoRunSet
                        {
                            // Only the SetZero field is named in ChangeList.
                            ChangeList = new List<string>{ "SetZero" }, 
                            RID= device.RID_SyncRun, 
                            SetZero = true
                        }
                    }
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                this.Dispatcher.Invoke(new Action(() =>{
                    EntryPoint.vmDeviceMonitor.IsDoingSetZero = false;
                    if (resDo == null)
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnSetZero_err_TimeOut"].ToString(), device.Device_Info));
                        return;
                    }
                    if (resDo.Success)
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnSetZero_success"].ToString(), device.Device_Info));
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_lstDeviceBtnSetZero_err_ServerMsg"].ToString(), device.Device_Info, resDo.Message));
                    }
                }));
            }) { IsBackground = true }.Start();
        }//SetZero 置零 表示当前重量从新设置为零

        /// <summary>
        /// 控制按钮是否可用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanChoose(object obj)
        {
            return !EntryPoint.vmDeviceMonitor.IsDoingChoose;
        }
        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="obj"></param>
        public void DoChoose(object obj)
        {
            // Locating runs synchronously on the UI thread, so the flag is set and cleared within
            // this one call.
            EntryPoint.vmDeviceMonitor.IsDoingChoose = true;
            DeviceLocate(txDeviceInfo.Text.Trim());
            EntryPoint.vmDeviceMonitor.IsDoingChoose = false;
        }

        private void BtnShowFilter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EntryPoint.vmDeviceMonitor.ShowFilter = !EntryPoint.vmDeviceMonitor.ShowFilter;
            // The button text shows the opposite action: the "hide" text while the filter is open,
            // the "show" text while it is closed.
            EntryPoint.vmDeviceMonitor.FilterBtnContent = EntryPoint.vmDeviceMonitor.ShowFilter ? Application.Current.Resources["winMain_lstDeviceFilterBtnContent_Hid"].ToString() : Application.Current.Resources["winMain_lstDeviceFilterBtnContent_Show"].ToString();
            if (EntryPoint.vmDeviceMonitor.ShowFilter)
            {
                // The company list is reloaded only when the filter panel is being opened.
                this.UpdateCorpList();
            }
        }
        private void Rdb_ShowAll_Click(object sender, RoutedEventArgs e)
        {
            // None of the filter handlers touch DeviceCollection; Show is recomputed on the next
            // Local pass.
            deviceShowType = DeviceShowTypeEnum.All;
        }
        private void Rdb_ShowOnline_Click(object sender, RoutedEventArgs e)
        {
            deviceShowType = DeviceShowTypeEnum.OnLine;
        }
        private void Rdb_ShowOffline_Click(object sender, RoutedEventArgs e)
        {
            deviceShowType = DeviceShowTypeEnum.OffLine;
        }
        private void TxDeviceInfo_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the Enter key triggers a search.
            if (e.Key != Key.Return) { return; }
            DeviceLocate(txDeviceInfo.Text.Trim());
        }
        private void TxDeviceInfo_GotFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txDeviceInfo.Text))
            {
                // With an empty box, the suggestion list is filled with the Device_Info of every
                // currently visible device.
                EntryPoint.vmDeviceMonitor.ShowAllDeviceInfosAvailable = EntryPoint.vmDeviceMonitor.DeviceCollection.Where(o => o.Show == true).Select(p => p.Device_Info).ToList();
            }
        }
        private void DeviceLocate(string device_info)
        {
            if (string.IsNullOrWhiteSpace(device_info)) { return; }
            // The match must be exact and case-sensitive, and the device must be visible. Hidden
            // or unknown devices leave the selection unchanged.
            if (!EntryPoint.vmDeviceMonitor.DeviceCollection.Any(o => o.Device_Info.Equals(device_info) && o.Show == true)) { return; }
            // Called from UI event handlers, so Dispatcher.Invoke runs the block straight away on
            // the same thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DeviceItemShow theOne = EntryPoint.vmDeviceMonitor.DeviceCollection.Where(o => o.Device_Info.Equals(device_info) && o.Show == true).First();
                this.lst_deviceList.SelectedItem = theOne;
                this.lst_deviceList.ScrollIntoView(theOne);
            }));
        }

        private void LvInputDeviceInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a suggestion locates whatever text the box holds at that moment.
            DeviceLocate(txDeviceInfo.Text.Trim());
        }

        private void UpdateCorpList()
        {
            new Thread(() =>
            {
                // The request runs on its own background thread; the Dispatcher block below
                // applies the result on the UI thread.
                RespnsBase<List<CorpItem>> res = EntryPoint.serverHelper.PostGetCorps(new RequestSQLBase { SQL = string.Empty }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                if (res != null && res.Data != null)
                {
                    // Companies are sorted by CorpKey, and the list returned by CopyHelper.Copy
                    // replaces res.Data.
                    res.Data = CopyHelper.Copy(res.Data.OrderBy(o => o.CorpKey).ToList());
                }
                // On failure, or on an empty company list, CorpCollection keeps its previous
                // contents.
                if (res != null && res.Success && res.Data != null && res.Data.Count > 0)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The old index is captured before the collection is cleared so that the
                        // selection can be restored afterwards.
                        int corpSelectIndex_Old = EntryPoint.vmDeviceMonitor.CorpSelectIndex;
                        EntryPoint.vmDeviceMonitor.CorpCollection.Clear();
                        EntryPoint.vmDeviceMonitor.CorpCollection.Add(new CorpItem() { CorpKey = flagAllCorp, CorpNameCn = Application.Current.Resources["RecordType_All"].ToString() });
                        foreach (CorpItem corp in res.Data)
                        {
                            // A company is listed only when at least one device in
                            // DeviceCollection carries its CorpKey.
                            if (EntryPoint.vmDeviceMonitor.DeviceCollection.Any(o => !string.IsNullOrWhiteSpace(o.CorpKey) && o.CorpKey.Equals(corp.CorpKey)))
                            {
                                EntryPoint.vmDeviceMonitor.CorpCollection.Add(corp);
                            }
                        }
                        // The numeric position is kept, not the company key. For example, an old
                        // index of 3 survives only if the new list has at least 4 entries;
                        // otherwise the selection falls back to the "all" entry.
                        if (corpSelectIndex_Old < EntryPoint.vmDeviceMonitor.CorpCollection.Count)
                        {
                            EntryPoint.vmDeviceMonitor.CorpSelectIndex = corpSelectIndex_Old;
                        }
                        else
                        {
                            EntryPoint.vmDeviceMonitor.CorpSelectIndex = 0;
                        }
                    }));
                }
            }) { IsBackground = true }.Start();
        }
    }
}
