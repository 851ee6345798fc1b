namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Async-aware replacement for the synchronous <see cref="Form.ShowDialog()"/>
    /// pattern. The form is shown modeless, which keeps the message loop running,
    /// and the returned task completes when the user closes the child.
    /// </summary>
    public static class FormDialogHelper
    {
        /// <summary>
        /// Show a Windows Form modally without blocking the UI thread.
        /// When <paramref name="owner"/> is supplied the owner window is
        /// disabled for the duration of the call, giving the user the modern
        /// "modal child" UX. The owner is re-enabled via a try/finally around
        /// the awaited result.
        /// </summary>
        public static async Task<DialogResult> ShowDialogAsync(Form form, Form owner = null)
        {
            var tcs = new TaskCompletionSource<DialogResult>();
            form.StartPosition = FormStartPosition.CenterParent;
            // Ensures the awaited result is never None: closing through the title bar reports
            // Cancel.
            form.FormClosing += (s, e) =>
            {
                if (form.DialogResult == DialogResult.None)
                    form.DialogResult = DialogResult.Cancel;
            };
            // The task completes only after the form has closed, so the result already includes
            // the FormClosing adjustment.
            form.FormClosed += (s, e) => tcs.TrySetResult(form.DialogResult);

            if (owner != null)
            {
                owner.Enabled = false;
                form.FormClosed += (s, e) => owner.Enabled = true;
                form.Show(owner);
            }
            else
            {
                form.Show();
            }

            try
            {
                return await tcs.Task;
            }
            finally
            {
                // Runs even if the awaited task faults. Re-enabling an owner that FormClosed
                // already enabled has no effect.
                if (owner != null)
                    owner.Enabled = true;
            }
        }
    }
}
