/*
 * Shows companies and their devices as a tree and lets the user pick one device, working on the
 * shared EntryPoint.vmCashDevice. On load a background thread requests the company list and the
 * device list from the server and turns them into one flat list of DeviceTreeViewModel entries.
 * Then, on the UI thread, it clears DeviceLst, adds a root entry and attaches children recursively
 * by matching ParentRID to RID. Picking a device node sets DeviceSelected, and confirming copies
 * that device's Device_Info into vmCashDevice.DeviceInfo before closing.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinTreeViewDevicesByCorp.xaml 的交互逻辑
    /// </summary>
    public partial class WinTreeViewDevicesByCorp : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        public WinTreeViewDevicesByCorp()
        {
            InitializeComponent();
        }

        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Bound to the shared view model before loading, so the tree shows DeviceLst as it is
            // filled.
            this.DataContext = EntryPoint.vmCashDevice;

            // The waiting overlay stays up until the dispatcher callback at the end of the load
            // hides it.
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            System.Threading.Thread loadThread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                // The two requests run one after the other on the background thread; a null or
                // unsuccessful response is passed on as a null list.
                var rtnCorp = EntryPoint.serverHelper.PostGetCorps(new RequestSQLBase()
                               {
                                   SQL = string.Empty
                               },
                               EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_APP_KEY");

                var rtnDev = EntryPoint.serverHelper.PostGetDevicesWithCorpInfo(new RequestSQLBase()
                             {
                                 SQL = string.Empty
                             }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_APP_KEY");

                List<DeviceTreeViewModel> tmpLst = GetFinalSource(rtnCorp != null && rtnCorp.Success ? rtnCorp.Data : null,
                                                       rtnDev != null && rtnDev.Success ? rtnDev.Data : null);

                // DeviceLst and the overlay controls are bound to the UI, so they are changed
                // through the window's Dispatcher rather than on the loader thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The selection and the old tree are cleared first, so a reload does not keep
                    // stale or doubled nodes.
                    EntryPoint.vmCashDevice.DeviceSelected = null;
                    EntryPoint.vmCashDevice.DeviceLst.Clear();

                    string rootRID = AddTreeViewRoot(tmpLst, EntryPoint.vmCashDevice.DeviceLst);

                    // When AddTreeViewRoot finds no root, for example because both requests failed
                    // and the list is empty, DeviceLst stays empty and the tree is blank.
                    if (EntryPoint.vmCashDevice.DeviceLst.Count > 0)
                    {
                        AddTreeViewItem(rootRID, tmpLst, EntryPoint.vmCashDevice.DeviceLst[0].Nodes);
                    }

                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                }));
            }));

            loadThread.IsBackground = true;
            loadThread.Start();
        }

        private void TreeDeviceByCorp_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null value, or one that is not a DeviceTreeViewModel, leaves DeviceSelected as it
            // is.
            DeviceTreeViewModel selected = e.NewValue as DeviceTreeViewModel;
            if (selected == null) return;

            // Only device nodes can be chosen; selecting a company node clears DeviceSelected, so
            // confirming then shows the prompt.
            if (selected.IsDeviceType)
            {
                EntryPoint.vmCashDevice.DeviceSelected = CopyHelper.Copy<DeviceTreeViewModel>(selected);
            }
            else
            {
                EntryPoint.vmCashDevice.DeviceSelected = null;
            }
        }

        private void BtnDeviceChoose_Click(object sender, RoutedEventArgs e)
        {
            if (EntryPoint.vmCashDevice.DeviceSelected == null)
            {
                MessageBox.Show("请选择设备后再进行确认");
                return;
            }

            // Only Device_Info is handed back, through the shared view model; the window closes
            // without setting DialogResult.
            EntryPoint.vmCashDevice.DeviceInfo = EntryPoint.vmCashDevice.DeviceSelected.Device.Device_Info;

            this.Close();
        }

        private void BtnExitTreeDevice_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Device entries come first, in ascending RID order, each paired with the first company
        /// whose CorpKey matches. Company entries follow in descending RID order, each with an
        /// empty Nodes collection. For example, two companies and three devices, one of them with
        /// an unknown CorpKey, give 2 device entries plus 2 company entries. Only the company
        /// entries get a Nodes collection here.
        /// </summary>
        private List<DeviceTreeViewModel> GetFinalSource(List<Entity.CorpItem> corpSource, List<Entity.DeviceItemWithCorpInfo> devSource)
        {
            List<DeviceTreeViewModel> rtn = new List<DeviceTreeViewModel>();
            if (devSource != null && devSource.Count > 0)
            {
                foreach (var dev in devSource.OrderBy(o => o.RID).ToList())
                {
                    // IsBind is true when any entry in CashDeviceLst has the same Device_Info as
                    // this device.
                    bool tmpIsBind = EntryPoint.vmCashDevice.CashDeviceLst.Any(o => o.Device_Info == dev.Device_Info);
                    // A device with no matching company, or with no company list at all, is left
                    // out.
                    var tmpCorp = corpSource == null ? new List<CorpItem>() : corpSource.Where(o => o.CorpKey == dev.CorpKey).ToList();
                    if (tmpCorp.Count == 0) continue;

                    rtn.Add(new DeviceTreeViewModel()
                    {
                        Device = CopyHelper.Copy<Entity.DeviceItemWithCorpInfo>(dev),
                        Corp = CopyHelper.Copy<CorpItem>(tmpCorp[0]),
                        IsBind = tmpIsBind
                    });
                }
            }

            if (corpSource != null && corpSource.Count > 0)
            {
                foreach (var corp in corpSource.OrderByDescending(o => o.RID).ToList())
                {
                    rtn.Add(new DeviceTreeViewModel()
                    {
                        Corp = CopyHelper.Copy<CorpItem>(corp),
                        IsBind = false,
                        Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>()
                    });
                }
            }

            return rtn;
        }

        /// <summary>
        /// The root is the first entry whose ParentRID equals no RID in the list. It gets a fresh
        /// Nodes collection, is added to nodes, and its RID is returned; with no such entry nothing
        /// is added and null is returned.
        /// </summary>
        private string AddTreeViewRoot(List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {
            List<string> allRID = source.Select(p => p.RID).ToList();
            var root = source.Any(o => !allRID.Contains(o.ParentRID)) ? source.First(o => !allRID.Contains(o.ParentRID)) : null;
            if (root == null) return null;

            root.Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>();
            nodes.Add(root);

            return root.RID;
        }

        private void AddTreeViewItem(string ParentRID, List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {
            // Entries with a blank ParentRID never count as children, so they can appear only as
            // the root.
            List<DeviceTreeViewModel> childOf = source.Where(o => (!string.IsNullOrWhiteSpace(o.ParentRID) && o.ParentRID == ParentRID)).ToList();

            if (childOf == null || childOf.Count == 0) return;

            foreach (var child in childOf)
            {
                // An entry already in nodes with the same RID is not added twice.
                if (nodes.Where(o => o.RID == child.RID).ToList().Count <= 0)
                {
                    nodes.Add(child);
                }
            }

            // Descends into each node of this level that has a Nodes collection, which
            // GetFinalSource gives to company entries, so the tree grows one ParentRID level per
            // call.
            foreach (var child in nodes)
            {
                if (child.Nodes != null)
                {
                    AddTreeViewItem(child.RID, source, child.Nodes);
                }
            }
        }
    }
}
