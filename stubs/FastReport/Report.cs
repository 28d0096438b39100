// Stand-in for the FastReport reporting library (not available): a report is the list of its data sources with
// their Enabled flags, kept in a small XML file; Prepare lays the rows of the enabled, registered tables out as text pages.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FastReport.Preview;

namespace FastReport
{
    public delegate void CustomLoadEventHandler(object sender, CustomLoadEventArgs e);

    public class CustomLoadEventArgs : System.EventArgs
    {
        public CustomLoadEventArgs(Report report, string fileName)
        {
            Report = report;
            FileName = fileName;
        }

        public Report Report { get; }
        public string FileName { get; }
    }

    public class DataSource
    {
        internal DataSource(string name) { Name = name; }

        internal string Name { get; }
        internal DataTable Table { get; set; }
        public bool Enabled { get; set; }
    }

    public class Report
    {
        const int RowsPerPage = 40;
        const string NewLine = "\r\n";

        string baseReport;
        readonly List<string> prepared = new List<string>();

        /// <summary>Raised by Load for the file named in the BaseReport attribute; without a handler Load reads it itself.</summary>
        public event CustomLoadEventHandler LoadBaseReport;

        public PreviewControl Preview { get; set; }

        internal List<DataSource> DataSources { get; } = new List<DataSource>();

        /// <summary>A source not yet in the report is added disabled.</summary>
        public void RegisterData(DataTable data, string name)
        {
            Add(name).Table = data;
        }

        DataSource Add(string name)
        {
            var ds = GetDataSource(name);
            if (ds == null)
                DataSources.Add(ds = new DataSource(name));
            return ds;
        }

        public DataSource GetDataSource(string name)
        {
            return DataSources.FirstOrDefault(d => d.Name == name);
        }

        /// <summary>Back to an empty report: only the registered tables stay, disabled.</summary>
        internal void Clear()
        {
            baseReport = null;
            DataSources.RemoveAll(d => d.Table == null);
            DataSources.ForEach(d => d.Enabled = false);
        }

        public void Load(string fileName)
        {
            var root = XDocument.Load(fileName).Root;
            Clear();
            var b = (string)root.Attribute("BaseReport");
            if (b != null)
            {
                var path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), b);
                if (LoadBaseReport != null)
                    LoadBaseReport(this, new CustomLoadEventArgs(this, path));
                else
                    Load(path);
            }
            baseReport = b;
            foreach (var e in root.Elements("DataSource"))
                Add((string)e.Attribute("Name")).Enabled = (bool)e.Attribute("Enabled");
        }

        public void Save(string fileName)
        {
            new XElement("Report",
                baseReport == null ? null : new XAttribute("BaseReport", baseReport),
                DataSources.Select(d => new XElement("DataSource", new XAttribute("Name", d.Name), new XAttribute("Enabled", d.Enabled))))
                .Save(fileName);
        }

        /// <summary>One or more pages per enabled table: its name, the column header and up to RowsPerPage rows.</summary>
        public bool Prepare()
        {
            prepared.Clear();
            foreach (var ds in DataSources.Where(d => d.Enabled && d.Table != null))
            {
                var t = ds.Table;
                var cells = new List<string[]> { t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() };
                cells.AddRange(t.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()));
                var widths = Enumerable.Range(0, t.Columns.Count).Select(i => cells.Max(c => c[i].Length)).ToArray();
                var lines = cells.Select(c => string.Join("  ", c.Select((v, i) => v.PadRight(widths[i])))).ToList();
                var head = ds.Name + NewLine + lines[0] + NewLine + new string('-', lines[0].Length) + NewLine;
                for (int i = 1; i == 1 || i < lines.Count; i += RowsPerPage)
                    prepared.Add(head + string.Join(NewLine, lines.Skip(i).Take(RowsPerPage)));
            }
            return prepared.Count > 0;
        }

        public void ShowPrepared()
        {
            Preview.ShowPages(prepared);
        }
    }
}
