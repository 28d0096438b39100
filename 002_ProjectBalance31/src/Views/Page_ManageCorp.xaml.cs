/*
 * Shows the company hierarchy as a tree and lets the user add a child company under the selected
 * node or delete the selected one. Each server call runs on a background thread while a waiting
 * overlay covers the page, and its result is handled back on the UI thread through
 * Dispatcher.Invoke. All page state lives in the shared EntryPoint.vmManageCorp view model, which
 * the Loaded handler replaces and binds as DataContext. On load and after each successful add or
 * delete, RefreshTree fetches the full company list, wraps it with GetFinalSource, picks one root
 * with AddTreeViewRoot and fills the children recursively with AddTreeViewItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonUtility;
using Entity;
using ProjectBalance31.Helper;
using ProjectBalance31.ViewModels;
using Yaohua.MUI.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_ManageCorp.xaml 的交互逻辑
    /// </summary>
    public partial class Page_ManageCorp : UserControl
    {
        public Page_ManageCorp()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh view model is created on every load, so a previous selection or typed names
            // do not survive the page being loaded again.
            EntryPoint.vmManageCorp = new Page_ManageCorpViewModel();
            EntryPoint.vmManageCorp.CorpSelected = null;
            EntryPoint.vmManageCorp.CorpLst = new System.Collections.ObjectModel.ObservableCollection<CorpTreeViewModel>();
            EntryPoint.vmManageCorp.NewCorpNameCn = string.Empty;
            EntryPoint.vmManageCorp.NewCorpNameEn = string.Empty;

            this.DataContext = EntryPoint.vmManageCorp;
            RefreshTree();
        }

        private void TreeCorp_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null or non-company value returns early and leaves CorpSelected as it was;
            // RefreshTree clears it itself before rebuilding.
            CorpTreeViewModel tmp = e.NewValue as CorpTreeViewModel;
            if (tmp == null)
                return;
            // Stores the result of CopyHelper.Copy rather than the tree node object itself.
            EntryPoint.vmManageCorp.CorpSelected = CopyHelper.Copy(tmp);
        }

        private void BtnGetTreeCorp_Click(object sender, RoutedEventArgs e)
        {
            RefreshTree();
        }

        private void BtnCorpAdd_Click(object sender, RoutedEventArgs e)
        {
            // Only NewCorpNameCn is checked; NewCorpNameEn may be left blank.
            if (string.IsNullOrWhiteSpace(EntryPoint.vmManageCorp.NewCorpNameCn))
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageCorp_NewCorpNameCn_Empty"].ToString());
                return;
            }
            // The new company goes under the selected one, so a company must be selected.
            if (EntryPoint.vmManageCorp.CorpSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageDevice_CorpSeleceNull"].ToString());
                return;
            }

            // The overlay stays up until the dispatcher callback hides it, whatever the response.
            this.uiSubWaitingGrid.Visibility = Visibility.Visible;
            this.uiSubWaitingRing.IsActive = true;

            Thread t = new Thread(new ThreadStart(() =>
                {
                    // The names and CorpSelected.RID are read from the shared view model when the
                    // worker thread runs, not when the button was clicked.
                    RespnsBase<CorpItem> res = EntryPoint.serverHelper.PostCorpAddItem(new CorpItemSet()
                    {
                        CorpNameCn = EntryPoint.vmManageCorp.NewCorpNameCn,
                        CorpNameEn = EntryPoint.vmManageCorp.NewCorpNameEn,
                        ParentRID = EntryPoint.vmManageCorp.CorpSelected.RID,
                    }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.uiSubWaitingRing.IsActive = false;
                            this.uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                            // A null response is reported as a timeout; any other failure shows
                            // the server's Message in the formatted error text.
                            if (res == null)
                            {
                                MessageBox.Show(Application.Current.Resources["msg_ManageCorp_AddCorp_TimeOut"].ToString());
                                return;
                            }

                            if (res.Success)
                            {
                                // The inputs are cleared only on success, so after a failure the
                                // user can retry with the text still in place.
                                EntryPoint.vmManageCorp.NewCorpNameCn = string.Empty;
                                EntryPoint.vmManageCorp.NewCorpNameEn = string.Empty;
                                // RefreshTree shows the overlay again and sets CorpSelected to
                                // null, so the new company's parent must be selected again before
                                // another add.
                                RefreshTree();
                            }
                            else
                                MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageCorp_AddCorp_ErrMsg"].ToString(), res.Message));
                        }));
                }));
            // As a background thread it does not keep the process alive if the application exits
            // while the request is pending.
            t.IsBackground = true;
            t.Start();
        }

        private void BtnCorpDelete_Click(object sender, RoutedEventArgs e)
        {
            if (EntryPoint.vmManageCorp.CorpSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageCorp_DeleteCorp_NoItemToDelete"].ToString());
                return;
            }

            // Only an explicit Yes continues; No or closing the dialog returns without contacting
            // the server.
            if (MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageCorp_DeleteCorp_Confirm"].ToString(), EntryPoint.vmManageCorp.CorpSelected.Name),
                Application.Current.Resources["msg_title_warning"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            this.uiSubWaitingGrid.Visibility = Visibility.Visible;
            this.uiSubWaitingRing.IsActive = true;

            Thread t = new Thread(new ThreadStart(() =>
                {
                    // Only the selected company's RID is sent as the key, read from the view model
                    // on the worker thread.
                    RespnsBase<object> res = EntryPoint.serverHelper.PostCorpDeleteItem(new DeleteItemByKey()
                    {
                        Key = EntryPoint.vmManageCorp.CorpSelected.RID,
                    }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.uiSubWaitingRing.IsActive = false;
                        this.uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                        if (res == null)
                        {
                            MessageBox.Show(Application.Current.Resources["msg_ManageCorp_DeleteCorp_TimeOut"].ToString());
                            return;
                        }

                        // The tree is reloaded from the server rather than removing the node
                        // locally, so it reflects whatever the server now holds.
                        if (res.Success)
                            RefreshTree();
                        else
                            MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageCorp_DeleteCorp_ErrMsg"].ToString(), res.Message));
                    }));
                }));
            t.IsBackground = true;
            t.Start();
        }


        /// <summary>
        /// 刷新公司树
        /// </summary>
        private void RefreshTree()
        {
            this.uiSubWaitingGrid.Visibility = Visibility.Visible;
            this.uiSubWaitingRing.IsActive = true;

            Thread t = new Thread(new ThreadStart(() =>
            {
                // An empty SQL string is sent; the full company list is requested in one call.
                RespnsBase<List<CorpItem>> res = EntryPoint.serverHelper.PostGetCorps(new RequestSQLBase() 
                { SQL = string.Empty }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                // A null or failed response becomes an empty list, so the tree ends up empty
                // without any error message.
                List<CorpTreeViewModel> tmpLst = GetFinalSource(res != null && res.Success ? res.Data : null);

                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Selection is cleared because every old node object is discarded by the
                    // rebuild below.
                    EntryPoint.vmManageCorp.CorpSelected = null;
                    EntryPoint.vmManageCorp.CorpLst.Clear();
                    // CorpLst was just cleared, so CorpLst[0] on the next line is the root added
                    // here; when no root is found, nothing more is added and the tree stays empty.
                    string rootRid = AddTreeViewRoot(tmpLst, EntryPoint.vmManageCorp.CorpLst);
                    if(!string.IsNullOrWhiteSpace(rootRid))
                        AddTreeViewItem(rootRid, tmpLst, EntryPoint.vmManageCorp.CorpLst[0].Nodes);

                    this.uiSubWaitingRing.IsActive = false;
                    this.uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                }));
            }));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// 获取最终数据集
        /// </summary>
        /// <param name="corpSource"></param>
        /// <returns></returns>
        private List<CorpTreeViewModel> GetFinalSource(List<CorpItem> corpSource)
        {
            List<CorpTreeViewModel> res = new List<CorpTreeViewModel>();

            if (corpSource != null && corpSource.Count > 0)
            {
                // The descending RID order decides which parentless item becomes the root and the
                // order of siblings under each node.
                foreach (CorpItem item in (from o in corpSource orderby o.RID descending select o).ToList())
                {
                    res.Add(new CorpTreeViewModel()
                    {
                        Corp = CopyHelper.Copy(item),
                        Nodes = new System.Collections.ObjectModel.ObservableCollection<CorpTreeViewModel>(),
                    });
                }
            }
            return res;
        }

        /// <summary>
        /// 增加树根RID
        /// </summary>
        /// <param name="source"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private string AddTreeViewRoot(List<CorpTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<CorpTreeViewModel> nodes)
        {
            string rootRID = null;
            List<string> allRID = (from p in source select p.RID).ToList();
            // The root is the first item whose ParentRID matches no RID in the list. Example:
            // sorted items 3 (parent 1), 2 (parent 0), 1 (parent empty) give RIDs {3,2,1}; item
            // 3's parent exists, item 2's does not, so 2 is root and item 1, though also
            // parentless, is not shown. A null result occurs for an empty list or when every
            // parent is present.
            CorpTreeViewModel tmpRoot = source.Any(o => !allRID.Contains(o.ParentRID)) ? source.First(o => !allRID.Contains(o.ParentRID)) : null;
            if (tmpRoot != null)
            {
                // The root starts with an empty child collection before AddTreeViewItem fills it.
                tmpRoot.Nodes = new System.Collections.ObjectModel.ObservableCollection<CorpTreeViewModel>();
                nodes.Add(tmpRoot);
                rootRID = tmpRoot.RID;
            }

            return rootRID;
        }

        /// <summary>
        /// 增加树子节点
        /// </summary>
        /// <param name="ParentRID"></param>
        /// <param name="source"></param>
        /// <param name="nodes"></param>
        private void AddTreeViewItem(string ParentRID, List<CorpTreeViewModel> source, System.Collections.ObjectModel.ObservableCollection<CorpTreeViewModel> nodes)
        {
            //先把当前的节点加入到Nodes里
            List<CorpTreeViewModel> tmpCurrLst = (from o in source where (!string.IsNullOrWhiteSpace(o.ParentRID)) && o.ParentRID == ParentRID select o).ToList();
            // A node with no children ends the recursion here.
            if (tmpCurrLst == null || tmpCurrLst.Count == 0)
                return;

            foreach (CorpTreeViewModel child in tmpCurrLst)
            {
                // A child already in this collection with the same RID is not added twice.
                if ((from o in nodes where o.RID == child.RID select o).ToList().Count <= 0)
                    nodes.Add(child);
            }
            //遍历source，寻找符合条件的子节点
            foreach (CorpTreeViewModel o in nodes)
            {
                // Recurses into every node in the collection, including those present before this
                // call; nodes whose Nodes is null get no children.
                if (o.Nodes != null)
                    AddTreeViewItem(o.RID, source, o.Nodes);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Exiting runs the close command of the account-manage view model with a null
            // parameter.
            EntryPoint.vmAccountManage.CloseCMD.Execute(null);
        }
    }
}
