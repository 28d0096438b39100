/*
 * Code-behind for a WPF user control whose only work is building the content its XAML defines.
 */
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SettingLanguage.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SettingLanguage : UserControl
    {
        public Page_SettingLanguage()
        {
            InitializeComponent();
        }
    }
}
