/*
 * Keeps WinForms buttons from starting the same async action twice and shows progress while it
 * runs. The Button overload of RunSingleLockAsync claims the button in a lock-guarded map,
 * disables it, starts a spinner and awaits the action. Its finally block releases the claim, stops
 * the spinner and re-enables the button. The ToolStripButton overload does the same without the
 * cursor or spinner. RunFullLockAsync instead covers the whole form with a themed overlay panel,
 * which is tracked per form so HideFormOverlay can remove it. The spinner keeps its state in four
 * dictionaries keyed by button: a per-button timer advances an angle and invalidates the button,
 * and a Paint handler draws the arc from that state.
 */
using Belvivex.App.Dtos;
using System.Drawing.Drawing2D;
using Timer = System.Windows.Forms.Timer;

namespace Belvivex.App.Utilities.Helpers
{
    public static class ButtonHelper
    {
        #region Fields
        /// <summary>
        /// True while a Button's action is running, and read or written only under syncRoot.
        /// Entries are removed when the action ends, so a missing key means the button is idle.
        /// </summary>
        private static readonly Dictionary<Button, bool> buttonClickPreventionMap = [];
        private static readonly object syncRoot = new();

        /// <summary>
        /// Same role for ToolStripButtons, with its own lock so the two kinds never wait on each
        /// other.
        /// </summary>
        private static readonly Dictionary<ToolStripButton, bool> toolStripButtonClickPreventionMap = [];
        private static readonly object toolStripSyncRoot = new();

        /// <summary>
        /// Holds the overlay panel that ShowBlockingOverlayAsync added to each form, so
        /// HideFormOverlay can find and remove it.
        /// </summary>
        private static readonly Dictionary<Form, Panel> activeOverlays = [];

        /// <summary>
        /// The color is read from the current theme on every access, so a theme change shows on the
        /// next paint. The other values can be changed through SetSpinnerSettings.
        /// </summary>
        private static class SpinnerSettings
        {
            public static Color SpinnerColor => Session.CurrentTheme.AccentColor;
            public static int SpinnerBorderWidth = 3;
            public static int SpinnerPadding = 2;
            public static int SpinnerAngleStep = 10;
            public static int SpinnerTimerInterval = 30;
        }

        /// <summary>
        /// Per-button spinner state: the tick timer, the current start angle in degrees (0 to 359),
        /// an on flag and the arc's end point. StartSpinner fills these and StopSpinner clears
        /// them, though it keeps the flag entry set to false.
        /// </summary>
        private static readonly Dictionary<Button, Timer> activeSpinners = [];
        private static readonly Dictionary<Button, int> spinnerAngles = [];
        private static readonly Dictionary<Button, bool> buttonsWithSpinner = [];
        private static readonly Dictionary<Button, PointF> spinnerTips = [];
        #endregion

