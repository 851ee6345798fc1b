using Belvivex.App.Forms.Common;

namespace A
{
    /// <summary>
    /// Dialog that hosts another form inside it (the user list from the main window): the hosted form
    /// fills the dialog and the dialog takes its title; the hosted form is disposed with the dialog when asked.
    /// </summary>
    internal class K : BaseForm
    {
        private readonly Form _content;
        private readonly bool _disposeContent;

        public K(Form content, string? title, bool disposeContent)
        {
            _content = content;
            _disposeContent = disposeContent;
            Text = string.IsNullOrWhiteSpace(title) ? content.Text : title;
            StartPosition = FormStartPosition.CenterParent;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            ShowInTaskbar = false;
            Size = content.Size.Width > 200 && content.Size.Height > 150 ? content.Size : new Size(900, 600);

            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            content.FormClosed += (_, _) => { if (!IsDisposed) Close(); };
            Controls.Add(content);
            Shown += (_, _) => content.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _disposeContent && !_content.IsDisposed)
                _content.Dispose();
            base.Dispose(disposing);
        }
    }
}
