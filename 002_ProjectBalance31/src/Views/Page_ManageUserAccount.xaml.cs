/*
 * Runs a page for managing user accounts that are shown as a tree of companies with their users.
 * On load it puts a fresh view model into the shared EntryPoint.vmManageUser, binds to it and
 * builds the tree. Add, delete and tree-refresh requests run on background threads, then return to
 * the UI thread through Dispatcher.Invoke to hide the waiting overlay and show localized messages.
 * A refresh fetches companies and active users and merges them into one flat list in
 * GetFinalSource. AddTreeViewRoot then picks a single root and AddTreeViewItem attaches the rest
 * of the tree beneath it by ParentRID.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_ManageUserAccount.xaml 的交互逻辑
    /// </summary>
    public partial class Page_ManageUserAccount : UserControl
    {
        #region # 构造
        public Page_ManageUserAccount()
        {
            InitializeComponent();
        }
        #endregion

        #region # 事件：初始时绑定数据
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //初始时：绑定数据
            EntryPoint.vmManageUser = new Page_ManageUserViewModel();
            // UserLst must exist before RefreshTree runs, because its UI callback clears this
            // collection and reads its first element.
            EntryPoint.vmManageUser.UserLst = new ObservableCollection<AccountTreeViewModel>();
            EntryPoint.vmManageUser.UserSelected = null;
            EntryPoint.vmManageUser.NewUserCode = string.Empty;
            EntryPoint.vmManageUser.NewUserName = string.Empty;
            EntryPoint.vmManageUser.Psw_Old = string.Empty;
            EntryPoint.vmManageUser.Psw_New = string.Empty;
            EntryPoint.vmManageUser.Psw_New_Again = string.Empty;

            // The fields above are reset before binding, so the controls first show empty inputs
            // and no selection.
            this.DataContext = EntryPoint.vmManageUser;

            //加载树
            RefreshTree();
        }
        #endregion

        #region # 事件：选中的Tree部件
        private void TreeUser_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            AccountTreeViewModel item = e.NewValue as AccountTreeViewModel;

            // NewValue is null when the selection is cleared, for example when RefreshTree empties
            // the tree, and the handler then leaves UserSelected as it is.
            if (item == null)
                return;

            // UserSelected holds the result of CopyHelper.Copy, not the tree node itself.
            EntryPoint.vmManageUser.UserSelected = CopyHelper.Copy(item);
        }
        #endregion

        #region # 事件：刷新树
        private void BtnGetTreeUser_Click(object sender, RoutedEventArgs e)
        {
            RefreshTree();
        }
        #endregion

        #region # 事件：增加用户
        private void BtnUserAdd_Click(object sender, RoutedEventArgs e)
        {
            // Any selected node is accepted, company or user. User entries carry their company in
            // Corp (set in GetFinalSource), so selecting a user adds the new user to that user's
            // company.
            if (EntryPoint.vmManageUser.UserSelected == null)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_CorpEmpty"].ToString());
                return;
            }

            // The overlay is shown on the UI thread before the worker starts, and it is hidden
            // only inside the dispatcher callback.
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;
            Thread t = new Thread(new ThreadStart(() =>
             {
                 // The request is built on the worker thread from the view model's current values,
                 // and IsActive is always sent as 1. A null response is reported as a timeout
                 // below.
                 RespnsBase<UserInfo> res = EntryPoint.serverHelper.PostUserAddItem(
                     new UserInfoAdd() { UserCode = EntryPoint.vmManageUser.NewUserCode, UserNameCn = EntryPoint.vmManageUser.NewUserName, CorpRID = EntryPoint.vmManageUser.UserSelected.Corp.RID, IsActive = 1 }, EntryPoint.AppSetting.FullServerUrl,
                     EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_TOKEN");
                 // UI controls may only be touched on the dispatcher thread. Invoke blocks the
                 // worker until this callback has finished.
                 this.Dispatcher.Invoke(() =>
                 {
                     uiSubWaitingRing.IsActive = false;
                     uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                     if (res == null)
                     {
                         MessageBox.Show(Application.Current.Resources["msg_ManageUser_AddUser_TimeOut"].ToString());
                         return;
                     }
                     if (res.Success)
                     {
                         // The inputs are cleared only on success, so after a server error the
                         // user can correct them and try again.
                         EntryPoint.vmManageUser.NewUserCode = string.Empty;
                         EntryPoint.vmManageUser.NewUserName = string.Empty;
                         RefreshTree();
                     }
                     else
                     {
                         MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageUser_AddUser_ErrMsg"].ToString(), res.Message));
                     }
                 });
             }));
            // A background thread does not keep the process alive if the application exits while
            // the request is pending.
            t.IsBackground = true;
            t.Start();

        }
        #endregion

        #region # 事件：删除用户
        private void BtnUserDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only user nodes can be deleted. A company node, or no selection at all, is rejected
            // here.
            if (EntryPoint.vmManageUser.UserSelected == null || !EntryPoint.vmManageUser.UserSelected.IsUserType)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_DeleteNull"].ToString());
                return;
            }
            // Any answer other than Yes, including closing the box, cancels the delete.
            if (MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageUser_DeleteUser_Confirm"].ToString(), EntryPoint.vmManageUser.UserSelected.Name),
                Application.Current.Resources["msg_title_warning"].ToString(),
                MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;
            Thread t = new Thread(new ThreadStart(() =>
            {
                // The server deletes by the RID of the selected item.
                RespnsBase<object> res = EntryPoint.serverHelper.PostUserDeleteItem(new DeleteItemByKey() { Key = EntryPoint.vmManageUser.UserSelected.RID }, EntryPoint.AppSetting.FullServerUrl,
                    EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_TOKEN");
                this.Dispatcher.Invoke(() =>
                {
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_ManageUser_DeleteUser_TimeOut"].ToString());
                        return;
                    }
                    if (res.Success)
                    {
                        RefreshTree();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageUser_DeleteUser_ErrMsg"].ToString(), res.Message));
                    }
                });
            }));
            t.IsBackground = true;
            t.Start();
        }
        #endregion

        #region # 事件：用户权限设置
        private void BtnPermissions_Click(object sender, RoutedEventArgs e)
        {
            // The permission dialog opens only for a user node. It receives no arguments here.
            if (EntryPoint.vmManageUser.UserSelected == null || !EntryPoint.vmManageUser.UserSelected.IsUserType)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_NoUserCanPermission"].ToString());
                return;
            }
            WinUserPermissions winUserPermission = new WinUserPermissions();
            // GetValueOrDefault turns a null DialogResult into false, so closing the dialog
            // without a result shows no message and does not refresh.
            if (winUserPermission.ShowDialog().GetValueOrDefault())
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_PermissionSet_OK"].ToString());
                // 选中项是树节点的副本，刷新树使节点持有服务器保存的权限
                RefreshTree();
            }
        }
        #endregion

        #region # 事件：用户修改密码
        private void BtnPswChange_Click(object sender, RoutedEventArgs e)
        {
            if (EntryPoint.vmManageUser.UserSelected == null || !EntryPoint.vmManageUser.UserSelected.IsUserType)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_NoUser_ChangePSW"].ToString());
                return;
            }
            // The password fields are cleared before each opening, so entries from an earlier
            // dialog do not carry over.
            EntryPoint.vmManageUser.Psw_Old = string.Empty;
            EntryPoint.vmManageUser.Psw_New = string.Empty;
            EntryPoint.vmManageUser.Psw_New_Again = string.Empty;

            WinUserChangePSW winUserPSW = new WinUserChangePSW();
            if (winUserPSW.ShowDialog().GetValueOrDefault())
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_ChangePsw_OK"].ToString());
            }
        }
        #endregion

        #region # 函数：刷新树
        /// <summary>
        /// Called on load, from the refresh button, and after a successful add, delete or
        /// permission change. Each call starts its own worker thread and rebuilds the tree from
        /// scratch.
        /// </summary>
        private void RefreshTree()
        {
            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            Thread t = new Thread(new ThreadStart(() =>
            {
                // Companies are requested with an empty SQL filter. Users are requested with the
                // filter "t.IsActive=1".
                RespnsBase<List<CorpItem>> resCorp = EntryPoint.serverHelper.PostGetCorps(new RequestSQLBase() { SQL = string.Empty },
                EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_TOKEN");

                RespnsBase<List<UserInfo>> resUser = EntryPoint.serverHelper.PostGetUserInfo(new RequestSQLBase() { SQL = "t.IsActive=1" },
                EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_TOKEN");

                // A null or failed response is passed on as a null source. For example, if the
                // company call fails, every user is skipped and the tree ends up empty.
                List<AccountTreeViewModel> tmpLst = GetFinalSource(resCorp != null && resCorp.Success ? resCorp.Data : null,
                    resUser != null && resUser.Success ? resUser.Data : null);

                this.Dispatcher.Invoke(() =>
                {
                    //重新绑定数据
                    EntryPoint.vmManageUser.UserSelected = null;
                    // Clearing the collection can raise SelectedItemChanged with a null value.
                    // UserSelected is already null at this point.
                    EntryPoint.vmManageUser.UserLst.Clear();

                    //添加最高父级节点
                    string rootRID = AddTreeViewRoot(tmpLst, EntryPoint.vmManageUser.UserLst);
                    //添加子级节点
                    if (!string.IsNullOrWhiteSpace(rootRID))
                    {
                        // UserLst[0] is the root that AddTreeViewRoot has just added to the empty
                        // collection. This line is reached only when that root has a non-blank
                        // RID.
                        AddTreeViewItem(rootRID, tmpLst, EntryPoint.vmManageUser.UserLst[0].Nodes);
                    }

                    // The overlay is hidden whether or not any nodes were built.
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;
                });
            }));
            t.IsBackground = true;
            t.Start();
        }
        #endregion

        #region 函数：将商家数据以及用户数据合并处理，最终形成需要显示的树结构的数据源 ->  GetFinalSource
        /// <summary>
        /// 将商家数据以及用户数据合并处理，最终形成需要显示的树结构的数据源
        /// </summary>
        /// <param name="corpSource">商家数据源</param>
        /// <param name="userSource">用户数据源</param>
        private List<AccountTreeViewModel> GetFinalSource(List<CorpItem> corpSource, List<UserInfo> userSource)
        {
            // User entries are added first and company entries after them. This order decides
            // which entry AddTreeViewRoot finds first.
            List<AccountTreeViewModel> FinalSource = new List<AccountTreeViewModel>();

            //根据用户数据从商家数据中获取父级数据
            if (userSource != null && userSource.Count > 0)
            {
                // Sorting by RID gives users a stable order in the tree. A user whose company is
                // not in the company list, or with no company list at all, is left out.
                userSource = userSource.OrderBy(o => o.RID).ToList();
                foreach (var user in userSource)
                {
                    // A user is matched to a company by CorpKey, and if several companies share
                    // the key, the first one is used.
                    var corp = corpSource == null ? new List<CorpItem>() : corpSource.Where(o => o.CorpKey == user.CorpKey).ToList();
                    if (corp.Count == 0) continue;

                    // CorpRID is written on the user object from the response before it is passed
                    // to CopyHelper.Copy.
                    user.CorpRID = corp[0].RID;

                    // User entries get no Nodes collection, so AddTreeViewItem treats them as
                    // leaves.
                    FinalSource.Add(new AccountTreeViewModel()
                    {
                        Account = CopyHelper.Copy(user),
                        Corp = CopyHelper.Copy(corp[0]),
                    });
                }
            }

            //添加商家的数据
            if (corpSource != null && corpSource.Count > 0)
            {
                // Company entries are appended in descending RID order.
                corpSource = corpSource.OrderByDescending(o => o.RID).ToList();
                foreach (var item in corpSource)
                {
                    FinalSource.Add(new AccountTreeViewModel()
                    {

                        Corp = CopyHelper.Copy(item),
                        Nodes = new ObservableCollection<AccountTreeViewModel>(),
                    });
                }
            }

            return FinalSource;
        }
        #endregion

        #region 函数：查找最高父级节点 → AddTreeViewRoot
        /// <summary>
        /// 查找最高父级节点（第一个父级不在数据源中的节点）
        /// </summary>
        private string AddTreeViewRoot(List<AccountTreeViewModel> source, ObservableCollection<AccountTreeViewModel> nodes)
        {
            List<string> allRID = source.Select(p => p.RID).ToList();
            // The root is the first entry in list order whose ParentRID matches no RID in the
            // list. An empty source, or one where every ParentRID matches some RID, yields null
            // and the tree stays empty.
            AccountTreeViewModel firstRoot = source.Any(o => !allRID.Contains(o.ParentRID)) ? source.First(o => !allRID.Contains(o.ParentRID)) : null;
            if (firstRoot == null)
                return null;

            // The root's Nodes is replaced with a new empty collection before its children are
            // attached.
            firstRoot.Nodes = new ObservableCollection<AccountTreeViewModel>();
            // Only this one root is added. Other entries appear only if they can be reached from
            // it through ParentRID links.
            nodes.Add(firstRoot);

            return firstRoot.RID;
        }
        #endregion

        #region 函数：递归添加子级节点 → AddTreeViewItem
        /// <summary>
        /// 递归添加子级节点
        /// </summary>
        private void AddTreeViewItem(string ParentRID, List<AccountTreeViewModel> source, ObservableCollection<AccountTreeViewModel> nodes)
        {
            //获取当前子级节点
            List<AccountTreeViewModel> subSource = source.Where(o => !string.IsNullOrWhiteSpace(o.ParentRID) && o.ParentRID == ParentRID).ToList();
            // ToList never returns null. An empty result ends this branch of the recursion.
            if (subSource == null || subSource.Count == 0)
            {
                return;
            }

            //将当前子级节点加入
            foreach (var child in subSource)
            {
                // A child whose RID is already in the collection is not added again.
                if (nodes.Where(o => o.RID == child.RID).ToList().Count > 0)
                    continue;
                nodes.Add(child); ;
            }

            //对当前子级节点添加节点
            foreach (var item in nodes)
            {
                // The loop recurses into every node in the collection, including nodes added on
                // earlier passes. Nodes with null Nodes, such as user entries, are not descended
                // into.
                if (item.Nodes != null)
                    AddTreeViewItem(item.RID, source, item.Nodes);
            }
        }
        #endregion

        #region 按钮事件：退出服务主界面
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Exiting is passed on to CloseCMD of the shared account-manage view model, with a
            // null parameter.
            EntryPoint.vmAccountManage.CloseCMD.Execute(null);
        }
        #endregion
    }
}
