/*
 * Code-behind for a WPF user control that only loads its XAML-defined content; it holds no logic.
 */
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SettingHttpServer.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SettingHttpServer : UserControl
    {
        public Page_SettingHttpServer()
        {
            InitializeComponent();
        }
    }
}
