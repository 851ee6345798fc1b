/*
 * Wraps CustomMessageBox in two ways: awaitable OK boxes for success, error and info that share
 * ShowAsync, and Yes/No questions that block and return the chosen button.
 */
namespace Belvivex.App.Utilities.Helpers
{
    public static partial class DialogHelper
    {
        #region Awaitable message boxes

        // The box is opened from the message loop (like Form.ShowDialogAsync), so the awaiting code
        // continues once the user has closed it.

        public static Task ShowSuccessAsync(string message, string title = "موفقیت") =>
            ShowAsync(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

        public static Task ShowErrorAsync(string message, string title = "خطا") =>
            ShowAsync(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

        public static Task ShowInfoAsync(string message, string title = "اطلاعات") =>
            ShowAsync(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);

        private static Task<DialogResult> ShowAsync(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // RunContinuationsAsynchronously keeps the awaiting code from running inside
            // TrySetResult, so it does not run nested in the Run call.
            var tcs = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            void Run()
            {
                // A failure while showing the box is passed into the task, so it surfaces at the
                // await instead of in the posted callback.
                try { tcs.TrySetResult(CustomMessageBox.Show(message, title, buttons, icon)); }
                catch (Exception ex) { tcs.TrySetException(ex); }
            }

            // On a WinForms UI thread the box is queued with Post, so the task is returned before
            // the box opens. On any other thread, or when there is no context, the box opens at
            // once and the returned task is already finished.
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext context)
                context.Post(_ => Run(), null);
            else
                Run();
            return tcs.Task;
        }

        #endregion

        #region Questions that return the button

        /// <summary>Yes/No question; returns the button the user chose.</summary>
        public static DialogResult ShowYesNoQuestion(string message, string title = "سوال") =>
            CustomMessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        /// <summary>Yes/No confirmation; returns the button the user chose.</summary>
        public static DialogResult ShowConfirmation(string message, string title = "تایید") =>
            CustomMessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        #endregion
    }
}
