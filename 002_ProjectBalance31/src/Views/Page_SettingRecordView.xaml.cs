/*
 * Code-behind for a WPF user control; its constructor only builds the XAML-defined content,
 * nothing more.
 */
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SettingRecordView.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SettingRecordView : UserControl
    {
        public Page_SettingRecordView()
        {
            InitializeComponent();
        }
    }
}
