// Stand-in for the FastReport reporting library (not available): the designer lists the report's data sources;
// checking one enables it. Its commands open and save through Config.DesignerSettings and undo/redo the checks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FastReport.Utils;

namespace FastReport.Design.StandardDesigner
{
    /// <summary>
    /// FastReport's own designer edits report pages, bands and objects on a design surface, and its
    /// Undo and Redo cover those edits; this control has none of that, so only the data-source
    /// checks can be changed or undone.
    /// </summary>
    public class DesignerControl : UserControl
    {
        readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        readonly MenuStrip menu = new MenuStrip();
        readonly Stack<bool[]> undo = new Stack<bool[]>();
        readonly Stack<bool[]> redo = new Stack<bool[]>();
        string fileName;
        bool modified;
        bool filling;

        public readonly DesignerCommand cmdNew;
        public readonly DesignerCommand cmdOpen;
        public readonly DesignerCommand cmdSave;
        public readonly DesignerCommand cmdUndo;
        public readonly DesignerCommand cmdRedo;

        public DesignerControl()
        {
            cmdNew = new DesignerCommand("New", New, () => true);
            cmdOpen = new DesignerCommand("Open", Open, () => true);
            cmdSave = new DesignerCommand("Save", Save, () => modified || fileName == null);
            cmdUndo = new DesignerCommand("Undo", () => Restore(undo, redo), () => undo.Count > 0);
            cmdRedo = new DesignerCommand("Redo", () => Restore(redo, undo), () => redo.Count > 0);
            foreach (var c in new[] { cmdNew, cmdOpen, cmdSave, cmdUndo, cmdRedo })
                menu.Items.Add(new ToolStripMenuItem(c.Name, null, (s, e) => c.Invoke()) { Tag = c });
            list.ItemCheck += List_ItemCheck;
            Controls.Add(list);
            Controls.Add(menu);
        }

        /// <summary>Ask whether to save a changed report before New or Open replaces it.</summary>
        public bool AskSave { get; set; }
        public bool ShowMainMenu { set { menu.Visible = value; } }
        public UIStyle UIStyle { get; set; }
        public Report Report { get; set; }

        public event EventHandler UIStateChanged;

        public void RefreshLayout()
        {
            filling = true;
            list.Items.Clear();
            foreach (var d in Report.DataSources)
                list.Items.Add(d.Name, d.Enabled);
            filling = false;
            UpdateState();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (ToolStripItem i in menu.Items)
                i.Text = Res.Get(((DesignerCommand)i.Tag).Name);
        }

        void UpdateState()
        {
            foreach (ToolStripItem i in menu.Items)
                i.Enabled = ((DesignerCommand)i.Tag).Enabled;
            UIStateChanged?.Invoke(this, EventArgs.Empty);
        }

        void List_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (filling) return;
            undo.Push(Snapshot());
            redo.Clear();
            Report.DataSources[e.Index].Enabled = e.NewValue == CheckState.Checked;
            modified = true;
            UpdateState();
        }

        bool[] Snapshot()
        {
            return Report.DataSources.Select(d => d.Enabled).ToArray();
        }

        void Restore(Stack<bool[]> from, Stack<bool[]> to)
        {
            to.Push(Snapshot());
            var s = from.Pop();
            for (int i = 0; i < s.Length; i++)
                Report.DataSources[i].Enabled = s[i];
            modified = true;
            RefreshLayout();
        }

        void Reset(string file)
        {
            fileName = file;
            modified = false;
            undo.Clear();
            redo.Clear();
            RefreshLayout();
        }

        /// <summary>False when the user cancels, or chose to save and the save did not happen.</summary>
        bool SaveAsked()
        {
            if (!AskSave || !modified) return true;
            var r = MessageBox.Show(Res.Get("SaveChanges"), string.Empty, MessageBoxButtons.YesNoCancel);
            if (r == DialogResult.Yes)
                Save();
            return r == DialogResult.No || (r == DialogResult.Yes && !modified);
        }

        void New()
        {
            if (!SaveAsked()) return;
            Report.Clear();
            Reset(null);
        }

        void Open()
        {
            if (!SaveAsked()) return;
            var file = Config.DesignerSettings.ShowDialog(this, false);
            if (file == null) return;
            Config.DesignerSettings.OpenSaveReport(this, Report, file, false);
            Reset(file);
        }

        void Save()
        {
            var file = fileName ?? Config.DesignerSettings.ShowDialog(this, true);
            if (file == null) return;
            Config.DesignerSettings.OpenSaveReport(this, Report, file, true);
            fileName = file;
            modified = false;
            UpdateState();
        }
    }
}
