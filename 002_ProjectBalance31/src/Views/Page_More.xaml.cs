/*
 * Builds the page's three-entry submenu from localized resource strings and shows the child page
 * that matches the selected entry's idx. The view model is stored on EntryPoint, so the language
 * handler can rename the items in place and the bindings pick up the new names. Selection changes
 * collapse the old page and then show the new one.
 */
using Entity;
using ProjectBalance31.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Interaction logic for Page_More.xaml
    /// </summary>
    public partial class Page_More : UserControl
    {
        public Page_More()
        {
            InitializeComponent();
            // Subscribed in the constructor, so the handler can run before Loaded has created
            // vmMore.
            EntryPoint.LanguageChangedEvent += App_LanguageChangedEvent;
        }

        private void App_LanguageChangedEvent(object sender, LanguageInfo e)
        {
            // Indexes 0 to 2 follow the item order built in UserControl_Loaded and need TabAll to
            // hold at least three items.
            EntryPoint.vmMore.TabAll[0].funcName = App.Current.Resources["moreMenu_DeviceCfgEdit"].ToString();
            EntryPoint.vmMore.TabAll[1].funcName = App.Current.Resources["moreMenu_FwUpload"].ToString();
            EntryPoint.vmMore.TabAll[2].funcName = App.Current.Resources["moreMenu_ThirdPartyTools"].ToString();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded replaces the shared view model, so the selection resets to the first
            // entry.
            EntryPoint.vmMore = new Page_MoreViewModel() {
                TabAll = new System.Collections.ObjectModel.ObservableCollection<ToolbarItem>
                {
                    new ToolbarItem(){funcName = App.Current.Resources["moreMenu_DeviceCfgEdit"].ToString(), idx = 0},
                    new ToolbarItem(){funcName = App.Current.Resources["moreMenu_FwUpload"].ToString(), idx = 1},
                    new ToolbarItem(){funcName = App.Current.Resources["moreMenu_ThirdPartyTools"].ToString(), idx = 2},
                },
                TabSelectedIndex =  0
            };
            // Binds to the same instance the language handler edits.
            this.DataContext = EntryPoint.vmMore;
        }

        private void Lst_subPageMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Collapsing the old page first keeps one page visible; moving from idx 0 to 2 hides
            // page_Ini, then shows page_ThirdPartyTools.
            if (e.RemovedItems.Count > 0)
            {
                switch (((ToolbarItem)e.RemovedItems[0]).idx)
                {
                    case 0: page_Ini.Visibility = Visibility.Collapsed; break;
                    case 1: page_fireware.Visibility = Visibility.Collapsed;break;
                    case 2: page_ThirdPartyTools.Visibility = Visibility.Collapsed; break;
                    default:; break;
                }
            }

            // When the selection is cleared, no page is shown.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            switch (((ToolbarItem)e.AddedItems[0]).idx)
            {
                case 0: page_Ini.Visibility = Visibility.Visible;break;
                case 1: page_fireware.Visibility = Visibility.Visible;break;
                case 2: page_ThirdPartyTools.Visibility = Visibility.Visible; break;
                // An idx outside 0 to 2 changes no page.
                default: ; break;
            }
        }
    }
}
