/*
 * Hosts the FastReport Windows Forms designer inside a WPF window through WindowsFormsHost, and
 * registers a copy of one DataTable as "AppData" so templates can be designed against it.
 * SetReportType picks the folder under the working directory's report folder where templates live.
 * It must run before the window opens, because the open and save dialogs are built from that path.
 * On load the window sets the report locale, configures the designer and hooks FastReport's global
 * open and save events, so WinReportOpen and WinReportSave replace the standard file dialogs; on
 * close those hooks are removed.
 */
using FastReport;
using FastReport.Design;
using FastReport.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Yaohua.MUI.Windows.Controls;
using System.Data;

using CommonUtility;

using Entity;

using System.Windows.Forms.Integration;
using FastReport.Design.StandardDesigner;

namespace ProjectBalance31
{
    /// <summary>
    /// WinPrintDesigner.xaml 的交互逻辑
    /// </summary>
    public partial class WinPrintDesigner : ModernWindow
    {
       
        /// <summary>
        /// Chosen report kind; in this class it is only used to derive _currentPath.
        /// </summary>
        EnumReportType _type;
        /// <summary>
        /// Folder holding the .frx templates for the chosen kind; it stays empty until
        /// SetReportType runs.
        /// </summary>
        string _currentPath = string.Empty;

        #region prop

        System.Data.DataTable _dt = null;

        #endregion

        #region for fastReport

        /// <summary>
        /// The designer is a Windows Forms control; ModernWindow_Loaded shows it by making it the
        /// child of the WPF WindowsFormsHost.
        /// </summary>
        DesignerControl designer = new DesignerControl();
        Report report = new Report();

        /// <summary>
        /// Templates refer to their data source by this name, and WinPrintPreview registers under
        /// the same name, so a template saved here binds to the data there too.
        /// </summary>
        private const string DataTableName = "AppData";

        #endregion

        public WinPrintDesigner(System.Data.DataTable dt)
        {
            InitializeComponent();

            // The window keeps the table returned by CopyHelper.Copy, not the reference it was
            // given.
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
            // An empty code or the English code loads the built-in English strings; any other code
            // loads a file named after it, e.g. code zh-CN reads I18R\Report\zh-CN.frl under the
            // working directory.
            if (string.IsNullOrWhiteSpace(EntryPoint.CurrentLanguage.Code)
                || EntryPoint.CurrentLanguage.Code == EntryPoint.EnglishCode)
                Res.LoadEnglishLocale();
            else
                Res.LoadLocale(Res.LocaleFolder + "\\" + EntryPoint.CurrentLanguage.Code + ".frl");

            // Base reports of inherited templates are loaded through the same OpenReport path as
            // ordinary opens.
            this.report.LoadBaseReport += report_LoadBaseReport;
            this.report.RegisterData(_dt, DataTableName);
            // Enabling the registered source lets templates use it without the user switching it
            // on in the designer first.
            report.GetDataSource(DataTableName).Enabled = true;

            // Setup the designer instance
            this.designer.AskSave = true;
            this.designer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designer.ShowMainMenu = false;
            this.designer.AutoSize = true;
            this.designer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.designer.UIStyle = UIStyle.Office2003;
            this.designer.Report = this.report;
            this.designer.RefreshLayout();
            // The designer raises this when command states change, which keeps the WPF Save, Undo
            // and Redo buttons in step with it.
            this.designer.UIStateChanged += Designer_UIStateChanged;

            this.WindowsFormsHost_FastReport.Child = this.designer;

            WireupDesignerEvents();
            // Called once by hand because no state change has fired yet, so the buttons start with
            // the designer's initial command states.
            Designer_UIStateChanged(null, null);
        }
        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            // DesignerSettings belongs to FastReport's static Config, so these handlers outlive
            // the window; removing them stops later designers from routing their dialogs to this
            // closed window.
            FastReport.Utils.Config.DesignerSettings.CustomOpenDialog -= DesignerSettings_CustomOpenDialog;
            FastReport.Utils.Config.DesignerSettings.CustomOpenReport -= DesignerSettings_CustomOpenReport;
            FastReport.Utils.Config.DesignerSettings.CustomSaveDialog -= DesignerSettings_CustomSaveDialog;
            FastReport.Utils.Config.DesignerSettings.CustomSaveReport -= DesignerSettings_CustomSaveReport;
        }
        private void Designer_UIStateChanged(object sender, EventArgs e)
        {
            btnSave.IsEnabled = designer.cmdSave.Enabled;
            btnUndo.IsEnabled = designer.cmdUndo.Enabled;
            btnRedo.IsEnabled = designer.cmdRedo.Enabled;
        }

