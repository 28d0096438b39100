/*
 * Lets the user list, add, edit and delete cash device records held on a server, each tying a pay
 * account ID to a device description and a remark. Every server call runs on its own background
 * thread and returns to the UI thread through the Dispatcher. State is shared through
 * EntryPoint.vmCashDevice, which ModernWindow_Loaded creates; every other handler reads it, so
 * they depend on that handler having run first. The edit panel gridSelectParam, together with the
 * text on btnEditCashDevice, decides whether a submit adds or updates. Each successful add, update
 * or delete reloads the whole list from the server.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

namespace ProjectBalance31
{
    /// <summary>
    /// WinCashDevice.xaml 的交互逻辑
    /// </summary>
    public partial class WinCashDevice
    {
        /// <summary>
        /// Passed as the last argument of every server call in this window.
        /// </summary>
        private const string RESTFUL_COMMON_KEY = "YOUR_RESTFUL_COMMON_KEY";

        public WinCashDevice()
        {
            InitializeComponent();
        }

        #region ==============     Window Drag | Animation    ==============

        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e) { if (e.ChangedButton == MouseButton.Left) this.DragMove(); }

        #endregion

        #region ==============     Window Load and Render    ==============

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            #region 加载业务
            // Rebuilds the view model on every load, resetting the pay account popup, the command,
            // the device list and the grid selection before binding.
            EntryPoint.vmCashDevice = new WinCashDeviceViewModel();

            EntryPoint.vmCashDevice.PayAccountIDForSelected = string.Empty;
            EntryPoint.vmCashDevice.ShowAllPayAccountIDsAvailable = new List<string>();
            EntryPoint.vmCashDevice.IsDoingChoose = false;
            // The command's CanExecute is tied to IsDoingChoose, so the device picker cannot be
            // opened again while it is already open.
            EntryPoint.vmCashDevice.ChooseCMD = new RelayCommand(DoChoose, CanChoose);

            EntryPoint.vmCashDevice.CashDeviceLst = new System.Collections.ObjectModel.ObservableCollection<Entity.CashDevice>();
            // A value of -1 means no grid row is selected; the delete, update and row-change
            // handlers all test for it.
            EntryPoint.vmCashDevice.DataGridSelectIndex = -1;
            EntryPoint.vmCashDevice.DeviceLst = new System.Collections.ObjectModel.ObservableCollection<ViewModels.DeviceTreeViewModel>();

            // Binding happens before the first UpdateList, so the overlay and the later list
            // replacement are visible through the bound view model.
            this.DataContext = EntryPoint.vmCashDevice;

            UpdateList();
            #endregion
        }

        #endregion

        #region ==============     Button Click    ==============

        /// <summary>
        /// Returns while the panel is open, so the mode chosen on opening cannot be switched by the
        /// other button.
        /// </summary>
        private void BtnCreateCashDevice_Click(object sender, RoutedEventArgs e)
        {
            //判断是否处于新增编辑模式
            if (gridSelectParam.Visibility == Visibility.Visible) { return; }

            // This label is also the mode flag that BtnEditCashDevice_Click and
            // LvRecord_SelectedCellsChanged compare against, so the text must match theirs
            // exactly.
            btnEditCashDevice.Content = "添加";
            // Clears the form fields for a new entry.
            UpdateEditValue(0);

            gridSelectParam.Visibility = Visibility.Visible;
        }

        private void BtnUpdateCashDevice_Click(object sender, RoutedEventArgs e)
        {
            //判断是否处于新增编辑模式
            if (gridSelectParam.Visibility == Visibility.Visible) { return; }

            btnEditCashDevice.Content = "修改";
            // Fills the form from the selected row; with no row selected the fields keep whatever
            // they held before.
            UpdateEditValue(1);

            gridSelectParam.Visibility = Visibility.Visible;
        }

        private void BtnDeleteCashDevice_Click(object sender, RoutedEventArgs e)
        {
            // Deletion needs a selected row, since CashDeviceDelete indexes CashDeviceLst by
            // DataGridSelectIndex without checking it.
            if (EntryPoint.vmCashDevice.DataGridSelectIndex > -1)
            {
                if (MessageBox.Show("是否确认删除？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    CashDeviceDelete();
                }
            }
        }

        private void BtnUpdateList_Click(object sender, RoutedEventArgs e)
        {
            UpdateList();
        }

        private void BtnEditCashDevice_Click(object sender, RoutedEventArgs e)
        {
            // The button text set when the panel was opened picks the action; any text other than
            // "添加" leads to an update.
            if (btnEditCashDevice.Content.ToString() == "添加")
            {
                // The panel stays open after a submit; only BtnExitEdit_Click hides it.
                CashDeviceAdd();
            }
            else
            {
                CashDeviceUpdate();
            }
        }

        private void BtnExitEdit_Click(object sender, RoutedEventArgs e)
        {
            if (gridSelectParam.Visibility == Visibility.Visible)
            {
                gridSelectParam.Visibility = Visibility.Hidden;
            }
        }

        private void LvRecord_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Refills the form only in update mode, so choosing a different row while editing
            // switches the edit to that row; in add mode the typed values are kept.
            if (EntryPoint.vmCashDevice.DataGridSelectIndex > -1
                && gridSelectParam.Visibility == Visibility.Visible
                && btnEditCashDevice.Content.ToString() == "修改")
            {
                EntryPoint.vmCashDevice.PayAccountID = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].SettingCode;
                EntryPoint.vmCashDevice.DeviceInfo = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].Device_Info;
                EntryPoint.vmCashDevice.Remark = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].Remark;
            }
        }

        private void BtnCloseDeviceChoose_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #region ==============     Filter For Pay Account ID    ==============

        private void TxPayAccountID_GotFocus(object sender, RoutedEventArgs e)
        {
            // With an empty box the popup lists every pay account ID from EntryPoint.vmRoot; with
            // text typed, the view model's CanShowPayAccountIDForSelected decides whether it
            // opens.
            if (string.IsNullOrWhiteSpace(txPayAccountID.Text))
            {
                //显示全部
                EntryPoint.vmCashDevice.ShowAllPayAccountIDsAvailable = EntryPoint.vmRoot.PayAccountIDLst;

                if (!popup_payAccountIdForSelect.IsOpen)
                {
                    popup_payAccountIdForSelect.IsOpen = true;
                }
            }
            else
            {
                popup_payAccountIdForSelect.IsOpen = EntryPoint.vmCashDevice.CanShowPayAccountIDForSelected;
            }
        }

        private void LvPayAccountID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //是否需要显示弹出窗
            if (popup_payAccountIdForSelect.IsOpen)
            {
                // The popup closes on any selection change, even when the new selection is blank.
                popup_payAccountIdForSelect.IsOpen = false;
            }

            // A blank selection leaves the typed PayAccountID as it was.
            if (!string.IsNullOrWhiteSpace(EntryPoint.vmCashDevice.PayAccountIDForSelected))
            {
                EntryPoint.vmCashDevice.PayAccountID = EntryPoint.vmCashDevice.PayAccountIDForSelected;
            }
        }

        #endregion

        #region ==============     设备树形分组    ==============

        private void TreeDeviceByCorp_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DeviceTreeViewModel item = e.NewValue as DeviceTreeViewModel;

            if (item == null) { return; }

            // Only device leaves count as a choice; selecting a company node clears
            // DeviceSelected.
            if (item.IsDeviceType)
            {
                //选取了末节点信息
                EntryPoint.vmCashDevice.DeviceSelected = CopyHelper.Copy(item);
            }
            else
            {
                //重置选择
                EntryPoint.vmCashDevice.DeviceSelected = null;
            }
        }

        #endregion

        #endregion

        #region ==============     数据来源端更新    ==============

        /// <summary>
        /// Sends an empty SQL request and replaces the grid source with the result; callers on
        /// other threads must reach it through the Dispatcher, because it first touches UI
        /// elements.
        /// </summary>
        private void UpdateList()
        {
            // The waiting overlay is shown on the UI thread before the thread starts and is hidden
            // in both outcomes below.
            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;

            //开启后台线程
            Thread subThread = new Thread(() =>
            {
                RespnsBase<List<CashDevice>> respnsCashDeviceLst = EntryPoint.serverHelper.PostGetCashDevices(
                    new RequestSQLBase() { SQL = string.Empty },
                    EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond,
                       RESTFUL_COMMON_KEY);

                // A failed response leaves the old list in place and only hides the overlay; an
                // empty list, such as after the last device was deleted, empties the grid.
                if (respnsCashDeviceLst != null && respnsCashDeviceLst.Success && respnsCashDeviceLst.Data != null)
                {
                    // Numbers rows by their position in the response, starting at 1; three devices
                    // get IDs 1, 2 and 3, whatever IDs the server sent.
                    for (int i = 0, j = respnsCashDeviceLst.Data.Count; i < j; i++)
                    {
                        respnsCashDeviceLst.Data[i].ID = i + 1;
                    }

                    //更新业务数据源
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Assigns a new collection instead of changing the old one, and runs
                        // inside Dispatcher.Invoke because WPF UI objects may only be touched on
                        // their own thread.
                        EntryPoint.vmCashDevice.CashDeviceLst = new System.Collections.ObjectModel.ObservableCollection<CashDevice>(respnsCashDeviceLst.Data);

                        uiWaitingRing.IsActive = false;
                        uiWaitingGrid.Visibility = Visibility.Hidden;
                    })
                    );
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        uiWaitingRing.IsActive = false;
                        uiWaitingGrid.Visibility = Visibility.Hidden;
                    })
                    );
                }
                });

            // A background thread does not keep the process alive, so closing the app during a
            // slow request does not wait for it.
            subThread.IsBackground = true;
            subThread.Start();
        }

        /// <param name="type">
        /// 0 = 添加
        /// 1 = 编辑前填入内容
        /// </param>
        private void UpdateEditValue(int type)
        {
            // Any type other than 0 is treated as the edit case.
            if (type == 0)
            {
                EntryPoint.vmCashDevice.PayAccountID = string.Empty;
                EntryPoint.vmCashDevice.DeviceInfo = string.Empty;
                EntryPoint.vmCashDevice.Remark = string.Empty;
            }
            else
            {
                if (EntryPoint.vmCashDevice.DataGridSelectIndex > -1)
                {
                    EntryPoint.vmCashDevice.PayAccountID = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].SettingCode;
                    EntryPoint.vmCashDevice.DeviceInfo = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].Device_Info;
                    EntryPoint.vmCashDevice.Remark = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].Remark;
                }
            }
        }
        #endregion

        #region ==============     后台业务逻辑（综合）    ==============

        #region ==============     Command    ==============

        private bool CanChoose(object obj)
        {
            // False while the device picker dialog is open.
            return !EntryPoint.vmCashDevice.IsDoingChoose;
        }

        public void DoChoose(object obj)
        {
            // The flag is set before ShowDialog blocks and cleared after the dialog closes, which
            // keeps ChooseCMD disabled for the whole time the dialog is up.
            EntryPoint.vmCashDevice.IsDoingChoose = true;

            //打开设备树形图
            WinTreeViewDevicesByCorp win = new WinTreeViewDevicesByCorp();
            win.ShowDialog();

            EntryPoint.vmCashDevice.IsDoingChoose = false;
        }

        #endregion

        #region ==============     子单元    ==============

        private void CashDeviceAdd()
        {
            //基本检查
            if (string.IsNullOrWhiteSpace(EntryPoint.vmCashDevice.PayAccountID))
            {
                MessageBox.Show("请输入支付账户ID");
                return;
            }

            if (string.IsNullOrWhiteSpace(EntryPoint.vmCashDevice.DeviceInfo))
            {
                MessageBox.Show("请选择仪表设备");
                return;
            }

            // RID is sent empty; the record's identity comes from the server's reply, which this
            // method only checks for presence.
            RequestCashDeviceAdd request = new RequestCashDeviceAdd()
            {
                RID = string.Empty,
                SettingRID = EntryPoint.vmCashDevice.PayAccountID,
                Device_Info = EntryPoint.vmCashDevice.DeviceInfo,
                Remark = EntryPoint.vmCashDevice.Remark
            };

            //开启后台线程
            Thread subThread = new Thread(() =>
            {
                RespnsBase<CashDevice> respnsCash = EntryPoint.serverHelper.PostCashDeviceAddItem(request,
                    EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond,
                    RESTFUL_COMMON_KEY);

                // A reload happens only when the reply succeeds and carries data; otherwise
                // nothing is shown and the grid keeps its current rows.
                if (respnsCash != null && respnsCash.Success && respnsCash.Data != null)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // UpdateList is called on the UI thread because it shows the waiting
                        // overlay before starting its own thread.
                        UpdateList();
                    })
                    );
                }
                });

            subThread.IsBackground = true;
            subThread.Start();
        }

        private void CashDeviceUpdate()
        {
            // The selected row is copied before validation, so without a selected row nothing
            // happens, as with delete; the form values then override the copied fields.
            if (EntryPoint.vmCashDevice.DataGridSelectIndex < 0) { return; }
            // Builds the request from the selected row with CopyHelper.CopyEx, so fields the form
            // does not edit are taken from that row.
            RequestCashDeviceUpdate request = CopyHelper.CopyEx<RequestCashDeviceUpdate, CashDevice>(
                EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex]);

            //基本检查
            if (string.IsNullOrWhiteSpace(EntryPoint.vmCashDevice.PayAccountID))
            {
                MessageBox.Show("请输入支付账户ID");
                return;
            }

            if (string.IsNullOrWhiteSpace(EntryPoint.vmCashDevice.DeviceInfo))
            {
                MessageBox.Show("请选择仪表设备");
                return;
            }

            // Form values override the fields copied from the row; SettingRID takes the value that
            // the grid shows as SettingCode.
            request.SettingRID = EntryPoint.vmCashDevice.PayAccountID;
            request.Device_Info = EntryPoint.vmCashDevice.DeviceInfo;
            request.Remark = EntryPoint.vmCashDevice.Remark;

            //开启后台线程
            Thread subThread = new Thread(() =>
            {
                RespnsBase<CashDevice> respnsBc = EntryPoint.serverHelper.PostCashDeviceUpdateItem(request,
                    EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond,
                    RESTFUL_COMMON_KEY);

                // As with add, a failed reply leaves the grid unchanged and shows no message.
                if (respnsBc != null && respnsBc.Success && respnsBc.Data != null)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UpdateList();
                    })
                    );
                }
            });

            subThread.IsBackground = true;
            subThread.Start();
        }

        private void CashDeviceDelete()
        {
            //获取已选中的内容
            string RID = EntryPoint.vmCashDevice.CashDeviceLst[EntryPoint.vmCashDevice.DataGridSelectIndex].RID;

            //开启后台线程
            Thread subThread = new Thread(() =>
            {
                // The request carries a list that here always holds exactly one RID.
                RespnsBase<object> respnsBc = EntryPoint.serverHelper.PostCashDeviceDeleteItem(new RequestCashDeviceDelete()
                {
                    ExtendList = new List<CashDeviceDelete>() { new CashDeviceDelete() { RID = RID } }
                },
                        EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond,
                        RESTFUL_COMMON_KEY);

                // Unlike add and update, a delete needs only Success to trigger a reload, since
                // its reply data is not used.
                if (respnsBc != null && respnsBc.Success)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UpdateList();
                    })
                    );
                }
            });

            subThread.IsBackground = true;
            subThread.Start();
        }

        #endregion
        #endregion
    }
}
