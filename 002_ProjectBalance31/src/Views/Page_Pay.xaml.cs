/*
 * Runs a payment page with two tabs that switch between an account view and a detail view. On load
 * it stores a new view model in the shared EntryPoint.vmPayRoot, fills it with two localized tab
 * items, selects the first tab and binds to it. When the selection changes, the page for the tab
 * that lost focus is collapsed and the page for the new tab is shown, chosen by the item's idx.
 */
using ProjectBalance31.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;


namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_Pay.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Pay : UserControl
    {
        #region # 构造
        public Page_Pay()
        {
            InitializeComponent();

        }
        #endregion

        #region # 事件：初始时时绑定数据
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EntryPoint.vmPayRoot = new Page_PayViewModel();
            // The idx values 0 and 1 must match the cases in Lst_subPageMenu_SelectionChanged, or
            // switching tabs will not show any page.
            EntryPoint.vmPayRoot.TabAll = new ObservableCollection<Entity.ToolbarItem>() 
            { 
                new Entity.ToolbarItem(){funcName=Application.Current.Resources["payRootMenu_Page_PayAccount"].ToString() ,idx=0},
                new Entity.ToolbarItem(){funcName=Application.Current.Resources["payRootMenu_Page_PayDetail"].ToString(),idx=1},
            };
            EntryPoint.vmPayRoot.TabSelectedIndex = 0;

            //最后设置DataContext
            this.DataContext = EntryPoint.vmPayRoot;
        }
        #endregion

        #region # 事件：切换模块页面
        private void Lst_subPageMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region # 首先，收起被取消对应焦点的页面
            // On the first selection nothing has been deselected yet, so only the show step below
            // runs.
            if (e.RemovedItems.Count > 0)
            {
                // Each item is cast to ToolbarItem. An idx without a case leaves every page as it
                // is.
                switch (((Entity.ToolbarItem)e.RemovedItems[0]).idx)
                {
                    case 0: page_account.Visibility = Visibility.Collapsed; break;
                    case 1: page_payDetail.Visibility = Visibility.Collapsed; break;
                    default: break;
                }
            }
            #endregion

            #region # 然后，展开被获得对应焦点的页面
            if (e.AddedItems.Count > 0)
            {
                switch (((Entity.ToolbarItem)e.AddedItems[0]).idx)
                {
                    case 0: page_account.Visibility = Visibility.Visible; break;
                    case 1: page_payDetail.Visibility = Visibility.Visible; break;
                    default: break;
                }
            }
            #endregion
        }
        #endregion
    }
}
