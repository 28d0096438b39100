/*
 * Modal picker that lists the .frx files of one folder and returns the full path of the chosen
 * file through ReportName. Open stays disabled until a row is selected. Open sets DialogResult to
 * true, which closes the window, while Exit closes it without a result, so ShowDialog returns
 * false and ReportName stays empty.
 */
using System;
using System.Collections.ObjectModel;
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
    /// WinReportOpen.xaml 的交互逻辑
    /// </summary>
    public partial class WinReportOpen : ModernWindow
    {
        string _path = string.Empty;

        #region prop

        /// <summary>
        /// Full path of the chosen template; it stays empty unless Open was used.
        /// </summary>
        string rtnName = string.Empty;
 
        ObservableCollection<LogEntity> _source = new ObservableCollection<LogEntity>();

        public string ReportName { get { return rtnName; } }

        #endregion

        public WinReportOpen(string path)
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
            // Disabled until a selection exists, so Open cannot be pressed before a file is
            // chosen.
            btnOpen.IsEnabled = false;

            var files = System.IO.Directory.GetFiles(_path, "*.frx");
            if (files != null && files.Length > 0)
            {
                for (int i = 0, j = files.Length; i < j; i++)
                {
                    var finfo = new System.IO.FileInfo(files[i]);

                    _source.Add(new LogEntity()
                    {
                        Log = finfo.Name.Replace(finfo.Extension, string.Empty),
                        Ext = finfo.FullName
                    });
                }
            }

            lvFiles.ItemsSource = _source;
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            if (lvFiles.SelectedIndex < 0) return;

            rtnName = _source[lvFiles.SelectedIndex].Ext;
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void LvFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This only enables the button; clearing the selection leaves it enabled, which is why
            // BtnOpen checks the index again.
            if (lvFiles.SelectedIndex > -1)
                btnOpen.IsEnabled = true;
        }

        #endregion
    }
}
