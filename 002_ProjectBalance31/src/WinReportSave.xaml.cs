/*
 * Modal prompt for a template name that builds a full .frx path inside the folder given to the
 * constructor and returns it through ReportName. The name is checked, and an existing file needs
 * the user's consent before it is overwritten. DialogResult is set to true only when a path is
 * accepted. Exit closes the window without a result, leaving ReportName empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Yaohua.MUI.Windows.Controls;

using CommonUtility;
using Entity;

namespace ProjectBalance31
{
    /// <summary>
    /// WinReportSave.xaml 的交互逻辑
    /// </summary>
    public partial class WinReportSave : ModernWindow
    {
        /// <summary>
        /// Full path to save to; it is set only when the dialog is accepted.
        /// </summary>
        string _rtnName = string.Empty;
        string _path = string.Empty;

        public string ReportName { get { return _rtnName; } }

        public WinReportSave(string path)
        {
            InitializeComponent();

            _path = path;
        }

        /// <summary>
        /// 窗口拖动移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #region 界面事件

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace names are refused, and so are names with characters a file name
            // cannot hold, such as a folder separator, so the report stays in its folder.
            if (string.IsNullOrWhiteSpace(txNewName.Text))
            {
                MessageBox.Show("文件名不得为空!");
                return;
            }
            if (txNewName.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("文件名不合法!");
                return;
            }

            // Example: folder ...\report\chart and name Monthly give ...\report\chart\Monthly.frx.
            var tfi = string.Format("{0}\\{1}.frx", _path, txNewName.Text);
            if (System.IO.File.Exists(tfi))
            {
                // Answering No leaves the dialog open so another name can be typed.
                if (MessageBox.Show("已存在相同名称的文件，是否要覆盖？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    _rtnName = tfi;
                    this.DialogResult = true;
                }
            }
            else
            {
                _rtnName = tfi;
                this.DialogResult = true;
            }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
