using System.Windows.Controls;

namespace ProjectBalance31.CustomCtrl
{
    /// <summary>
    /// 开关按钮：a CheckBox drawn as a switch; IsChecked and Checked/Unchecked work as on a CheckBox.
    /// </summary>
    public partial class SwitchButton : CheckBox
    {
        public SwitchButton()
        {
            InitializeComponent();
        }
    }
}
