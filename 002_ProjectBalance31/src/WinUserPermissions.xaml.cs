/*
 * Edits the permission set of EntryPoint.vmManageUser.UserSelected in a dialog. On load, the
 * account's permission string is turned into the Permission object that the bindings show. On
 * confirm, that object is turned back into a string and posted on a background thread as an update
 * carrying only RID, Permissions and a ChangeList. The reply returns on the UI thread. Success
 * closes the dialog with true; a failure or no reply shows a message and leaves the dialog open
 * for another try.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinUserPermissions.xaml 的交互逻辑：编辑 vmManageUser.UserSelected 的十项权限
    /// </summary>
    public partial class WinUserPermissions : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        public WinUserPermissions()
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
            // 调用方保证 UserSelected 是用户节点；其 Permission 由权限字符串解析得到
            EntryPoint.vmManageUser.UserSelected.Permission = EntryPoint.GetPermissionsFromRtnString(EntryPoint.vmManageUser.UserSelected.Account.Permissions);
            // DataContext is set after Permission is rebuilt, so the bindings first see the values
            // parsed from the stored string.
            this.DataContext = EntryPoint.vmManageUser;
        }

        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            UserInfo account = EntryPoint.vmManageUser.UserSelected.Account;
            // ChangeList names the one field this update carries; the other inherited UserInfo
            // fields stay at their defaults.
            UserInfoSet request = new UserInfoSet()
            {
                RID = account.RID,
                Permissions = EntryPoint.GetStringFromPermissions(EntryPoint.vmManageUser.UserSelected.Permission),
                ChangeList = new List<string>() { "Permissions" },
            };

            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            Thread submitThread = new Thread(new ThreadStart(() =>
            {
                var res = EntryPoint.serverHelper.PostUserUpdateItem(request, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");

                this.Dispatcher.Invoke(new Action(() =>
                {
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                    // A null reply is treated as no answer from the server, which is kept apart
                    // from a reply whose Success is false.
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_ManageUser_PermissionSet_TimeOut"].ToString(), Application.Current.Resources["msg_title_warning"].ToString());
                        return;
                    }

                    if (res.Success)
                    {
                        // Setting DialogResult closes the window, and ShowDialog hands true back
                        // to the opener.
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageUser_PermissionSet_ErrMsg"].ToString(), res.Message), Application.Current.Resources["msg_title_warning"].ToString());
                    }
                }));
            }));

            submitThread.IsBackground = true;
            submitThread.Start();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, and nothing is
            // sent.
            this.Close();
        }
    }
}