        #region 🔹 Single Lock Button
        /// <summary>
        /// Returns false without running the action if this button's action is already in progress,
        /// and otherwise returns the action's result. If the action throws, the exception
        /// propagates after the finally block has restored the button.
        /// </summary>
        public static async Task<bool> RunSingleLockAsync(Button button, Func<Task<bool>> action)
        {
            // The check and the claim happen inside one lock so two callers cannot both find the
            // button free.
            lock (syncRoot)
            {
                if (buttonClickPreventionMap.ContainsKey(button) && buttonClickPreventionMap[button])
                {
                    return false;
                }

                buttonClickPreventionMap[button] = true;
            }

            try
            {
                button.Enabled = false;
                button.Cursor = Cursors.WaitCursor;
                StartSpinner(button);

                // When called from a UI event handler, the code after this await and the finally
                // block run back on the UI thread, which the control updates there need.
                return await action();
            }
            finally
            {
                // The claim is released before the button is re-enabled, so a click arriving right
                // after re-enabling is accepted.
                lock (syncRoot)
                {
                    buttonClickPreventionMap[button] = false;
                    buttonClickPreventionMap.Remove(button);
                }
                StopSpinner(button);
                button.Enabled = true;
                button.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region 🔹 Single Lock ToolStripButton
        /// <summary>
        /// Returns false if this ToolStripButton is already busy. Only Enabled is toggled here;
        /// there is no cursor or spinner.
        /// </summary>
        public static async Task<bool> RunSingleLockAsync(ToolStripButton button, Func<Task<bool>> action)
        {
            lock (toolStripSyncRoot)
            {
                if (toolStripButtonClickPreventionMap.ContainsKey(button) && toolStripButtonClickPreventionMap[button])
                {
                    return false;
                }

                toolStripButtonClickPreventionMap[button] = true;
            }
            try
            {
                button.Enabled = false;

                return await action();
            }
            finally
            {
                lock (toolStripSyncRoot)
                {
                    toolStripButtonClickPreventionMap[button] = false;
                    toolStripButtonClickPreventionMap.Remove(button);
                }
                button.Enabled = true;
            }
        }
        #endregion

        #region 🔹 Full Lock with Form Overlay
        /// <summary>
        /// Returns false without running the action when the button is not on a form. There is no
        /// per-button map here; the overlay docked over the whole form takes the clicks while the
        /// action runs.
        /// </summary>
        public static async Task<bool> RunFullLockAsync(Button button, Func<Task<bool>> action)
        {
            var form = button.FindForm();
            if (form == null) return false;

            try
            {
                await ShowBlockingOverlayAsync(form, "در حال پردازش...");

                button.Enabled = false;
                button.Cursor = Cursors.WaitCursor;
                bool result = await action();
                return result;

            }
            finally
            {
                HideFormOverlay(form);
                button.Enabled = true;
                button.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Refresh forces an immediate repaint so the overlay is visible before the action starts.
        /// </summary>
        private static async Task ShowBlockingOverlayAsync(Form form, string text = "در حال پردازش...")
        {
            var (backgroundColor, textColor, accentColor) = CreateOverlayColorScheme();

            var overlay = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = backgroundColor,
                Cursor = Cursors.WaitCursor,
                Visible = true
            };

            var label = CreateOverlayLabel(text, textColor, accentColor, form);
            var progressBar = CreateOverlayProgressBar(form);

            overlay.Controls.Add(label);
            overlay.Controls.Add(progressBar);
            form.Controls.Add(overlay);
            overlay.BringToFront();
            overlay.Refresh();
            form.Refresh();

            activeOverlays[form] = overlay;

            // The short delay lets the message loop process pending messages before the caller's
            // action begins.
            await Task.Delay(50);
        }


        /// <summary>
        /// The 400x80 label is centered on the form's client size at the moment it is created. For
        /// example, a 1000x600 client area places it at (300, 260).
        /// </summary>
        private static Label CreateOverlayLabel(string text, Color textColor, Color accentColor, Form form)
        {
            var label = new Label
            {
                Text = text,
                ForeColor = textColor,
                Font = Session.FontHugeBold,
                AutoSize = false,
                Size = new Size(400, 80),
                BackColor = accentColor,
                TextAlign = ContentAlignment.MiddleCenter,
                BorderStyle = BorderStyle.FixedSingle
            };

            label.Location = new Point(
                (form.ClientSize.Width - label.Width) / 2,
                (form.ClientSize.Height - label.Height) / 2
            );

            return label;
        }

        /// <summary>
        /// The bar's top edge assumes the label is 80 high: label top + 80 + 10 leaves a 10-pixel
        /// gap. With a 600-high client area, the top is 260 + 90 = 350, and a 1000-wide area gives
        /// left 350.
        /// </summary>
        private static ProgressBar CreateOverlayProgressBar(Form form)
        {
            var themeSettings = Session.CurrentTheme;
            var progressBar = new ProgressBar
            {
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30,
                Size = new Size(300, 20),
                ForeColor = themeSettings.AccentColor,
                BackColor = themeSettings.ControlBackgroundColor,
                Location = new Point((form.ClientSize.Width - 300) / 2, (form.ClientSize.Height - 80) / 2 + 80 + 10)
            };
            return progressBar;
        }

        /// <summary>
        /// The accent color becomes the label's background.
        /// </summary>
        private static (Color background, Color text, Color accent) CreateOverlayColorScheme()
        {
            var themeSettings = Session.CurrentTheme;
            return (themeSettings.BackgroundColor, themeSettings.TextPrimaryColor, themeSettings.SecondaryColor);
        }

        /// <summary>
        /// Does nothing if the form is null or has no recorded overlay. The entry is removed in
        /// finally even if the form is already disposed or removal throws, so stale forms do not
        /// stay in the map.
        /// </summary>
        private static void HideFormOverlay(Form form)
        {
            if (form == null || !activeOverlays.TryGetValue(form, out var overlay))
            {
                return;
            }

            try
            {
                if (!form.IsDisposed && !overlay.IsDisposed)
                {
                    overlay.Visible = false;
                    form.Controls.Remove(overlay);
                    overlay.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                activeOverlays.Remove(form);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for a null or disposed button, or one whose spinner is already on.
        /// Resetting the tip to PointF.Empty means no tip dot is drawn until the first tick
        /// computes it.
        /// </summary>
        private static void StartSpinner(Button button)
        {
            if (button == null || button.IsDisposed) return;

            if (buttonsWithSpinner.ContainsKey(button) && buttonsWithSpinner[button]) return;

            buttonsWithSpinner[button] = true;
            spinnerAngles[button] = 0;
            spinnerTips[button] = PointF.Empty;

            button.Enabled = false;

            // A WinForms Timer raises Tick on the UI thread, so the handler can touch the button
            // and the dictionaries without locking.
            var timer = new Timer
            {
                Interval = SpinnerSettings.SpinnerTimerInterval
            };
            timer.Tick += (s, e) =>
            {
                // The timer stops itself once StopSpinner has cleared the flag or the button is
                // disposed.
                if (button == null || button.IsDisposed || !buttonsWithSpinner.ContainsKey(button) || !buttonsWithSpinner[button])
                {
                    (s as Timer)?.Stop();
                    return;
                }

                // With the defaults of 10 degrees every 30 ms, one full turn takes 36 ticks, about
                // 1.08 s. The modulo wraps 350 + 10 back to 0.
                spinnerAngles[button] = (spinnerAngles[button] + SpinnerSettings.SpinnerAngleStep) % 360;
                UpdateSpinnerTip(button);
                button.Invalidate();
            };
            timer.Start();

            activeSpinners[button] = timer;

            button.Paint += ButtonSpinnerPaint;
        }

        /// <summary>
        /// Finds the end point of the same 270-degree arc that ButtonSpinnerPaint draws. It takes
        /// the last point of a GraphicsPath, and uses a parametric ellipse formula if the path
        /// yields no points or throws.
        /// </summary>
        private static void UpdateSpinnerTip(Button button)
        {
            if (button == null || button.IsDisposed)
                return;

            int angle = spinnerAngles.GetValueOrDefault(button, 0);
            int borderWidth = SpinnerSettings.SpinnerBorderWidth;
            int offset = SpinnerSettings.SpinnerPadding;

            // The rectangle is inset by the padding on every side. A 100x30 button with padding 2
            // gives (2, 2, 96, 26).
            Rectangle spinnerRect = new Rectangle(offset, offset,
                button.Width - offset * 2,
                button.Height - offset * 2);

            try
            {
                using (var g = new GraphicsPath())
                {
                    g.AddArc(spinnerRect, angle, 270);
                    var points = g.PathPoints;
                    if (points != null && points.Length > 0)
                    {
                        spinnerTips[button] = points[points.Length - 1];
                        return;
                    }
                }
            }
            catch
            {
            }

            // The fallback takes end angle = start + 270 degrees, and each radius is half the
            // button size minus the padding and half the pen width. For a 100x30 button with
            // padding 2, width 3 and angle 0, the radii are 46.5 and 11.5 and the tip is (50,
            // 3.5).
            float rad = (angle + 270) * (float)Math.PI / 180f;
            float centerX = button.Width / 2f;
            float centerY = button.Height / 2f;
            float radiusX = button.Width / 2f - offset - borderWidth / 2f;
            float radiusY = button.Height / 2f - offset - borderWidth / 2f;

            float tipX = centerX + radiusX * (float)Math.Cos(rad);
            float tipY = centerY + radiusY * (float)Math.Sin(rad);

            spinnerTips[button] = new PointF(tipX, tipY);
        }

        private static void ButtonSpinnerPaint(object? sender, PaintEventArgs e)
        {
            if (sender is not Button button || button.IsDisposed)
                return;

            // Ignores paints for buttons whose spinner is off.
            if (!buttonsWithSpinner.ContainsKey(button) || !buttonsWithSpinner[button])
                return;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int angle = spinnerAngles.GetValueOrDefault(button, 0);
            Color spinnerColor = SpinnerSettings.SpinnerColor;
            int borderWidth = SpinnerSettings.SpinnerBorderWidth;
            int offset = SpinnerSettings.SpinnerPadding;

            Rectangle spinnerRect = new Rectangle(offset, offset,
                button.Width - offset * 2,
                button.Height - offset * 2);

            using (Pen pen = new Pen(spinnerColor, borderWidth))
            {
                // GDI+ arc angles run clockwise from the positive x-axis. The 270-degree sweep
                // leaves a quarter gap that rotates as the start angle advances.
                g.DrawArc(pen, spinnerRect, angle, 270);
            }

            // PointF.Empty means no tip has been computed yet, so the dot is skipped before the
            // first tick.
            if (spinnerTips.TryGetValue(button, out PointF tipPoint) && tipPoint != PointF.Empty)
            {
                // The tip is drawn as three concentric circles: a 12-pixel halo at alpha 60, a
                // 6-pixel solid dot and a 3-pixel center in the theme background color.
                using (var outerBrush = new SolidBrush(Color.FromArgb(60, spinnerColor.R, spinnerColor.G, spinnerColor.B)))
                {
                    g.FillEllipse(outerBrush, tipPoint.X - 6, tipPoint.Y - 6, 12, 12);
                }

                using (var middleBrush = new SolidBrush(spinnerColor))
                {
                    g.FillEllipse(middleBrush, tipPoint.X - 3, tipPoint.Y - 3, 6, 6);
                }

                using (var innerBrush = new SolidBrush(Session.CurrentTheme.BackgroundColor))
                {
                    g.FillEllipse(innerBrush, tipPoint.X - 1.5f, tipPoint.Y - 1.5f, 3, 3);
                }
            }
        }

        /// <summary>
        /// The flag is set to false rather than removed, so a tick already queued sees it and stops
        /// its timer. The final Invalidate repaints the button without the arc.
        /// </summary>
        private static void StopSpinner(Button button)
        {
            if (button == null || button.IsDisposed)
                return;

            buttonsWithSpinner[button] = false;
            spinnerTips.Remove(button);
            button.Paint -= ButtonSpinnerPaint;

            if (activeSpinners.TryGetValue(button, out Timer? timer))
            {
                timer.Stop();
                timer.Dispose();
                activeSpinners.Remove(button);
            }

            spinnerAngles.Remove(button);

            button.Enabled = true;
            button.Invalidate();
        }

        /// <summary>
        /// The speed is degrees per tick and the interval is in milliseconds. The interval only
        /// affects spinners started afterwards; the step, width and padding are read on every tick
        /// or paint, so they also change running spinners.
        /// </summary>
        public static void SetSpinnerSettings(int borderWidth = 3, int padding = 2, int speed = 10, int interval = 30)
        {
            SpinnerSettings.SpinnerBorderWidth = borderWidth;
            SpinnerSettings.SpinnerPadding = padding;
            SpinnerSettings.SpinnerAngleStep = speed;
            SpinnerSettings.SpinnerTimerInterval = interval;
        }
    }
}
