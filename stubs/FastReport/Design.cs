// Stand-in for the FastReport reporting library (not available): the designer's commands and the shared settings
// whose events let the program supply the open/save dialogs and the reading/writing of report files.
using System;

namespace FastReport.Design
{
    public delegate void OpenSaveDialogEventHandler(object sender, OpenSaveDialogEventArgs e);

    public delegate void OpenSaveReportEventHandler(object sender, OpenSaveReportEventArgs e);

    public class OpenSaveDialogEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public string FileName { get; set; }
    }

    public class OpenSaveReportEventArgs : EventArgs
    {
        internal OpenSaveReportEventArgs(Report report, string fileName)
        {
            Report = report;
            FileName = fileName;
        }

        public Report Report { get; }
        public string FileName { get; }
    }

    public class DesignerSettings
    {
        public event OpenSaveDialogEventHandler CustomOpenDialog;
        public event OpenSaveDialogEventHandler CustomSaveDialog;
        public event OpenSaveReportEventHandler CustomOpenReport;
        public event OpenSaveReportEventHandler CustomSaveReport;

        /// <summary>The chosen file, or null when the dialog is cancelled or names none.</summary>
        internal string ShowDialog(object sender, bool save)
        {
            var e = new OpenSaveDialogEventArgs();
            (save ? CustomSaveDialog : CustomOpenDialog)?.Invoke(sender, e);
            return e.Cancel || string.IsNullOrEmpty(e.FileName) ? null : e.FileName;
        }

        /// <summary>Without a handler the report reads or writes the file itself.</summary>
        internal void OpenSaveReport(object sender, Report report, string fileName, bool save)
        {
            var handler = save ? CustomSaveReport : CustomOpenReport;
            if (handler != null)
                handler(sender, new OpenSaveReportEventArgs(report, fileName));
            else if (save)
                report.Save(fileName);
            else
                report.Load(fileName);
        }
    }

    public class DesignerCommand
    {
        readonly Action action;
        readonly Func<bool> enabled;

        internal DesignerCommand(string name, Action action, Func<bool> enabled)
        {
            Name = name;
            this.action = action;
            this.enabled = enabled;
        }

        internal string Name { get; }

        public bool Enabled { get { return enabled(); } }

        public void Invoke()
        {
            if (Enabled)
                action();
        }
    }
}
