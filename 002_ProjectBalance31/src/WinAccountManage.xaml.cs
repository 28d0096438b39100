/*
 * Hosts three sub-pages (company, user, device), switched from a toolbar list, in a window that
 * drags by its title bar. On load it builds a new view model and stores it in the shared
 * EntryPoint.vmAccountManage, fills its toolbar from application resources, wires the close
 * command and binds the window to it. A selection change collapses the page of the item left and
 * shows the page of the item chosen, keyed by each item's idx. The close command is guarded by the
 * view model's IsDoingClose flag.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectBalance31
{
    /// <summary>
    /// WinAccountManage.xaml 的交互逻辑
    /// </summary>
    public partial class WinAccountManage : Yaohua.MUI.Windows.Controls.ModernWindow
    {
        public WinAccountManage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DragMove is called only for the left button, because WPF's DragMove throws when the left
        /// button is not pressed.
        /// </summary>
        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is created again on every load and replaces whatever
            // EntryPoint.vmAccountManage held before.
            EntryPoint.vmAccountManage = new WinAccountManageViewModel();
            // The idx values 0, 1 and 2 are the keys the switches in
            // Lst_subPageMenu_SelectionChanged match against; each item uses one resource string
            // for both its name and its tooltip.
            EntryPoint.vmAccountManage.ToolBarMenu = new System.Collections.ObjectModel.ObservableCollection<ToolbarItem>()
            {
                new ToolbarItem(){ funcName = Application.Current.Resources["accountManageMenu_Corp"].ToString(), funcToolTip = Application.Current.Resources["accountManageMenu_Corp"].ToString(), idx=0},
                new ToolbarItem(){ funcName = Application.Current.Resources["accountManageMenu_User"].ToString(), funcToolTip = Application.Current.Resources["accountManageMenu_User"].ToString(), idx=1},
                new ToolbarItem(){ funcName = Application.Current.Resources["accountManageMenu_Device"].ToString(), funcToolTip = Application.Current.Resources["accountManageMenu_Device"].ToString(), idx=2}
            };
            // Starts on the company entry, idx 0.
            EntryPoint.vmAccountManage.ToolBarMenuSelectedIndex = 0;
            EntryPoint.vmAccountManage.IsDoingClose = false;

            // CanClose reads IsDoingClose, so the command is disabled while DoClose is running.
            EntryPoint.vmAccountManage.CloseCMD = new RelayCommand(DoClose, CanClose);

            this.DataContext = EntryPoint.vmAccountManage;
        }

        /// <summary>
        /// Only the first removed and the first added item are read, and hiding runs before
        /// showing. For example, going from User to Device collapses page_user (idx 1), then shows
        /// page_dev (idx 2); an idx outside 0 to 2 changes no page.
        /// </summary>
        private void Lst_subPageMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count != 0)
            {
                switch (((ToolbarItem)e.RemovedItems[0]).idx)
                {
                    case 0:
                        page_corp.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        page_user.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        page_dev.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }

            if (e.AddedItems.Count != 0)
            {
                switch (((ToolbarItem)e.AddedItems[0]).idx)
                {
                    case 0:
                        page_corp.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        page_user.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        page_dev.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
        }

        private bool CanClose(object obj)
        {
            return !EntryPoint.vmAccountManage.IsDoingClose;
        }

        public void DoClose(object obj)
        {
            // The flag is raised before Close and cleared after it, so CanClose returns false for
            // the whole close and true again once it ends.
            EntryPoint.vmAccountManage.IsDoingClose = true;

            this.Close();

            EntryPoint.vmAccountManage.IsDoingClose = false;
        }
    }
}
