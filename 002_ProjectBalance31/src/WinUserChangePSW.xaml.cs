/*
 * A password-change dialog bound to the shared EntryPoint.vmManageUser. Confirm first checks
 * locally that the new password and its repeat match and that the new one differs from the old. It
 * then shows a waiting overlay and sends the selected user's code, old password and new password
 * on a background thread. The reply is handled on the UI thread: no reply gives a timeout message,
 * success sets DialogResult, and a failure shows the server's message. Cancel only closes.
 */
using CommonUtility;
using Entity;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinUserChangePSW.xaml 的交互逻辑
    /// </summary>
    public partial class WinUserChangePSW : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        public WinUserChangePSW()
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
            this.DataContext = EntryPoint.vmManageUser;
        }

        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            // The repeat check runs first, so new "a1" with repeat "a2" gives the mismatch message
            // even when "a1" equals the old password.
            if (EntryPoint.vmManageUser.Psw_New != EntryPoint.vmManageUser.Psw_New_Again)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_ChangePsw_NewPswErr"].ToString());
                return;
            }

            if (EntryPoint.vmManageUser.Psw_New == EntryPoint.vmManageUser.Psw_Old)
            {
                MessageBox.Show(Application.Current.Resources["msg_ManageUser_ChangePsw_NewPswCanNotEqualsOld"].ToString());
                return;
            }

            uiSubWaitingGrid.Visibility = Visibility.Visible;
            uiSubWaitingRing.IsActive = true;

            // The request runs off the UI thread and reads UserSelected.Account and the passwords
            // from the shared view model at the moment it is sent, so UserSelected must be set.
            Thread submitThread = new Thread(new ThreadStart(() =>
            {
                var res = EntryPoint.serverHelper.PostUserChangePsw(new UserChangePSW()
                {
                    UserCode = EntryPoint.vmManageUser.UserSelected.Account.UserCode,
                    LoginPwd = EntryPoint.vmManageUser.Psw_Old,
                    NewLoginPwd = EntryPoint.vmManageUser.Psw_New,
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_APP_KEY");

                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The overlay is hidden before any message box opens.
                    uiSubWaitingRing.IsActive = false;
                    uiSubWaitingGrid.Visibility = Visibility.Collapsed;

                    // A null response is reported as a timeout.
                    if (res == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_ManageUser_ChangePsw_TimeOut"].ToString());
                        return;
                    }

                    if (res.Success)
                    {
                        // When the window was opened with ShowDialog, setting DialogResult closes
                        // it and returns true to the caller.
                        DialogResult = true;
                    }
                    else
                    {
                        // res.Message is formatted into the localized error string from resources.
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_ManageUser_ChangePsw_ErrMsg"].ToString(), res.Message));
                    }
                }));
            }));

            submitThread.IsBackground = true;
            submitThread.Start();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a caller waiting on ShowDialog gets false.
            this.Close();
        }
    }
}