        private void BtnNew_Click(object sender, RoutedEventArgs e)
        {
            this.designer.cmdNew.Invoke();
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            this.designer.cmdOpen.Invoke();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            this.designer.cmdSave.Invoke();
        }

        private void BtnUndo_Click(object sender, RoutedEventArgs e)
        {
            this.designer.cmdUndo.Invoke();
        }

        private void BtnRedo_Click(object sender, RoutedEventArgs e)
        {
            this.designer.cmdRedo.Invoke();
        }

        #endregion

        #region for fastreport

        private void WireupDesignerEvents()
        {
            // While these handlers are subscribed, every open and save in FastReport's designer
            // goes through the handlers below instead of the standard file dialogs.
            FastReport.Utils.Config.DesignerSettings.CustomOpenDialog += DesignerSettings_CustomOpenDialog;
            FastReport.Utils.Config.DesignerSettings.CustomOpenReport += DesignerSettings_CustomOpenReport;
            FastReport.Utils.Config.DesignerSettings.CustomSaveDialog += DesignerSettings_CustomSaveDialog;
            FastReport.Utils.Config.DesignerSettings.CustomSaveReport += DesignerSettings_CustomSaveReport;
        }

        /// <summary>
        /// 设置单据打印样式
        /// </summary>
        /// <param name="setting"></param>
        public void SetReportType(EnumReportType setting)
        {
            _type = setting;
            // Example: Record gives <working directory>\report\record, and any other value gives
            // ...\report\chart; the folder is created if absent so the dialogs can list it and
            // write into it.
            _currentPath = Environment.CurrentDirectory + "\\report\\" + (_type == EnumReportType.Record ? "record" : "chart");
            if (!System.IO.Directory.Exists(_currentPath))
                System.IO.Directory.CreateDirectory(_currentPath);
        }

        private void report_LoadBaseReport(object sender, CustomLoadEventArgs e)
        {
            OpenReport(e.Report, e.FileName);
        }

        private void DesignerSettings_CustomOpenDialog(object sender, OpenSaveDialogEventArgs e)
        {
            WinReportOpen winOp = new WinReportOpen(_currentPath);
            // ShowDialog returns true only when the user picked a file with Open; closing any
            // other way gives false, which cancels the open and leaves the name empty.
            e.Cancel = !(bool)winOp.ShowDialog();
            e.FileName = winOp.ReportName;
        }

        private void DesignerSettings_CustomOpenReport(object sender, OpenSaveReportEventArgs e)
        {
            OpenReport(e.Report, e.FileName);
        }

        private void DesignerSettings_CustomSaveDialog(object sender, OpenSaveDialogEventArgs e)
        {
            WinReportSave winSe = new WinReportSave(_currentPath);
            e.Cancel = !(bool)winSe.ShowDialog();
            e.FileName = winSe.ReportName;
        }

        private void DesignerSettings_CustomSaveReport(object sender, OpenSaveReportEventArgs e)
        {
            SaveReport(e.Report, e.FileName);
            // Saving can change the state of the save command, so the button is refreshed right
            // after the write.
            btnSave.IsEnabled = designer.cmdSave.Enabled;
        }

        private void OpenReport(Report report, string reportName)
        {
            // Loads into whichever report the event passes in, not the report field.
            report.Load(reportName);
        }

        private void SaveReport(Report report, string reportName)
        {
            report.Save(reportName);
        }

        #endregion
    }
}
