namespace Belvivex.App;

/// <summary>
/// Progress area of the main window's status bar (mainProgressBar, lblProgressStatus and the cancel
/// button btnCancel). Other forms report their work through these static members; they do nothing while
/// the main window is not open. Safe to call from any thread.
/// </summary>
public partial class FrmMain
{
    /// <summary>The open main window, or null.</summary>
    public static FrmMain? Current { get; private set; }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        Current = this;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        if (ReferenceEquals(Current, this)) Current = null;
        base.OnFormClosed(e);
    }

    private static void OnMainWindow(Action<FrmMain> action)
    {
        var main = Current;
        if (main == null || main.IsDisposed || main.Disposing) return;
        try
        {
            if (main.InvokeRequired)
                main.BeginInvoke(new Action(() => { if (!main.IsDisposed) action(main); }));
            else
                action(main);
        }
        catch (ObjectDisposedException)
        {
        }
        catch (InvalidOperationException)
        {
            // The window handle is gone (closing): nothing to show.
        }
    }

    /// <summary>Shows a status text beside the progress bar.</summary>
    public static void SetProgressStatus(string status)
    {
        OnMainWindow(m =>
        {
            m.lblProgressStatus.Text = status ?? string.Empty;
            m.lblProgressStatus.Visible = !string.IsNullOrEmpty(status);
        });
    }

    /// <summary>Shows (or hides) an endless progress bar with a status text.</summary>
    public static void ShowMarqueeProgress(bool show, string status = "")
    {
        OnMainWindow(m =>
        {
            m.mainProgressBar.Style = show ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            m.mainProgressBar.MarqueeAnimationSpeed = show ? 30 : 0;
            m.mainProgressBar.Visible = show;
            if (!show) m.btnCancel.Visible = false;
            m.lblProgressStatus.Text = status ?? string.Empty;
        });
    }

    /// <summary>Shows the progress bar at a percentage (0-100) with a status text.</summary>
    public static void UpdateProgress(int percent, string status)
    {
        OnMainWindow(m =>
        {
            m.mainProgressBar.Style = ProgressBarStyle.Blocks;
            m.mainProgressBar.Maximum = 100;
            m.mainProgressBar.Value = Math.Max(0, Math.Min(100, percent));
            m.mainProgressBar.Visible = true;
            m.lblProgressStatus.Text = status ?? string.Empty;
        });
    }

    /// <summary>Shows the progress of <paramref name="current"/> out of <paramref name="total"/> items.</summary>
    public static void UpdateProgressWithPercent(int current, int total, string status)
    {
        int percent = total <= 0 ? 0 : (int)(current * 100L / total);
        UpdateProgress(percent, $"{status} ({percent}%)");
    }

    /// <summary>Shows (or hides) the progress bar with a value out of a maximum; optionally with the cancel button.</summary>
    public static void SetProgress(bool show, int value, int maximum, bool cancellable = false, string status = "")
    {
        OnMainWindow(m =>
        {
            m.mainProgressBar.Style = ProgressBarStyle.Blocks;
            m.mainProgressBar.Maximum = Math.Max(1, maximum);
            m.mainProgressBar.Value = Math.Max(0, Math.Min(m.mainProgressBar.Maximum, value));
            m.mainProgressBar.Visible = show;
            m.btnCancel.Visible = show && cancellable;
            m.lblProgressStatus.Text = show ? status ?? string.Empty : string.Empty;
        });
    }

    /// <summary>
    /// Starts an endless progress with the cancel button; the token is cancelled when the user presses it.
    /// </summary>
    public static CancellationToken StartCancellableProgress(string status)
    {
        var cts = new CancellationTokenSource();
        var previous = Interlocked.Exchange(ref _cancellationTokenSource, cts);
        previous?.Dispose();
        OnMainWindow(m =>
        {
            m.mainProgressBar.Style = ProgressBarStyle.Marquee;
            m.mainProgressBar.MarqueeAnimationSpeed = 30;
            m.mainProgressBar.Visible = true;
            m.btnCancel.Visible = true;
            m.lblProgressStatus.Text = status ?? string.Empty;
        });
        return cts.Token;
    }

    /// <summary>Cancel button of the progress area (btnCancel).</summary>
    private void mnuCancelProgress(object? sender, EventArgs e)
    {
        try
        {
            _cancellationTokenSource?.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
        btnCancel.Visible = false;
    }
}
