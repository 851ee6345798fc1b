namespace Belvivex.App
{
    /// <summary>
    /// Splash window shown while the program starts (Program.Main). Startup reports its steps through
    /// <see cref="ShowStatus"/>; the window is hidden once the login window is shown.
    /// </summary>
    public class FrmSplash : Form
    {
        private readonly Label lblTitle;
        private readonly Label lblStatus;
        private readonly ProgressBar pbProgress;

        public FrmSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = true;
            TopMost = true;
            RightToLeft = RightToLeft.Yes;
            Size = new Size(460, 220);
            BackColor = Color.FromArgb(235, 242, 244);
            Text = "Belvivex";

            lblTitle = new Label
            {
                Dock = DockStyle.Top,
                Height = 110,
                Text = "Belvivex\nحسابداری و فروش",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 118, 146)
            };
            lblStatus = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Text = "در حال راه اندازی...",
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.FromArgb(26, 46, 53)
            };
            pbProgress = new ProgressBar
            {
                Dock = DockStyle.Bottom,
                Height = 12,
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30
            };

            Controls.Add(lblStatus);
            Controls.Add(lblTitle);
            Controls.Add(pbProgress);
        }

        /// <summary>Shows the current startup step. Safe to call from any thread.</summary>
        public void ShowStatus(string message)
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowStatus(message)));
                return;
            }
            lblStatus.Text = message;
            lblStatus.Refresh();
        }
    }

    /// <summary>
    /// The splash window as the startup thread shows it (registered with the forms in Program.RegisterForms).
    /// </summary>
    public class FrmSplashStartupThread : FrmSplash
    {
    }
}
