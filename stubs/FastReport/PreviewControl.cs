// Stand-in for the FastReport reporting library (not available): the preview shows one prepared text page at a
// time, pages through them, zooms by font size and prints all pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using FastReport.Utils;

namespace FastReport.Preview
{
    /// <summary>
    /// FastReport's preview draws each prepared page with its full layout and graphics; here a page
    /// is only a string, shown in a monospace text box and printed as plain text at the page
    /// margin.
    /// </summary>
    public class PreviewControl : UserControl
    {
        const float FontSize = 9f;

        readonly TextBox view = new TextBox
        {
            Dock = DockStyle.Fill,
            Multiline = true,
            ReadOnly = true,
            WordWrap = false,
            ScrollBars = ScrollBars.Both,
            Font = new Font(FontFamily.GenericMonospace, FontSize)
        };
        readonly ToolStrip toolbar = new ToolStrip();
        readonly ToolStripLabel pageLabel = new ToolStripLabel();
        List<string> pages = new List<string>();
        int pageNo;
        float zoom = 1f;

        public PreviewControl()
        {
            var buttons = new (string Name, Action Act)[]
            {
                ("Print", Print), ("First", First), ("Prior", Prior), ("Next", Next), ("Last", Last),
                ("ZoomOut", ZoomOut), ("ZoomIn", ZoomIn)
            };
            foreach (var b in buttons)
                toolbar.Items.Add(new ToolStripButton(b.Name, null, (s, e) => b.Act()) { Tag = b.Name });
            toolbar.Items.Add(pageLabel);
            Controls.Add(view);
            Controls.Add(toolbar);
        }

        public bool ToolbarVisible { set { toolbar.Visible = value; } }
        public UIStyle UIStyle { get; set; }

        public event EventHandler PageChanged;

        /// <summary>1-based; a value out of range is clamped, 0 when there are no pages.</summary>
        public int PageNo
        {
            get { return pageNo; }
            set
            {
                pageNo = pages.Count == 0 ? 0 : Math.Max(1, Math.Min(value, pages.Count));
                view.Text = pageNo == 0 ? string.Empty : pages[pageNo - 1];
                pageLabel.Text = string.Format(Res.Get("Page"), pageNo, pages.Count);
                PageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void ShowPages(List<string> prepared)
        {
            pages = new List<string>(prepared);
            PageNo = 1;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (ToolStripItem i in toolbar.Items)
                if (i.Tag != null)
                    i.Text = Res.Get((string)i.Tag);
        }

        public void First() { PageNo = 1; }
        public void Prior() { PageNo = pageNo - 1; }
        public void Next() { PageNo = pageNo + 1; }
        public void Last() { PageNo = pages.Count; }

        public void ZoomIn() { SetZoom(zoom * 1.25f); }
        public void ZoomOut() { SetZoom(zoom / 1.25f); }

        void SetZoom(float value)
        {
            zoom = Math.Max(0.25f, Math.Min(4f, value));
            var old = view.Font;
            view.Font = new Font(old.FontFamily, FontSize * zoom);
            old.Dispose();
        }

        public void Print()
        {
            if (pages.Count == 0) return;
            int next = 0;
            using (var font = new Font(FontFamily.GenericMonospace, FontSize))
            using (var doc = new PrintDocument())
            using (var dialog = new PrintDialog { Document = doc, UseEXDialog = true })
            {
                doc.PrintPage += (s, e) =>
                {
                    e.Graphics.DrawString(pages[next], font, Brushes.Black, e.MarginBounds.Location);
                    e.HasMorePages = ++next < pages.Count;
                };
                if (dialog.ShowDialog() == DialogResult.OK)
                    doc.Print();
            }
        }
    }
}
