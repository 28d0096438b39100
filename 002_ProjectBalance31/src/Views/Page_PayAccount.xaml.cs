/*
 * Code-behind for a page that lists payment accounts and lets a user with the operate permission
 * add, edit or delete one, loading key text from files into the edit form. On load it builds a
 * fresh view model, stores it in the shared EntryPoint.vmPayAccount and binds it, and every other
 * handler reads and writes that shared instance. Each server call runs on a background thread and
 * goes back to the dispatcher to touch the UI. Add, update and delete call UpdateList to refetch
 * all accounts once the server reports success. The edit panel's mode is carried by the text of
 * btnEditAccount, which is set when the panel opens and read when it is submitted.
 */
using ProjectBalance31.ViewModels;
using Entity;
using Yaohua.MUI.Windows.Controls;

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ProjectBalance31.Views
{
    public partial class Page_PayAccount : UserControl
    {
        #region UserControl事件
        public Page_PayAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire more than once in WPF, and each time a new view model with an empty list
        /// and a blank ItemEdit replaces the shared one, so any state held in the old one is
        /// dropped. The file command is wired here because DoOpenFile lives in this class.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmPayAccount = new Page_PayAccountViewModel();
            EntryPoint.vmPayAccount.LstPayAccount = new ObservableCollection<PayAccount>();
            EntryPoint.vmPayAccount.ItemEdit =new PayAccount();
            EntryPoint.vmPayAccount.OpenFileCMD = new RelayCommand(DoOpenFile, CanOpenFile);
            this.DataContext = EntryPoint.vmPayAccount;

        }
      
       

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The list is refreshed every time the control becomes visible, including when a
            // parent is shown again, with no permission check, unlike the refresh button.
            if (IsVisible)
            {
                UpdateList();
            }
        }


        /// <summary>
        /// Opens the edit panel in add mode. If the panel is already open the click is ignored, so
        /// switching between add and edit needs BtnExitEdit first.
        /// </summary>
        private void BtnCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            // Create, update, delete, refresh and device setup all check this permission first;
            // submit and exit do not.
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            if (gridSelectParam.Visibility == Visibility.Visible)
            { return; }       
            // The label doubles as the mode flag that BtnEditAccount_Click and
            // LvRecord_SelectedCellsChanged compare against, so changing this text means changing
            // those comparisons too.
            btnEditAccount.Content = "添加";
            UpdateEditValue(0);
            gridSelectParam.Visibility = Visibility.Visible; 
        }
        /// <summary>
        /// Works like create but in edit mode; if no row is selected, UpdateEditValue leaves
        /// ItemEdit as it was, so the panel shows whatever it held before.
        /// </summary>
        private void BtnUpdateAccount_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            if (gridSelectParam.Visibility == Visibility.Visible)
            { return; }
            btnEditAccount.Content = "修改";
            UpdateEditValue(1);
            gridSelectParam.Visibility = Visibility.Visible;
        }
        private void BtnDeleteAccount_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            // With no selection (index -1) nothing happens; AccountDelete depends on this check
            // because it indexes LstPayAccount with the selected index.
            if (EntryPoint.vmPayAccount.DataGridSelectIndex > -1)
            {
                var result = MessageBox.Show("是否确认删除该账户？", "警告",
                     MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    AccountDelete();
                }
            }
        }
        private void BtnUpdateList_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            UpdateList();
        }
        private void BtnConfigDevice_Click(object sender, RoutedEventArgs e)
        {
            if (!EntryPoint.user_permission.Enable_Operate_PayAccount)
            {
                MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            // ShowDialog blocks this handler until the device window closes.
            Window win = new WinCashDevice();
            win.ShowDialog();
            win.Activate();
        }

        /// <summary>
        /// Submits the edit panel: the label set when it opened decides between add and update, and
        /// any label other than the add text goes to update.
        /// </summary>
        private void BtnEditAccount_Click(object sender, RoutedEventArgs e)
        {
            if (btnEditAccount.Content.ToString() == "添加")
            { 
                AccountAdd();
                return;
            }
  
            AccountUpdate();

        }
        /// <summary>
        /// Hidden, not Collapsed, keeps the panel's layout space; this visibility is what the
        /// create and update buttons test to refuse reopening.
        /// </summary>
        private void BtnExitEdit_Click(object sender, RoutedEventArgs e)
        {        
            if (gridSelectParam.Visibility == Visibility.Visible)
            {
                gridSelectParam.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// While the panel is open in edit mode, picking another row reloads ItemEdit from that
        /// row, so unsaved edits to the previous row are discarded.
        /// </summary>
        private void LvRecord_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (EntryPoint.vmPayAccount.DataGridSelectIndex > -1
                && gridSelectParam.Visibility == Visibility.Visible
                && btnEditAccount.Content.ToString()=="修改")
            {
                EntryPoint.vmPayAccount.ItemEdit = CommonUtility.CopyHelper.Copy(EntryPoint.vmPayAccount.LstPayAccount[EntryPoint.vmPayAccount.DataGridSelectIndex]);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Refetches all accounts on a worker thread, renumbers them, refreshes the shared code
        /// list and swaps a new collection into the grid on the dispatcher.
        /// </summary>
        void UpdateList()
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Pages of 20 accounts are requested from page 1 on until a page comes back
                    // short, so every account reaches the grid and PayAccountIDLst.
                    var req = new RequestWithPage { SQL = string.Empty, PageNumber = 1, PageSize = 20 };

                    var res = EntryPoint.serverHelper.PostGetPayAccounts(
                        req, EntryPoint.AppSetting.FullServerUrl,
                        EntryPoint.AppSetting.Server_TimeOutSecond,
                        "!@#$%^&*(****************)");
                    // The loop goes on only while the total so far equals a run of full pages:
                    // after page 1 returns 20, page 2 is requested; if it returns 7, the total of
                    // 27 is not 40 and the loop stops. A first page of fewer than 20, including 0,
                    // means no further requests.
                    for (int page = 2; res != null && res.Data != null && res.Data.Count == (page - 1) * 20; page++)
                    {
                        var nextPage = EntryPoint.serverHelper.PostGetPayAccounts(new RequestWithPage { SQL = string.Empty, PageNumber = page, PageSize = 20 },
                            EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "!@#$%^&*(****************)");
                        // A missing later page ends paging but keeps the rows already gathered.
                        if (nextPage == null || nextPage.Data == null) break;
                        res.Data.AddRange(nextPage.Data);
                    }
                    // Success is read from the first response only; later pages just contribute
                    // rows.
                    if (res != null && res.Success && res.Data != null)
                    {
                        int count = res.Data.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // IDs are overwritten with 1-based positions in server order, so the
                            // first row gets 1 and a list of 27 ends at 27; any ID sent by the
                            // server is replaced.
                            res.Data[i].ID = i + 1;
                        }
                        // The shared code list is sorted by SettingCode and built on the worker
                        // thread, before the grid is refreshed.
                        EntryPoint.vmRoot.PayAccountIDLst = res.Data.OrderBy(x=>x.SettingCode).Select(o => o.SettingCode).ToList();
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            uiWaitingRing.IsActive = false;
                            uiWaitingGrid.Visibility = Visibility.Hidden;
                            // A new collection is created on the dispatcher instead of filling the
                            // bound one, since an ObservableCollection bound to the grid must be
                            // changed on the UI thread.
                            EntryPoint.vmPayAccount.LstPayAccount = new ObservableCollection<PayAccount>(res.Data);
                        }));
                    }
                    else
                    {
                        // On failure or a null result the old list stays in the grid; only the
                        // overlay is cleared.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            uiWaitingRing.IsActive = false;
                            uiWaitingGrid.Visibility = Visibility.Hidden;
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the requests is shown in a message box after the overlay
                    // is cleared.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        uiWaitingRing.IsActive = false;
                        uiWaitingGrid.Visibility = Visibility.Hidden;
                        MessageBox.Show(ex.Message);
                    }));
                }
            });
            // Background threads do not keep the process alive if the app closes mid-request.
            thread.IsBackground = true;
            thread.Start();

            // The overlay is shown after the worker starts. The worker hides it again on the
            // dispatcher whatever the result.
            uiWaitingGrid.Visibility = Visibility.Visible;
            uiWaitingRing.IsActive = true;
        }
        /// <summary>
        /// Type 0 clears the fields of the existing ItemEdit object in place; any other value loads
        /// the selected row. The three key-file paths are cleared in both cases, so the panel does
        /// not show paths from the previous edit.
        /// </summary>
        void UpdateEditValue(int type)
        {
            //type :0 添加 1编辑
            
            EntryPoint.vmPayAccount.Path_AliPublicKey = string.Empty;
            EntryPoint.vmPayAccount.Path_AliMerchantPublicKey = string.Empty;
            EntryPoint.vmPayAccount.Path_AliMerchantPrivateKey = string.Empty;
            if (type == 0)
            {
                EntryPoint.vmPayAccount.ItemEdit.AliAppID = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.AliMerchantPrivateKey = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.AliMerchantPublicKey = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.AliPID = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.AliPublicKey = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.Remark = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.RID = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.SettingCode = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.SettingName = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxAppID = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxAppSecert = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxExpire = 0;
                EntryPoint.vmPayAccount.ItemEdit.WxKey = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxLocalIP = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxMchID = string.Empty;
                EntryPoint.vmPayAccount.ItemEdit.WxNotifyUrl = string.Empty;
            }
            else
            {
                if (EntryPoint.vmPayAccount.DataGridSelectIndex > -1)
                {
                    // ItemEdit is replaced by the result of CopyHelper.Copy on the row rather than
                    // pointed at the row itself.
                    EntryPoint.vmPayAccount.ItemEdit = CommonUtility.CopyHelper.Copy(EntryPoint.vmPayAccount.LstPayAccount[EntryPoint.vmPayAccount.DataGridSelectIndex]);
                }
            }
        }

        /// <summary>
        /// Always true, so the open-file command is never disabled.
        /// </summary>
        private bool CanOpenFile(object obj)
        {
            return true;
        }

        /// <summary>
        /// obj is the command parameter naming the target text field and picks which key property
        /// is filled. Null or an unknown name falls to default and opens no dialog.
        /// </summary>
        public void DoOpenFile(object obj)
        {
            string name = obj as string;

            OpenFileDialog ofd = new OpenFileDialog();
            switch (name)
            {
                case "txAliPublicKey":
                    ofd.InitialDirectory = Environment.CurrentDirectory;
                    if (ofd.ShowDialog() == true)
                    {
                        EntryPoint.vmPayAccount.Path_AliPublicKey = ofd.FileName;
                        // The file is read on a worker thread and the text is written to ItemEdit
                        // on the dispatcher, so the bound box updates on the UI thread. The path
                        // is stored first and read back inside the thread.
                        Thread thread = new Thread(() =>
                        {
                            string key = System.IO.File.ReadAllText(EntryPoint.vmPayAccount.Path_AliPublicKey);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                EntryPoint.vmPayAccount.ItemEdit.AliPublicKey = key;
                            }));

                        });
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    break;
                case "txAliMerchantPublicKey":
                    ofd.InitialDirectory = Environment.CurrentDirectory;
                    if (ofd.ShowDialog() == true)
                    {
                        EntryPoint.vmPayAccount.Path_AliMerchantPublicKey = ofd.FileName;
                        Thread thread = new Thread(() =>
                        {
                            string key = System.IO.File.ReadAllText(EntryPoint.vmPayAccount.Path_AliMerchantPublicKey);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                EntryPoint.vmPayAccount.ItemEdit.AliMerchantPublicKey = key;
                            }));

                        });
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    break;
                case "txAliMerchantPrivateKey":
                    ofd.InitialDirectory = Environment.CurrentDirectory;
                    if (ofd.ShowDialog() == true)
                    {
                        EntryPoint.vmPayAccount.Path_AliMerchantPrivateKey = ofd.FileName;
                        Thread thread = new Thread(() =>
                        {
                            string key = System.IO.File.ReadAllText(EntryPoint.vmPayAccount.Path_AliMerchantPrivateKey);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                EntryPoint.vmPayAccount.ItemEdit.AliMerchantPrivateKey = key;
                            }));

                        });
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Requires a non-blank SettingName; other fields go to the server as entered. The list is
        /// refetched only when the response succeeds and carries data.
        /// </summary>
        void AccountAdd()
        {
            if (string.IsNullOrWhiteSpace(EntryPoint.vmPayAccount.ItemEdit.SettingName))
            {
                MessageBox.Show("请输入账号名称");
                return;
            }

            Thread thread = new Thread(() =>
            {
                var res = EntryPoint.serverHelper.PostCashSettingAddItem(EntryPoint.vmPayAccount.ItemEdit,
                    EntryPoint.AppSetting.FullServerUrl,
                        EntryPoint.AppSetting.Server_TimeOutSecond,
                        "!@#$%^&*(****************)");
                if (res != null && res.Success && res.Data != null)
                {
                    this.Dispatcher.Invoke(new Action(()=> { UpdateList(); }));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
        void AccountUpdate()
        {
            // CopyEx builds the update request from ItemEdit, and ChangeList names the 14 fields
            // to send as changed; SettingCode and RID are not among them.
            PayAccountSet pas = CommonUtility.CopyHelper.CopyEx<PayAccountSet, PayAccount>(EntryPoint.vmPayAccount.ItemEdit);
            pas.ChangeList = new List<string>() { "SettingName", "WxAppID", "WxMchID", "WxKey", "WxAppSecert", "WxLocalIP", 
                "WxNotifyUrl", "WxExpire", "AliAppID", "AliPublicKey", "AliMerchantPublicKey", "AliMerchantPrivateKey", 
                "AliPID", "Remark"};

            Thread thread = new Thread(() =>
            {
                var res = EntryPoint.serverHelper.PostCashSettingUpdateItem(pas,
                    EntryPoint.AppSetting.FullServerUrl,
                        EntryPoint.AppSetting.Server_TimeOutSecond,
                        "!@#$%^&*(****************)");
                if (res != null && res.Success && res.Data != null)
                {
                    this.Dispatcher.Invoke(new Action(() => { UpdateList(); }));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Called only after the caller has checked that a row is selected. ItemEdit is overwritten
        /// with the selected row, so an open edit panel loses its contents, and the row's RID is
        /// sent as the only entry in ExtendList.
        /// </summary>
        void AccountDelete()
        {
            EntryPoint.vmPayAccount.ItemEdit = CommonUtility.CopyHelper.Copy(EntryPoint.vmPayAccount.LstPayAccount[EntryPoint.vmPayAccount.DataGridSelectIndex]);
            List<CashSettingDelete> list = new List<CashSettingDelete>();
            list.Add(new CashSettingDelete
            {
                RID = EntryPoint.vmPayAccount.ItemEdit.RID
            });
            RequestCashSettingDelete req = new RequestCashSettingDelete
            {
                ExtendList = list
            };
            Thread thread = new Thread(() =>
            {
                var res = EntryPoint.serverHelper.PostCashSettingDeleteItem(req,
                    EntryPoint.AppSetting.FullServerUrl,
                        EntryPoint.AppSetting.Server_TimeOutSecond,
                        "!@#$%^&*(****************)");
                // Unlike add and update, a successful delete refreshes even when the response has
                // no data.
                if (res != null && res.Success )
                {
                    this.Dispatcher.Invoke(new Action(() => { UpdateList(); }));
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion

 
    }
}
