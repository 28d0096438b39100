/*
 * Shows companies and their devices as one tree in a WPF user control, and lets the user move a
 * selected device to another company or delete it. Each server call runs on a background thread
 * while a waiting overlay is shown, and its result is applied on the UI thread through
 * Dispatcher.Invoke. RefreshTree fetches companies and devices, GetFinalSource merges them into
 * one flat node list, AddTreeViewRoot picks the root and AddTreeViewItem attaches descendants
 * recursively. The page's view model lives in EntryPoint.vmManageDevice: tree selection writes it
 * and the button handlers read it, so UserControl_Loaded must run before any of them.
 */
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Interaction logic for Page_ManageDevice.xaml
    /// </summary>
    public partial class Page_ManageDevice : UserControl
    {
        public Page_ManageDevice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every load and replaces the shared view model each time, so the device and
        /// company selections from an earlier visit are dropped. Delete permission is taken from
        /// EntryPoint.isGalsaviaLv before binding.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmManageDevice = new Page_ManageDeviceViewModel();
            EntryPoint.vmManageDevice.DeviceLst = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>();
            EntryPoint.vmManageDevice.DeviceSelected = null;
            EntryPoint.vmManageDevice.CorpSelected = null;

            //判断权限
            EntryPoint.vmManageDevice.CanDeleteDevice = EntryPoint.isGalsaviaLv;

            // Binding happens before RefreshTree so the tree control is already attached to
            // DeviceLst when the background load fills it.
            this.DataContext = EntryPoint.vmManageDevice;

            this.RefreshTree();
        }

        private void TreeDevice_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null or non-DeviceTreeViewModel item is ignored, so clearing the selection keeps
            // the last stored choices.
            DeviceTreeViewModel node = e.NewValue as DeviceTreeViewModel;
            if (node == null) return;

            // Device and company selections are kept in separate properties. Picking a device
            // leaves the earlier company choice in place, which is what lets the transfer button
            // use one of each.
            if (node.IsDeviceType)
            {
                // Stores what CopyHelper.Copy returns for the node, not the node reference held by
                // the tree.
                EntryPoint.vmManageDevice.DeviceSelected = CommonUtility.CopyHelper.Copy(node);
            }
            else
            {
                EntryPoint.vmManageDevice.CorpSelected = CommonUtility.CopyHelper.Copy(node);
            }
        }

        /// <summary>
        /// Both requests run one after the other on the same worker thread. The overlay stays
        /// visible until the tree has been rebuilt on the UI thread.
        /// </summary>
        private void RefreshTree()
        { 
            //显示子等待框
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                //获取所有企业
                var resCorp = EntryPoint.serverHelper.PostGetCorps
                  (
                      new RequestSQLBase { SQL = string.Empty },
                      EntryPoint.AppSetting.FullServerUrl,
                      EntryPoint.AppSetting.Server_TimeOutSecond,
                      EntryPoint.GalsaviaProductKeyNumberString
                  );

                //获取所有设备
                var resDev = EntryPoint.serverHelper.PostGetDevicesWithCorpInfo
                  (
                      new RequestSQLBase { SQL = string.Empty },
                      EntryPoint.AppSetting.FullServerUrl,
                      EntryPoint.AppSetting.Server_TimeOutSecond,
                      EntryPoint.GalsaviaProductKeyNumberString
                  );

                // A null or unsuccessful response is passed on as a null list. With no company
                // data every device is dropped as well, so the tree comes out empty.
                List<DeviceTreeViewModel> tmpLst = GetFinalSource((resCorp != null && resCorp.Success) ? resCorp.Data : null, (resDev != null && resDev.Success) ? resDev.Data : null);
           
                // DeviceLst is bound to the UI, so it is cleared and refilled only on the
                // dispatcher thread.
                this.Dispatcher.Invoke(new Action(() => 
                {
                    EntryPoint.vmManageDevice.DeviceLst.Clear();
                    string strRoot = AddTreeViewRoot(tmpLst, EntryPoint.vmManageDevice.DeviceLst);
                    // No root is found when the list is empty or when every node's ParentRID
                    // matches some node's RID, and the tree is then left empty.
                    if (!string.IsNullOrWhiteSpace(strRoot))
                    {
                        // Index 0 is the root that AddTreeViewRoot just added to the freshly
                        // cleared collection.
                        AddTreeViewItem(strRoot, tmpLst, EntryPoint.vmManageDevice.DeviceLst[0].Nodes);
                    }
                    
                    //隐藏子等待框
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                }));
            }
            ));
            // Being a background thread, a pending request does not keep the process alive when
            // the application exits.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 获取最终数据源
        /// </summary>
        /// <param name="corpSource"></param>
        /// <param name="devSource"></param>
        /// <returns></returns>
        private List<DeviceTreeViewModel> GetFinalSource(List<CorpItem> corpSource, List<DeviceItemWithCorpInfo> devSource)
        {
            // Device nodes are added first, in ascending RID order, then company nodes in
            // descending RID order. AddTreeViewRoot and AddTreeViewItem depend on this order.
            List<DeviceTreeViewModel> tmpLst = new List<DeviceTreeViewModel>();
          
            //设备数据
            if (devSource != null && devSource.Count > 0)
            {
                List<DeviceItemWithCorpInfo> tmpDevSrc = devSource.OrderBy(o => o.RID).ToList();
                foreach (DeviceItemWithCorpInfo dev in tmpDevSrc)
                {
                    // A device whose CorpKey matches no company is skipped. If two companies share
                    // the key, the first one in corpSource order is used.
                    List<CorpItem> tmpCorp = corpSource == null ? new List<CorpItem>() : corpSource.Where(o => o.CorpKey == dev.CorpKey).ToList();
                    if (tmpCorp.Count == 0) continue;
                    // Writes the company RID back onto the input item itself, before it is passed
                    // to CopyHelper.Copy.
                    dev.CorpRID = tmpCorp[0].RID;
                    tmpLst.Add(new DeviceTreeViewModel()
                    {
                        Device = CommonUtility.CopyHelper.Copy<DeviceItemWithCorpInfo>(dev),
                        Corp = CommonUtility.CopyHelper.Copy<CorpItem>(tmpCorp[0])
                    });
                }
            }
            //再添加企业
            if (corpSource != null && corpSource.Count > 0)
            {
                List<CorpItem> tmpCorpSource = corpSource.OrderByDescending(o => o.RID).ToList();
                foreach (CorpItem corp in tmpCorpSource)
                {
                    // Company nodes get an empty Nodes collection, while device nodes are created
                    // without setting Nodes. AddTreeViewItem only descends into nodes whose Nodes
                    // is not null.
                    tmpLst.Add(new DeviceTreeViewModel()
                    {
                        Corp = CommonUtility.CopyHelper.Copy<CorpItem>(corp),
                        Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>()
                    });
                }
            }

            return tmpLst;
        }

        /// <summary>
        /// 添加树根节点
        /// </summary>
        /// <param name="source"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private string AddTreeViewRoot(List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {           
            //当前已查询到的所有数据RID
            List<string> allRID = source.Select(p => p.RID).ToList();

            //查询source中父RID不为当前任何RID的项作为树根节点
            DeviceTreeViewModel root = source.Any(o => !allRID.Contains(o.ParentRID)) ? source.First(o => !allRID.Contains(o.ParentRID)) : null;
            // The root is the first node, in source order, whose ParentRID matches no RID in the
            // list. Because devices come first, a device whose parent is missing would be picked
            // ahead of any company.
            if (root == null)
            {
                return null;
            }

            //先添加根节点
            root.Nodes = new System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel>();
            // Only this one root is added at the top level. Other parentless nodes are never
            // attached to the tree.
            nodes.Add(root);
            // The returned RID is the parent key AddTreeViewItem uses for the first level of
            // children.
            return root.RID;
        }

        /// <summary>
        /// 添加树节点
        /// </summary>
        /// <param name="ParentRID"></param>
        /// <param name="source"></param>
        /// <param name="nodes"></param>
        private void AddTreeViewItem(string ParentRID, List<DeviceTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<DeviceTreeViewModel> nodes)
        {
            // Children are matched by exact ParentRID, and nodes with a blank ParentRID never
            // become children. ToList never returns null, so only the count check matters.
            List<DeviceTreeViewModel> childrens = source.Where(o => !string.IsNullOrWhiteSpace(o.ParentRID) && o.ParentRID == ParentRID).ToList();
            if (childrens == null || childrens.Count == 0) return;

            //先添加子节点
            foreach (DeviceTreeViewModel child in childrens)
            {
                //判断节点是否已存在
                if (nodes.Where(o => o.RID == child.RID).ToList().Count <= 0)
                {
                    //添加节点
                    nodes.Add(child);
                }
            }
            //遍历子节点,继续添加子节点信息
            foreach (DeviceTreeViewModel child in nodes)
            {
                // Every node in the collection is visited, including ones added earlier. Already
                // present children are skipped by the RID check above, so descendants are not
                // added twice.
                if (child.Nodes != null)
                {
                    AddTreeViewItem(child.RID, source, child.Nodes);
                }
            }
        }

        /// <summary>
        /// Reloads both lists from the server and rebuilds the whole tree.
        /// </summary>
        private void BtnGetTreeDevice_Click(object sender, RoutedEventArgs e)
        {
            RefreshTree();
        }

        /// <summary>
        /// A transfer needs a selected device and a selected company, and it is refused when the
        /// device already belongs to that company's RID.
        /// </summary>
        private void BtnTransferCorp_Click(object sender, RoutedEventArgs e)
        {
            if (EntryPoint.vmManageDevice.DeviceSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageDevice_DeviceSeleceNull"].ToString());
                return;
            }
            if (EntryPoint.vmManageDevice.CorpSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageDevice_CorpSeleceNull"].ToString());
                return;
            }
            if (EntryPoint.vmManageDevice.DeviceSelected.Corp.RID == EntryPoint.vmManageDevice.CorpSelected.Corp.RID)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageDevice_NeedNotTransfor"].ToString());
                return;
            }
            
            //显示子等待框
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            // The request lists only CorpRID in ChangeList and reads the selections from the view
            // model on the worker thread.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                RespnsBase<DeviceItemWithCorpInfo> res = EntryPoint.serverHelper.PostCorpDeviceUpdate
                (
                    new RequestCorpDeviceUpdate
                    {
                        ChangeList = new List<string> { "CorpRID" },
                        CorpRID = EntryPoint.vmManageDevice.CorpSelected.Corp.RID,
                        Device_Info = EntryPoint.vmManageDevice.DeviceSelected.Device.Device_Info,
                        RID = EntryPoint.vmManageDevice.DeviceSelected.Device.RID
                    },
                    EntryPoint.AppSetting.FullServerUrl,
                    EntryPoint.AppSetting.Server_TimeOutSecond,
                    EntryPoint.GalsaviaProductKeyNumberString
                );


                this.Dispatcher.Invoke(new Action(() =>
                {
                    //隐藏子等待框
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                    // A null response is reported with the timeout message.
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_ManageDevice_Transfor_TimeOut"].ToString());
                        return;
                    }

                    // On success the tree is reloaded. The stored selections are not reset here.
                    if (res.Success)
                    {
                        //刷新树
                        this.RefreshTree();
                    }
                    else
                    {
                        // The server's Message is inserted into the localized error format.
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageDevice_Transfor_ErrMsg"].ToString(), res.Message));
                    }
                    
                })); 
            }
            ));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Deletion needs a selected device and an explicit Yes in the warning dialog that shows
        /// the device's Name.
        /// </summary>
        private void BtnRemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            if (EntryPoint.vmManageDevice.DeviceSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageDevice_DeviceSeleceNull"].ToString());
                return;
            }
            //确认信息
            string strConfirm=string.Format
            (
                Application.Current.Resources["msg_ManageDevice_DeleteDevice_Confirm"].ToString(),
                EntryPoint.vmManageDevice.DeviceSelected.Name
            );
            //如果确定,那么删除后台数据
            if (MessageBox.Show(strConfirm, Application.Current.Resources["msg_title_warning"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            //显示子等待框
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            // The device is identified to the server by its Device_Info only, read from the view
            // model on the worker thread.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                //删除设备
                var res = EntryPoint.serverHelper.PostDeviceDelete
                  (
                      new RequestDeviceInfo { Device_Info = EntryPoint.vmManageDevice.DeviceSelected.Device.Device_Info },
                      EntryPoint.AppSetting.FullServerUrl,
                      EntryPoint.AppSetting.Server_TimeOutSecond,
                      EntryPoint.GalsaviaProductKeyNumberString
                  );

                this.Dispatcher.Invoke(new Action(() =>
                {
                    //隐藏子等待框
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                    // As with transfer, a null response is reported as a timeout.
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_ManageDevice_DeleteDevice_TimeOut"].ToString());
                        return;
                    }

                    // On success the tree is reloaded, so the deleted device disappears from the
                    // tree.
                    if (res.Success)
                    {
                        //刷新树
                        this.RefreshTree();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageDevice_DeleteDevice_ErrMsg"].ToString(), res.Message));
                    }

                }));
            }
            ));
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
