/*
 * Lists the .frx templates in the folder chosen by SetReportType. When one is selected, it loads
 * the template, binds it under the name "AppData" to the table kept from the constructor, prepares
 * it and shows its pages in a FastReport preview control hosted through WindowsFormsHost.
 * SetReportType must be called before the window loads, since loading reads the file list from
 * _currentPath. The preview's own toolbar is hidden, and WPF buttons call its print, zoom and
 * paging methods. The page box and the PageChanged event keep the shown page number and the
 * preview in step.
 */
using FastReport;
using FastReport.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Yaohua.MUI.Windows.Controls;
using System.Data;

using CommonUtility;

using Entity;

using FastReport.Preview;
using System.Windows.Forms.Integration;

namespace ProjectBalance31
{
    /// <summary>
    /// WinPrintPreview.xaml 的交互逻辑
    /// </summary>
    public partial class WinPrintPreview : ModernWindow
    {
        /// <summary>
        /// Chosen report kind; in this class it is only used to derive _currentPath.
        /// </summary>
        EnumReportType _type;
        string _currentPath = string.Empty;

        #region prop

        /// <summary>
        /// Backs the file list: Log holds the name shown and Ext the full path that gets loaded.
        /// </summary>
        ObservableCollection<LogEntity> _source = new ObservableCollection<LogEntity>();
        System.Data.DataTable _dt = null;

        #endregion

        #region for fastReport

        PreviewControl preview = new PreviewControl();
        Report report = new Report();

        /// <summary>
        /// Must match the name used in WinPrintDesigner so that templates designed there find their
        /// data.
        /// </summary>
        private const string DataTableName = "AppData";

        #endregion

        public WinPrintPreview(System.Data.DataTable dt)
        {
            InitializeComponent();

            _dt = CopyHelper.Copy<System.Data.DataTable>(dt);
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
            Res.LocaleFolder = Environment.CurrentDirectory + "\\I18R\\Report";
            if (string.IsNullOrWhiteSpace(EntryPoint.CurrentLanguage.Code)
                || EntryPoint.CurrentLanguage.Code == EntryPoint.EnglishCode)
                Res.LoadEnglishLocale();
            else
                Res.LoadLocale(Res.LocaleFolder + "\\" + EntryPoint.CurrentLanguage.Code + ".frl");

            // Setup the preview instancce
            this.preview.ToolbarVisible = false;
            this.preview.UIStyle = UIStyle.Office2003;
            this.preview.PageChanged += Preview_PageChanged;
            // Linking the preview makes ShowPrepared render into this hosted control.
            this.report.Preview = this.preview;

            this.WindowsFormsHost_FastReport.Child = this.preview;

            //load files info
            var files = System.IO.Directory.GetFiles(_currentPath, "*.frx");
            if (files != null && files.Length > 0)
            {
                for (int i = 0, j = files.Length; i < j; i++)
                {
                    var finfo = new System.IO.FileInfo(files[i]);

                    // Example: ...\report\record\Invoice.frx is listed as Invoice, and its full
                    // path is kept for loading.
                    _source.Add(new LogEntity()
                    {
                        Log = finfo.Name.Replace(finfo.Extension, string.Empty),
                        Ext = finfo.FullName
                    });
                }
            }

            // The list is filled once at load, so templates saved later appear only after the
            // window is reopened.
            lvFiles.ItemsSource = _source;
        }
        private void Preview_PageChanged(object sender, EventArgs e)
        {
            // Mirrors the current page into the box that TxPage_KeyDown reads.
            this.txPage.Text = this.preview.PageNo.ToString();
        }

        private void LvFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection gives index -1, and nothing is loaded then.
            if (lvFiles.SelectedIndex < 0) return;

            // Indexing _source works because it is the ItemsSource, so list positions and
            // collection positions agree.
            var reportName = _source[lvFiles.SelectedIndex].Ext;

            // A missing or broken file, or a report that fails to prepare, is reported to the user.
            try
            {
                this.report.Load(reportName);
                // Data is registered after Load so the template just loaded is bound to _dt; each
                // new selection repeats the whole load, prepare and show sequence.
                this.report.RegisterData(_dt, DataTableName);
                this.report.Prepare();
                this.report.ShowPrepared();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            this.preview.Print();
        }

        private void BtnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            this.preview.ZoomOut();
        }

        private void BtnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            this.preview.ZoomIn();
        }

        private void BtnPageFirst_Click(object sender, RoutedEventArgs e)
        {
            this.preview.First();
        }

        private void BtnPagePrior_Click(object sender, RoutedEventArgs e)
        {
            this.preview.Prior();
        }

        private void BtnPageNext_Click(object sender, RoutedEventArgs e)
        {
            this.preview.Next();
        }

        private void BtnPageLast_Click(object sender, RoutedEventArgs e)
        {
            this.preview.Last();
        }

        private void TxPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;

            int page = -1;
            // Acts only on Enter; text that is not a whole number is ignored, and the preview
            // stays on its page.
            if (int.TryParse(this.txPage.Text, out page))
                this.preview.PageNo = page;
        }

        #endregion

        /// <summary>
        /// 设置单据打印样式
        /// </summary>
        /// <param name="setting"></param>
        public void SetReportType(EnumReportType setting)
        {
            _type = setting;
            // Uses the same folder rule as WinPrintDesigner, so the preview lists the templates
            // saved there for the same report kind.
            _currentPath = Environment.CurrentDirectory + "\\report\\" + (_type == EnumReportType.Record ? "record" : "chart");
            if (!System.IO.Directory.Exists(_currentPath))
                System.IO.Directory.CreateDirectory(_currentPath);
        }
    }
}
