using Entity;
using ProjectBalance31.Event;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinMain.xaml 的交互逻辑。Closing it with WantToExit false returns to login (EntryPoint's
    /// loop); the exit button sets WantToExit and shuts the application down.
    /// </summary>
    public partial class WinMain : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        /// <summary>
        /// Resource keys of the toolbar items; the position is the item's idx.
        /// </summary>
        private static readonly string[] mainMenuKeys = { "mainMenu_DeviceMonitor", "mainMenu_DeviceSetting", "mainMenu_RecordView", "mainMenu_Charts", "mainMenu_Pay", "mainMenu_More" };

        public WinMain()
        {
            // The pages read vmRoot (and its two lists) from their Loaded on, so it is built first.
            EntryPoint.vmRoot = new WinMainViewModel()
            {
                DeviceInfoLst = new List<string>(),
                PayAccountIDLst = new List<string>(),
                ToolBarMenu = new ObservableCollection<ToolbarItem>(),
            };
            for (int i = 0; i < mainMenuKeys.Length; i++)
            {
                string name = Application.Current.Resources[mainMenuKeys[i]].ToString();
                EntryPoint.vmRoot.ToolBarMenu.Add(new ToolbarItem() { funcName = name, funcToolTip = name, idx = i });
            }
            EntryPoint.vmRoot.UserSettingCMD = new RelayCommand(DoUserSetting, CanUserSetting);
            EntryPoint.vmRoot.AppSettingCMD = new RelayCommand(DoAppSetting, CanAppSetting);
            EntryPoint.vmRoot.LanguageSettingCMD = new RelayCommand(DoLanguageSetting, CanLanguageSetting);
            EntryPoint.vmRoot.UserMenuCMD = new RelayCommand(DoUserMenu, CanUserMenu);
            EntryPoint.vmRoot.ReloginCMD = new RelayCommand(DoRelogin, CanRelogin);

            InitializeComponent();

            btnUserMenu.Content = EntryPoint.user == null ? string.Empty : EntryPoint.user.UserNameCn;
            EntryPoint.LanguageChangedEvent += new OperLanguageChangedEvent(App_LanguageChangedEvent);
            this.DataContext = EntryPoint.vmRoot;
        }

        private void App_LanguageChangedEvent(object sender, LanguageInfo e)
        {
            foreach (ToolbarItem item in EntryPoint.vmRoot.ToolBarMenu)
            {
                item.funcName = Application.Current.Resources[mainMenuKeys[item.idx]].ToString();
                item.funcToolTip = item.funcName;
            }
        }

        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// A new WinMain is built on every login, so this one lets go of the shared event and the
        /// polling thread.
        /// </summary>
        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            EntryPoint.LanguageChangedEvent -= App_LanguageChangedEvent;
            page_monitor.StopUpdateDeviceShow();
        }

        private UIElement PageOf(object item)
        {
            switch (((ToolbarItem)item).idx)
            {
                case 0: return page_monitor;
                case 1: return page_setting;
                case 2: return page_record;
                case 3: return page_charts;
                case 4: return page_pay;
                case 5: return page_more;
                default: return null;
            }
        }

        private void Lst_mainMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
                PageOf(e.RemovedItems[0]).Visibility = Visibility.Collapsed;
            if (e.AddedItems.Count > 0)
                PageOf(e.AddedItems[0]).Visibility = Visibility.Visible;
        }

        #region 用户菜单命令
        private bool CanUserSetting(object obj)
        {
            return !EntryPoint.vmRoot.IsDoingUserSetting && EntryPoint.user_permission.Enable_AccountManage;
        }

        private void DoUserSetting(object obj)
        {
            EntryPoint.vmRoot.IsDoingUserSetting = true;
            EntryPoint.vmRoot.ShowUserMenu = false;
            new WinAccountManage() { Owner = this }.ShowDialog();
            EntryPoint.vmRoot.IsDoingUserSetting = false;
        }

        private bool CanAppSetting(object obj)
        {
            return !EntryPoint.vmRoot.IsDoingAppSetting;
        }

        private void DoAppSetting(object obj)
        {
            EntryPoint.vmRoot.IsDoingAppSetting = true;
            ShowAppSetting(0);
            EntryPoint.vmRoot.IsDoingAppSetting = false;
        }

        private bool CanLanguageSetting(object obj)
        {
            return !EntryPoint.vmRoot.IsDoingLanguageSetting;
        }

        private void DoLanguageSetting(object obj)
        {
            EntryPoint.vmRoot.IsDoingLanguageSetting = true;
            ShowAppSetting(2);
            EntryPoint.vmRoot.IsDoingLanguageSetting = false;
        }

        /// <summary>
        /// Opens the settings on the given tab (2 is the language tab), then refreshes the record
        /// grid's headers from the settings and language that may have changed.
        /// </summary>
        private void ShowAppSetting(int tabIndex)
        {
            EntryPoint.vmRoot.ShowUserMenu = false;
            WinAppSetting win = new WinAppSetting() { Owner = this };
            // Added after the window's own Loaded handler, so it runs once the tabs exist.
            win.Loaded += (s, e) => EntryPoint.vmAppSetting.TabSelectedIndex = tabIndex;
            win.ShowDialog();
            page_record.UpdateHeaders();
        }

        private bool CanUserMenu(object obj)
        {
            return !EntryPoint.vmRoot.IsDoingUserMenu;
        }

        private void DoUserMenu(object obj)
        {
            EntryPoint.vmRoot.IsDoingUserMenu = true;
            EntryPoint.vmRoot.ShowUserMenu = !EntryPoint.vmRoot.ShowUserMenu;
            EntryPoint.vmRoot.IsDoingUserMenu = false;
        }

        private bool CanRelogin(object obj)
        {
            return !EntryPoint.vmRoot.IsDoingRelogin;
        }

        /// <summary>
        /// WantToExit stays false, so EntryPoint shows the login window again.
        /// </summary>
        private void DoRelogin(object obj)
        {
            EntryPoint.vmRoot.IsDoingRelogin = true;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Shutdown is queued in the same operation that ends the modal loop, so it runs in
        /// EntryPoint's app.Run() after ShowDialog has returned.
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            EntryPoint.WantToExit = true;
            this.Close();
            Application.Current.Shutdown();
        }
    }
}
