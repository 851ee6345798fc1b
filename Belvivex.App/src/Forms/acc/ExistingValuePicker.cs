namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// Offers values entered before (for example earlier reasons of the same document type) in a
    /// drop-down under a text box; picking one puts it into the box.
    /// </summary>
    internal static class ExistingValuePicker
    {
        public static void Show(TextBox target, IEnumerable<string> values, string title)
        {
            var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            menu.Items.Add(new ToolStripLabel(title) { Enabled = false });
            menu.Items.Add(new ToolStripSeparator());
            foreach (var value in values.Where(v => !string.IsNullOrWhiteSpace(v)).Distinct())
            {
                var item = new ToolStripMenuItem(value);
                item.Click += (_, _) =>
                {
                    target.Text = value;
                    target.SelectionStart = target.TextLength;
                    target.Focus();
                };
                menu.Items.Add(item);
            }
            if (menu.Items.Count == 2)
                menu.Items.Add(new ToolStripLabel("موردی ثبت نشده است") { Enabled = false });
            menu.Closed += (_, _) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.Show(target, new Point(0, target.Height));
        }
    }
}
