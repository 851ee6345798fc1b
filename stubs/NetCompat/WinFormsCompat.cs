// Compatibility stand-in for the Windows Forms members of .NET 9/10 that the app calls and that the
// net48 Windows Forms (and Mono's) lack: Form.ShowDialogAsync / Form.ShowAsync, Control.InvokeAsync,
// TextBox.PlaceholderText, Application.SetColorMode (with SystemColorMode). Same work, done with what
// net48 has. C# 14 extension members, so the calls stay as written.
using System.Drawing;
using System.Runtime.CompilerServices;

namespace System.Windows.Forms;

/// <summary>Colour mode of the application (.NET 9 SystemColorMode).</summary>
public enum SystemColorMode
{
    Classic = 0,
    System = 1,
    Dark = 2
}

public static class WinFormsCompatExtensions
{
    private static SystemColorMode _colorMode = SystemColorMode.Classic;

    extension(Application)
    {
        /// <summary>
        /// Sets the colour mode of the application. net48/Mono draw the classic colours only; the program's
        /// own theming (ThemeManager) colours the controls, so the chosen mode is only recorded.
        /// </summary>
        public static void SetColorMode(SystemColorMode systemColorMode) => _colorMode = systemColorMode;

        /// <summary>The colour mode set through SetColorMode.</summary>
        public static SystemColorMode ColorMode => _colorMode;
    }

    extension(Form form)
    {
        /// <summary>Shows the form modally (after the current message is handled) and returns its result.</summary>
        public Task<DialogResult> ShowDialogAsync() => ShowDialogCore(form, null);

        /// <summary>Shows the form modally over <paramref name="owner"/> and returns its result.</summary>
        public Task<DialogResult> ShowDialogAsync(IWin32Window owner) => ShowDialogCore(form, owner);

        /// <summary>Shows the form modelessly; the task completes when the form is closed.</summary>
        public Task ShowAsync(IWin32Window? owner = null)
        {
            var tcs = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
            void OnClosed(object? s, FormClosedEventArgs e)
            {
                form.FormClosed -= OnClosed;
                tcs.TrySetResult(null);
            }
            form.FormClosed += OnClosed;
            try
            {
                if (owner != null) form.Show(owner); else form.Show();
            }
            catch (Exception ex)
            {
                form.FormClosed -= OnClosed;
                tcs.TrySetException(ex);
            }
            return tcs.Task;
        }
    }

    private static readonly ConditionalWeakTable<Form, object> MdiAnchorTop = new();

    extension(Form form)
    {
        /// <summary>
        /// Whether minimized MDI children are placed at the bottom of the MDI area (.NET Core 3.0+ Form property).
        /// net48 always places them at the bottom; the setting is kept for the form.
        /// </summary>
        public bool MdiChildrenMinimizedAnchorBottom
        {
            get => !MdiAnchorTop.TryGetValue(form, out _);
            set
            {
                MdiAnchorTop.Remove(form);
                if (!value) MdiAnchorTop.Add(form, new object());
            }
        }
    }

    private static Task<DialogResult> ShowDialogCore(Form form, IWin32Window? owner)
    {
        var tcs = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        void Run()
        {
            try
            {
                tcs.TrySetResult(owner != null ? form.ShowDialog(owner) : form.ShowDialog());
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }
        }

        // Like .NET 9: the dialog is opened from the message loop, so the caller's await returns first.
        var ownerControl = owner as Control;
        if (ownerControl != null && ownerControl.IsHandleCreated && !ownerControl.IsDisposed)
            ownerControl.BeginInvoke(new Action(Run));
        else if (SynchronizationContext.Current is WindowsFormsSynchronizationContext context)
            context.Post(_ => Run(), null);
        else
            Run();
        return tcs.Task;
    }

    extension(Control control)
    {
        /// <summary>Runs <paramref name="callback"/> on the control's UI thread.</summary>
        public Task InvokeAsync(Action callback, CancellationToken cancellationToken = default) =>
            InvokeCore<object?>(control, () => { callback(); return Task.FromResult<object?>(null); }, cancellationToken);

