/*
 * Code-behind for the About view. It only loads the XAML layout and has no data context or event
 * handling of its own.
 */
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_About.xaml 的交互逻辑
    /// </summary>
    public partial class Page_About : UserControl
    {
        public Page_About()
        {
            InitializeComponent();
        }
    }
}
