/*
 * Runs async UI work so that its exceptions never escape. Each wrapper awaits the delegate on the
 * captured context and quietly drops OperationCanceledException. Any other exception goes to
 * Handle, which first calls the optional LogError hook. Handle then picks a message: the caller's
 * if given, else one chosen by exception type, else DefaultUserMessage. It shows that message
 * through DialogHelper.ShowErrorWithDetails along with the full chain of inner exceptions.
 * LogError and DefaultUserMessage are static, so one setting applies to every caller.
 */
using System.Data.Common;
using System.IO;
using System.Windows.Forms;


namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// الگوی استاندارد برای همه ورودی‌های async UI.
    /// - fire-and-forget async: RunSafe(async () => ...)
    /// - async با نتیجه: RunSafeAsync(async () => ...)
    /// - خطا → پیام کاربرپسند + زنجیره cause + stack
    /// - OperationCanceledException بی‌صدا فرو می‌نشیند (returns)
    /// - LogError: هوک برای ثبت خطا
    /// </summary>
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// When null, nothing is logged. Any exception thrown by the hook is swallowed inside
        /// Handle.
        /// </summary>
        public static Action<Exception> LogError { get; set; }
        public static string DefaultUserMessage { get; set; } = "عملیات با خطا مواجه شد.";

        public static async Task RunSafe(Func<Task> action, string userMessage = null)
        {
            try
            {
                // ConfigureAwait(true) resumes on the UI context, so Handle shows its dialog on
                // the UI thread. If action is null, calling it throws inside the try and ends in
                // the error dialog.
                await action().ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // بی‌صدا: کاربر عمداً لغو کرده.
            }
            catch (Exception ex)
            {
                Handle(ex, userMessage);
            }
        }

        public static async Task RunSafe<T>(Func<Task<T>> action, string userMessage = null)
        {
            try
            {
                // The result is discarded; use RunSafeAsync<T> when the value is needed.
                await action().ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Handle(ex, userMessage);
            }
        }

        /// <summary>RunSafe called on a form or control (this.RunSafe(...)).</summary>
        public static Task RunSafe(this Control control, Func<Task> action, string userMessage = null) => RunSafe(action, userMessage);

        public static async Task RunSafeAsync(Func<Task> action, string userMessage = null)
        {
            // Unlike RunSafe, a null action completes quietly with no dialog.
            if (action == null)
                return;

            try
            {
                await action().ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Handle(ex, userMessage);
            }
        }

        /// <summary>
        /// نسخه با نتیجه. اگر خطا خورد default(T) و ok=false برمی‌گرداند.
        /// </summary>
        public static async Task<(bool ok, T result)> RunSafeAsync<T>(Func<Task<T>> action, string userMessage = null)
        {
            if (action == null)
                return (false, default);

            try
            {
                // Success is the only path that returns ok as true.
                var result = await action().ConfigureAwait(true);
                return (true, result);
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns the same tuple as a failure but shows no dialog, so the
                // tuple alone cannot tell the two apart.
                return (false, default);
            }
            catch (Exception ex)
            {
                Handle(ex, userMessage);
                return (false, default);
            }
        }

        private static void Handle(Exception ex, string userMessage)
        {
            if (ex is OperationCanceledException) return;

            // Logging runs before the dialog, and a failing logger does not stop the dialog from
            // appearing.
            try { LogError?.Invoke(ex); } catch { /* logger نباید کل برنامه را بیندازد */ }

            try
            {
                // The ?? operator only replaces null, so an empty userMessage is shown as an empty
                // message.
                var friendly = userMessage ?? PickUserMessage(ex);
                ShowError(friendly, ex);
            }
            catch
            {
                /* اگر MessageBox هم خطا داد، سکوت — برنامه زنده بماند */
            }
        }

        private static void ShowError(string friendly, Exception ex)
        {
            var details = BuildDetails(ex);
            DialogHelper.ShowErrorWithDetails(friendly, "خطا در عملیات", details);
        }

        /// <summary>
        /// The first matching arm wins. An AggregateException is unwrapped to its base exception,
        /// so one wrapping a DbException gets the database message. The when guard stops endless
        /// recursion when the base is the aggregate itself. A FileNotFoundException matches the
        /// IOException arm.
        /// </summary>
        private static string PickUserMessage(Exception ex) => ex switch
        {
            AggregateException ae when ae.GetBaseException() != ae => PickUserMessage(ae.GetBaseException()),
            DbException => "ارتباط با پایگاه داده با اختلال مواجه شد. کوئری ناتمام رول‌بک شد.",
            UnauthorizedAccessException => "دسترسی به این بخش مجاز نیست.",
            TimeoutException => "زمان انتظار عملیات به پایان رسید.",
            OperationCanceledException => "عملیات لغو شد.",
            IOException => "خطا در I/O فایل.",
            _ => DefaultUserMessage
        };

        private static string BuildDetails(Exception ex)
        {
            var sb = new System.Text.StringBuilder();
            var current = ex;
            // depth only separates the first entry from later ones, which get a separator line.
            int depth = 0;
            while (current != null)
            {
                if (depth > 0)
                    sb.AppendLine().AppendLine("─── InnerException ───").AppendLine();
                sb.AppendLine($"نوع: {current.GetType().FullName}");
                sb.AppendLine($"پیام: {current.Message}");
                // The time shown is when the details were built, not when the exception was
                // thrown, and it repeats at each level.
                sb.AppendLine($"زمان: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                if (!string.IsNullOrEmpty(current.StackTrace))
                {
                    sb.AppendLine();
                    sb.AppendLine("StackTrace:");
                    sb.AppendLine(current.StackTrace);
                }
                // Follows InnerException only, so an AggregateException lists just its first inner
                // exception.
                current = current.InnerException;
                depth++;
            }
            return sb.ToString();
        }
    }
}
