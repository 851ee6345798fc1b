using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Belvivex.App.Controls;
using Belvivex.App.Utilities.Logger;

using System.Reflection;
using System.Runtime.CompilerServices;

namespace Belvivex.App.Utilities.Helpers;
[Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
public static class ControlExtensions
{
    /// <summary>
    /// اجرای یک Action روی UI Thread با مدیریت خطای مطمئن و جلوگیری از کرش برنامه
    /// </summary>
    /// <param name="control">کنترل هدف برای Invoke</param>
    /// <param name="action">اکشن برای اجرا در UI Thread</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void InvokeSafe(this Control control, Action action)
    {
        // بررسی اولیه null و حالت Disposed
        if (control == null || action == null || control.IsDisposed)
        {
            // A null control, a null action or a disposed control makes this a silent no-op, and
            // nothing is thrown to the caller.
            return;
        }

        try
        {
            // اطمینان از ایجاد Handle کنترل
            if (!control.IsHandleCreated)
            {
                // A handle belongs to the thread that creates it, so it is created only on a
                // thread that runs WinForms controls.
                if (SynchronizationContext.Current is not WindowsFormsSynchronizationContext)
                {
                    return;
                }

                try
                {
                    // Reading Handle forces the window handle to exist. Without one,
                    // InvokeRequired reports false from any thread and BeginInvoke has nothing to
                    // post to.
                    _ = control.Handle; // ایجاد Handle
                }
                catch
                {
                    return; // اگر Handle ایجاد نشد خروج
                }
            }

            // بررسی مجدد بعد از ایجاد Handle
            if (control.IsDisposed)
            {
                // Creating the handle runs handle-creation code, so disposal is checked again
                // before marshalling.
                return;
            }

            // اجرای مطمئن
            if (control.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so the caller never waits and
                // never sees exceptions from action. The callback checks disposal again because
                // the control can be disposed before the queued call runs.
                control.BeginInvoke(new Action<Control, Action>(InvokeSafeCallback), control, action);
            }
            else
            {
                // Already on the UI thread, so the action runs synchronously.
                SafeExecute(action);
            }
        }
        catch
        {
            // هیچ گونه خطایی در Invoke منتقل نمی‌شود
        }
    }

    /// <summary>
    /// متد کمکی برای اجرای Invoke ایمن
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void InvokeSafeCallback(Control control, Action action)
    {
        try
        {
            if (control != null && !control.IsDisposed)
            {
                SafeExecute(action);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// اجرای ایمن Action با try-catch
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SafeExecute(Action action)
    {
        try
        {
            // Every exception from action is swallowed here, and callers get no signal that it
            // failed.
            action?.Invoke();
        }
        catch
        {
        }
    }

    /// <summary>
    /// نسخه با خروجی T
    /// </summary>
    /// <typeparam name="T">نوع بازگشتی</typeparam>
    /// <param name="control">کنترل هدف برای Invoke</param>
    /// <param name="func">فانکشن برای اجرا در UI Thread</param>
    /// <param name="defaultValue">مقدار پیش‌فرض در صورت بروز خطا</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T InvokeSafe<T>(this Control control, Func<T> func, T defaultValue = default!)
    {
        // بررسی اولیه null و حالت Disposed
        if (control == null || func == null || control.IsDisposed)
        {
            return defaultValue;
        }

        try
        {
            // اطمینان از ایجاد Handle کنترل
            if (!control.IsHandleCreated)
            {
                // As in the void overload: no handle is made on a thread that runs no WinForms
                // controls.
                if (SynchronizationContext.Current is not WindowsFormsSynchronizationContext)
                {
                    return defaultValue;
                }

                try
                {
                    _ = control.Handle; // ایجاد Handle
                }
                catch
                {
                    return defaultValue; // اگر Handle ایجاد نشد خروج
                }
            }

            // بررسی مجدد بعد از ایجاد Handle
            if (control.IsDisposed)
            {
                return defaultValue;
            }

            // اجرای مطمئن
            if (control.InvokeRequired)
            {
                // Unlike the void overload, Invoke blocks the calling thread until the UI thread
                // has run func. The result arrives as object, so a null result for a reference T
                // fails the pattern below and yields defaultValue.
                object? result = control.Invoke(new Func<Control, Func<T>, T, T>(InvokeSafeCallbackGeneric<T>), control, func, defaultValue);
                return result is T typedResult ? typedResult : defaultValue;
            }

            return SafeExecuteGeneric(func, defaultValue);
        }
        catch
        {
            // Any failure, including a control disposed between the checks and Invoke, returns
            // defaultValue.
            return defaultValue;
        }
    }

    /// <summary>
    /// متد کمکی برای اجرای Invoke ایمن با خروجی T
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static T InvokeSafeCallbackGeneric<T>(Control control, Func<T> func, T defaultValue)
    {
        try
        {
            if (control != null && !control.IsDisposed)
            {
                return SafeExecuteGeneric(func, defaultValue);
            }
        }
        catch
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// اجرای ایمن Func با خروجی T
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static T SafeExecuteGeneric<T>(Func<T> func, T defaultValue)
    {
        try
        {
            return func != null ? func() : defaultValue;
        }
        catch
        {
            return defaultValue;
        }
    }

    #region Loading - FormExtensions

    /// <summary>
    /// اجرای کار سنگین روی فرم فعلی:
    /// 1. قفل‌کردن کل فرم
    /// 2. نمایش اسپینر لودینگ وسط فرم (در لایه جدا از قفل)
    /// 3. اجرای کد داخل فرم (async یا نه، فرقی ندارد)
    /// 4. پایان → باز کردن قفل + حذف اسپینر و لایه لودینگ
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void RunWithHiddenLoading(this Form form, Func<Task> initializeAsync, string loadingText = "در حال بارگذاری ...")
    {
        if (form is null) throw new ArgumentNullException(nameof(form));
        if (initializeAsync is null) throw new ArgumentNullException(nameof(initializeAsync));

        bool isRun = false;

        // Work starts on the first HandleCreated raised after this call, so this must be called
        // before the form's handle exists. isRun stops a recreated handle from starting the work a
        // second time.
        form.HandleCreated += (s, e) =>
        {
            if (isRun)
                return;

            isRun = true;
            // The task is discarded here, and its failures are logged inside
            // RunLoadingInternalAsync.
            _ = RunLoadingInternalAsync(form, initializeAsync, loadingText);
        };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static async Task RunLoadingInternalAsync(Form form, Func<Task> initializeAsync, string loadingText)
    {
        LoadingSpinner? spinner = null;
        Panel? overlayPanel = null;
        try
        {
            // The overlay starts at the client size and follows later resizes through Anchor on
            // all four sides.
            overlayPanel = new Panel
            {
                Location = Point.Empty,
                Size = form.ClientSize,
                BackColor = Color.Transparent,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom
            };

            spinner = new LoadingSpinner
            {
                LoadingText = loadingText,
                ShowDelayMs = 0,
                Dock = DockStyle.Fill,
            };

            overlayPanel.Controls.Add(spinner);
            form.Controls.Add(overlayPanel);
            overlayPanel.BringToFront();
            // Index 0 in Controls is the top of the z-order, so the overlay is drawn above every
            // existing child.
            form.Controls.SetChildIndex(overlayPanel, 0);
            spinner.Start();

            await initializeAsync();
        }
        catch (Exception ex)
        {
            // Errors from initializeAsync are logged, not rethrown, and the overlay is still
            // removed in finally.
            AppLogger.LogError(ex, $"[Loading Exception Form : {form.Name}]");
        }
        finally
        {
            try
            {
                spinner?.Stop();

                // The form may close before the work ends. Removal is then skipped, but the
                // spinner and panel are still disposed.
                if (overlayPanel is not null && !form.IsDisposed && form.Controls.Contains(overlayPanel))
                    form.Controls.Remove(overlayPanel);

                spinner?.Dispose();
                overlayPanel?.Dispose();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, $"[Cleanup Loading Exception Form : {form.Name}]");
            }
        }
    }

    #endregion
}