        /// <summary>Runs <paramref name="callback"/> on the control's UI thread and returns its result.</summary>
        public Task<T> InvokeAsync<T>(Func<T> callback, CancellationToken cancellationToken = default) =>
            InvokeCore(control, () => Task.FromResult(callback()), cancellationToken);

        /// <summary>Runs the asynchronous <paramref name="callback"/> on the control's UI thread.</summary>
        public Task InvokeAsync(Func<CancellationToken, ValueTask> callback, CancellationToken cancellationToken = default) =>
            InvokeCore<object?>(control, async () => { await callback(cancellationToken); return null; }, cancellationToken);

        /// <summary>Runs the asynchronous <paramref name="callback"/> on the control's UI thread and returns its result.</summary>
        public Task<T> InvokeAsync<T>(Func<CancellationToken, ValueTask<T>> callback, CancellationToken cancellationToken = default) =>
            InvokeCore(control, async () => await callback(cancellationToken), cancellationToken);
    }

    private static Task<T> InvokeCore<T>(Control control, Func<Task<T>> work, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
            return Task.FromCanceled<T>(cancellationToken);

        var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        async void Run()
        {
            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled(cancellationToken);
                return;
            }
            try
            {
                tcs.TrySetResult(await work());
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled(cancellationToken);
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }
        }

        if (control.InvokeRequired)
            control.BeginInvoke(new Action(Run));
        else
            Run();
        return tcs.Task;
    }

    // ── TextBox.PlaceholderText ──────────────────────────────────────────────────────────────

    private sealed class Placeholder
    {
        public string Text = string.Empty;
        public Label? Label;
    }

    private static readonly ConditionalWeakTable<TextBox, Placeholder> Placeholders = new();

    extension(TextBox textBox)
    {
        /// <summary>
        /// Grey hint shown while the box is empty and not focused (.NET Core TextBox.PlaceholderText). Drawn by
        /// a label inside the box, since net48/Mono text boxes have no cue banner.
        /// </summary>
        public string PlaceholderText
        {
            get => Placeholders.TryGetValue(textBox, out var p) ? p.Text : string.Empty;
            set => SetPlaceholder(textBox, value ?? string.Empty);
        }
    }

    private static void SetPlaceholder(TextBox textBox, string text)
    {
        var p = Placeholders.GetValue(textBox, _ => new Placeholder());
        p.Text = text;
        if (p.Label == null)
        {
            var label = new Label
            {
                AutoSize = false,
                BackColor = Color.Transparent,
                ForeColor = SystemColors.GrayText,
                Cursor = Cursors.IBeam,
                Location = new Point(1, 1),
                TextAlign = ContentAlignment.MiddleLeft
            };
            label.Click += (_, _) => textBox.Focus();
            p.Label = label;
            textBox.Controls.Add(label);
            EventHandler update = (_, _) => UpdatePlaceholder(textBox, p);
            textBox.TextChanged += update;
            textBox.GotFocus += update;
            textBox.LostFocus += update;
            textBox.Resize += update;
            textBox.FontChanged += update;
            textBox.RightToLeftChanged += update;
        }
        UpdatePlaceholder(textBox, p);
    }

    private static void UpdatePlaceholder(TextBox textBox, Placeholder p)
    {
        var label = p.Label;
        if (label == null) return;
        label.Text = p.Text;
        label.Font = textBox.Font;
        label.RightToLeft = textBox.RightToLeft;
        label.TextAlign = textBox.RightToLeft == RightToLeft.Yes ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        label.Size = new Size(Math.Max(0, textBox.ClientSize.Width - 2), Math.Max(0, textBox.ClientSize.Height - 2));
        label.Visible = !string.IsNullOrEmpty(p.Text) && textBox.TextLength == 0 && !textBox.Focused;
    }
}
