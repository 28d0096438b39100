/*
 * Runs the login dialog. The button handler checks the user code, clears the previous session's
 * user and rights in EntryPoint, and locks the window behind a waiting overlay. It then hands two
 * server calls to a background thread: first the login, then, only if that succeeded, a lookup of
 * the matching UserInfo row. Dispatcher.Invoke brings the outcome back to the UI thread, which
 * sorts it into rejection, no answer, missing user or success. Every handler here shares
 * EntryPoint.vmLogin, and only Loaded creates it.
 */
using Entity;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinLogin.xaml 的交互逻辑。DialogResult true after a good login (EntryPoint.user and
    /// user_permission set); Cancel or closing gives false/null, which EntryPoint takes as exit.
    /// </summary>
    public partial class WinLogin : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        public WinLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DragMove throws unless the left button is down, so other buttons are filtered out before
        /// it is called.
        /// </summary>
        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // EntryPoint.vmLogin is assigned only here; the password and button handlers read it,
            // so they depend on Loaded having run first.
            EntryPoint.vmLogin = new WinLoginViewModel();
            this.DataContext = EntryPoint.vmLogin;
            txUserCode.Focus();
        }

        private void PswLogin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmLogin.PasswordShowMessage = false;
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            string userCode = txUserCode.Text.Trim();
            if (string.IsNullOrEmpty(userCode))
            {
                MessageBox.Show(Application.Current.Resources["msg_Login_UserCodeEmpty"].ToString(), Application.Current.Resources["msg_title_warning"].ToString());
                return;
            }
            // Both inputs are read here on the UI thread, because the worker thread below may not
            // touch WPF controls.
            string password = pswLogin.Password;

            // The previous session's user is dropped first, so a failed login leaves no rights.
            EntryPoint.user = null;
            EntryPoint.user_permission = new PermissionSets();
            EntryPoint.vmLogin.PasswordShowMessage = false;
            // winContent is disabled too, so Enter and Esc do nothing while the call runs.
            winContent.IsEnabled = false;
            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;

            // Inside the worker, the user filter doubles single quotes before quoting, so a code
            // ab'c becomes t.UserCode='ab''c'.
            Thread loginThread = new Thread(new ThreadStart(() =>
            {
                var res = EntryPoint.serverHelper.PostLogin(new RequestLogin() { UserCode = userCode, LoginPwd = password },
                    EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY");
                // The user is fetched only after a good login, which has stored the token.
                var resUser = res != null && res.Success ? EntryPoint.serverHelper.PostGetUserInfo(new RequestSQLBase() { SQL = string.Format("t.UserCode='{0}'", userCode.Replace("'", "''")) },
                    EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "YOUR_SERVER_KEY") : null;

                // Invoke runs this block on the UI thread and waits for it; controls and
                // DialogResult may only be changed there.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    uiWaitingRing.IsActive = false;
                    uiWaitingGrid.Visibility = Visibility.Collapsed;
                    winContent.IsEnabled = true;

                    // A non-null failed response is a real rejection and marks the password; only
                    // after this check does a null mean no answer.
                    if (res != null && !res.Success)
                    {
                        EntryPoint.vmLogin.PasswordShowMessage = true;
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_Login_ErrMsg"].ToString(), res.Message), Application.Current.Resources["msg_title_warning"].ToString());
                        return;
                    }
                    // At this point res is either null or successful, so a null resUser with a
                    // non-null res means the login passed but the user-info call returned nothing.
                    if (res == null || resUser == null)
                    {
                        MessageBox.Show(Application.Current.Resources["msg_Login_TimeOut"].ToString(), Application.Current.Resources["msg_title_warning"].ToString());
                        return;
                    }
                    // A successful call with null or empty Data yields no user; when several rows
                    // match, the first one is taken.
                    UserInfo user = resUser.Success && resUser.Data != null ? resUser.Data.FirstOrDefault() : null;
                    if (user == null)
                    {
                        string msg = resUser.Success ? Application.Current.Resources["msg_Login_NoUserInfo"].ToString() : resUser.Message;
                        MessageBox.Show(string.Format(Application.Current.Resources["msg_Login_ErrMsg"].ToString(), msg), Application.Current.Resources["msg_title_warning"].ToString());
                        return;
                    }

                    // User and rights are stored before DialogResult, because setting it closes
                    // the dialog and the opener reads them once ShowDialog returns.
                    EntryPoint.user = user;
                    EntryPoint.user_permission = EntryPoint.GetPermissionsFromRtnString(user.Permissions);
                    DialogResult = true;
                }));
            }));
            // A background thread does not keep the process alive, so it cannot block the
            // application from exiting in the middle of a request.
            loginThread.IsBackground = true;
            loginThread.Start();
        }
    }
}
