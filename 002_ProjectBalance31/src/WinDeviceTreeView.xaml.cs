/*
 * Loads companies and devices from the server on a background thread, merges them into one flat
 * list of tree nodes, and builds a single-rooted tree from it by matching each node's ParentRID to
 * another node's RID. GetFinalSource makes the flat list, AddTreeViewRoot picks and adds the root,
 * and AddTreeViewItem attaches children recursively, all inside one Dispatcher call. Choosing a
 * device leaf stores it in EntryPoint.vmDevicesTreeView.DeviceSelected, which stays there after
 * the window closes.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;

namespace ProjectBalance31
{
    /// <summary>
    /// WinDeviceTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class WinDeviceTreeView
    {
        private const string RESTFUL_COMMON_KEY = "YOUR_RESTFUL_COMMON_KEY";

        public WinDeviceTreeView()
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
            // The view model is replaced on each load, so a selection made in an earlier opening
            // is dropped.
            EntryPoint.vmDevicesTreeView = new WinDevicesTreeViewModel();

            EntryPoint.vmDevicesTreeView.DeviceLst = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>();

            this.DataContext = EntryPoint.vmDevicesTreeView;

            //刷新设备树状图
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            //开启后台线程
            System.Threading.Thread subThread = new System.Threading.Thread(() =>
            {
                RespnsBase<List<CorpItem>> respsCorp = EntryPoint.serverHelper.PostGetCorps(new RequestSQLBase() { SQL = string.Empty },
                        EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, RESTFUL_COMMON_KEY);

                RespnsBase<List<DeviceItemWithCorpInfo>> respsDevice = EntryPoint.serverHelper.PostGetDevicesWithCorpInfo(new RequestSQLBase() { SQL = string.Empty },
                        EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, RESTFUL_COMMON_KEY);

                // A failed or null response becomes a null list here; with either list null,
                // GetFinalSource skips the parts that need it.
                List<DeviceTreeViewModel> tmpLst = GetFinalSource(
                    respsCorp != null && respsCorp.Success ? respsCorp.Data : null,
                    respsDevice != null && respsDevice.Success ? respsDevice.Data : null
                    );

                //更新
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //清除以前保存的数据
                    EntryPoint.vmDevicesTreeView.DeviceSelected = null;
                    // Clearing the collection, rather than replacing it, keeps the bound
                    // collection object the same.
                    EntryPoint.vmDevicesTreeView.DeviceLst.Clear();

                    string strRootRIDByReal = AddTreeViewRoot(tmpLst, EntryPoint.vmDevicesTreeView.DeviceLst);

                    // The tree stays empty when AddTreeViewRoot found no root, for example when
                    // both requests failed.
                    if (EntryPoint.vmDevicesTreeView.DeviceLst.Count > 0)
                    {
                        // Children are attached only under the one root, so entries whose parent
                        // chain does not reach it are not shown.
                        AddTreeViewItem(strRootRIDByReal, tmpLst, EntryPoint.vmDevicesTreeView.DeviceLst[0].Nodes);
                    }

                    //刷新完成
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Hidden;
                }));
            });

            subThread.IsBackground = true;
            subThread.Start();
            #endregion
        }

        #endregion

        #region ==============     Button Click    ==============

        private void TreeDeviceByCorp_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DeviceTreeViewModel item = e.NewValue as DeviceTreeViewModel;

            if (item == null) { return; }

            if (item.IsDeviceType)
            {
                //选取了末节点信息
                EntryPoint.vmDevicesTreeView.DeviceSelected = CopyHelper.Copy(item);
            }
            else
            {
                //重置选择
                EntryPoint.vmDevicesTreeView.DeviceSelected = null;
            }
        }

        private void BtnDeviceChoose_Click(object sender, RoutedEventArgs e)
        {
            // Closing is refused until a device leaf is selected; the selection is left on the
            // shared view model for the window's caller.
            if (EntryPoint.vmDevicesTreeView.DeviceSelected == null)
            {
                MessageBox.Show("请选择设备后再进行确认");
                return;
            }

            //选择关闭窗体
            this.Close();
        }

        private void BtnExitTreeDevice_Click(object sender, RoutedEventArgs e)
        {
            //选择关闭窗体
            this.Close();
        }
        #endregion

        #region ==============     TreeView All    ==============

        /// <summary>
        /// Returns device entries first, then company entries; the later tree code depends on this
        /// order.
        /// </summary>
        private List<DeviceTreeViewModel> GetFinalSource(List<CorpItem> corpSource, List<DeviceItemWithCorpInfo> devSource)
        {
            List<DeviceTreeViewModel> finalSource = new List<DeviceTreeViewModel>();

            #region Device ---> DeviceTreeViewModel
            if (devSource != null && devSource.Count > 0)
            {
                // Devices are ordered by RID and each gets the first company whose CorpKey
                // matches; a device with no matching company, or with no company list at all, is
                // left out.
                foreach (DeviceItemWithCorpInfo dev in devSource.OrderBy(o => o.RID).ToList<DeviceItemWithCorpInfo>())
                {
                    // Each device gets the first company with a matching CorpKey; a device with no
                    // match is skipped.
                    List<CorpItem> CorpInfo = corpSource == null ? new List<CorpItem>() : corpSource.Where(o => o.CorpKey == dev.CorpKey).ToList<CorpItem>();
                    if (CorpInfo.Count == 0) continue;

                    finalSource.Add(new DeviceTreeViewModel()
                    {
                        Device = CopyHelper.Copy(dev),
                        Corp = CopyHelper.Copy(CorpInfo[0])
                    });
                }
            }
            #endregion

            if (corpSource != null && corpSource.Count > 0)
            {
                // Company entries come in descending RID order and get an empty Nodes collection,
                // so AddTreeViewItem can descend into them; device entries get no Nodes here.
                foreach (CorpItem corpItem in corpSource.OrderByDescending(o => o.RID).ToList<CorpItem>())
                {
                    finalSource.Add(new DeviceTreeViewModel()
                    {
                        Corp = CopyHelper.Copy(corpItem),
                        IsBind = false,
                        Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>()
                    });
                }
            }

            return finalSource;
        }

        private string AddTreeViewRoot(List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {
            // The root is the first entry whose ParentRID matches no RID in the list; with entries
            // A (ParentRID X) and B (ParentRID A), A is chosen. Earlier entries win, so devices
            // are checked before companies.
            List<string> allRID = source.Select(p => p.RID).ToList();

            DeviceTreeViewModel root = source.Any(o => !allRID.Contains(o.ParentRID)) ?
                source.First(o => !allRID.Contains(o.ParentRID)) : null;

            // An empty source has no candidate, so null is returned and nothing is added.
            if (root == null) { return null; }

            // The root's Nodes is replaced with a new collection, so it can always take children.
            root.Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>();
            nodes.Add(root);

            return root.RID;
        }

        private void AddTreeViewItem(string ParentRID, List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {
            // Entries with a blank ParentRID are never attached as children.
            List<DeviceTreeViewModel> children = source.Where(o => !string.IsNullOrWhiteSpace(o.ParentRID) && o.ParentRID == ParentRID).ToList();

            if (children == null || children.Count == 0) { return; }

            foreach (DeviceTreeViewModel child in children)
            {
                // Skips any child whose RID is already in this collection, so the same RID is not
                // added twice under one parent.
                if (nodes.Where(o => o.RID == child.RID).ToList().Count <= 0)
                {
                    nodes.Add(child);
                }
            }

            //对子内容进行查找
            foreach (DeviceTreeViewModel child in nodes)
            {
                if (child.Nodes != null)
                {
                    AddTreeViewItem(child.RID, source, child.Nodes);
                }
            }
        }
        #endregion
    }
}
