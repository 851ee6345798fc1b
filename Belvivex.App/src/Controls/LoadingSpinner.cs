using System.ComponentModel;
using Belvivex.App.Dtos;

namespace Belvivex.App.Controls;

/// <summary>
/// کنترل دایره چرخان (Loader) سفارشی جهت نمایش به عنوان پوشاننده روی کل یک فرم.
/// این کنترل تا زمان نمایش، پیام‌های ماوس و کیبورد را مسدود می‌کند.
/// </summary>
[ToolboxItem(true)]
[DefaultProperty(nameof(LoadingText))]
public class LoadingSpinner : Control
{
    // ============================================================
    // ▶ WINDOW MESSAGE FILTERING — بلوکه کردن کامل پیام‌های ماوس و کیبورد
    // ============================================================

    /// <summary>
    /// جلوگیری از تعامل کاربر با رد کردن پیام‌های ماوس و کیبورد در WndProc.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        // بلوکه کردن پیام‌های ماوس (WM_MOUSEFIRST 0x0200 تا WM_MOUSELAST 0x020E)
        // مانند کلیک، دابل کلیک و چرخش اسکرول
        if (m.Msg >= 0x0200 && m.Msg <= 0x020E)
            return;

        // مسدودسازی پیام‌های کیبورد (WM_KEYFIRST 0x0100 تا WM_KEYLAST 0x0109)
        if (m.Msg >= 0x0100 && m.Msg <= 0x0109 || (m.Msg == 0x0102 || m.Msg == 0x0104 || m.Msg == 0x0105))
            return;

        // Every message outside the mouse and keyboard ranges, painting included, is handled
        // normally.
        base.WndProc(ref m);
    }


    // ============================================================
    // ▶ Backing Fields (فیلدهای پشتیبان)
    // ============================================================
    private readonly System.Windows.Forms.Timer _timer;
    /// <summary>
    /// Start sets _isRunning and Stop clears it. _shouldShow is set only once the overlay is
    /// actually visible, so a late delay tick cannot show it twice.
    /// </summary>
    private readonly System.Windows.Forms.Timer _delayTimer;
    private float _angle;
    private bool _isRunning;
    private bool _shouldShow;

    // ============================================================
    // ▶ رابط عمومی (Properties)
    // ============================================================

    /// <summary>رنگ کمان چرخان</summary>
    [Category("Appearance")]
    [Description("رنگ کمان چرخان")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color SpinnerColor
    {
        get => field;
        set => field = value;
    } = Color.DeepSkyBlue;

    /// <summary>رنگ حلقه پس‌زمینه (نیمه‌شفاف)</summary>
    [Category("Appearance")]
    [Description("رنگ حلقه پس‌زمینه")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color TrackColor
    {
        get => field;
        set => field = value;
    } = Color.FromArgb(80, 255, 255, 255);

    /// <summary>رنگ پوشش روی فرم والد</summary>
    [Category("Appearance")]
    [Description("رنگ پس‌زمینه نیمه‌شفاف پوشاننده فرم")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color OverlayColor
    {
        get => field;
        set => field = value;
    } = Session.CurrentTheme.SecondaryColor;

    /// <summary>متن نمایش داده شده زیر دایره</summary>
    [Category("Appearance")]
    [Description("متن نمایش داده شده زیر دایره")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string LoadingText
    {
        get => field;
        // Null becomes empty, and the caption repaints at once. The other appearance properties
        // show only on the next tick or repaint.
        set { field = value ?? string.Empty; Invalidate(); }
    } = string.Empty;

    /// <summary>قطر دایره چرخان</summary>
    [Category("Appearance")]
    [Description("قطر دایره اسپینر به پیکسل")]
    [DefaultValue(50)]
    public int SpinnerSize { get; set; } = 50;

    /// <summary>ضخامت خط اسپینر</summary>
    [Category("Appearance")]
    [Description("ضخامت خط دایره")]
    [DefaultValue(5)]
    public int Thickness { get; set; } = 5;

    /// <summary>زاویه‌ی چرخش در هر تیک تایمر</summary>
    [Category("Behavior")]
    [Description("سرعت چرخش (درجه در هر Tick)")]
    [DefaultValue(6.0f)]
    public float RotationSpeed { get; set; } = 6f;

    /// <summary>تاخیر پیش‌فرض قبل از نمایش برای پرهیز از فلیکر کردن در عملیات سریع</summary>
    [Category("Behavior")]
    [Description("تاخیر قبل از نمایش اسپینر (میلی‌ثانیه)")]
    [DefaultValue(250)]
    public int ShowDelayMs { get; set; } = 250;

    // ============================================================
    // ▶ سازنده (Constructor)
    // ============================================================
    public LoadingSpinner()
    {
        InitializeComponent();

        // رسم سفارشی با بافر دوگانه و پشتیبانی از پس‌زمینه شفاف
        PreserveControlStyle.PreserveStyle(this, true);
        // SupportsTransparentBackColor must be set before BackColor becomes Transparent, because
        // the setter throws without it. ResizeRedraw repaints the whole control on resize, so the
        // centred ring follows the new size.
        SetStyle(
            ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |  ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw,
            true);

        // Filling the parent and coming to the front lets the overlay cover every sibling control
        // while it is visible.
        Dock        = DockStyle.Fill;
        BackColor   = Color.Transparent;
        Visible     = false;
        TabStop     = false;
        RightToLeft = RightToLeft.Yes;

        // At the default 6 degrees per 30 ms tick, the arc turns 200 degrees a second, a full turn
        // in 1.8 s.
        _timer = new System.Windows.Forms.Timer { Interval = 30 }; // به‌روزرسانی هر ۳۰ میلی‌ثانیه
        _timer.Tick += TimerTick;

        // The delay timer's interval is set here from the initial ShowDelayMs. Start sets it again
        // at each call, so later changes to ShowDelayMs still take effect.
        _delayTimer = new System.Windows.Forms.Timer { Interval = ShowDelayMs };
        _delayTimer.Tick += OnDelayTick;
    }

    // ============================================================
    // ▶ API مدیریت وضعیت (Start / Stop)
    // ============================================================

    /// <summary>فعالسازی نمایش دایره چرخان پس از تاخیر تعیین شده</summary>
    public void Start()
    {
        _isRunning   = true;
        _shouldShow  = false;

        // A Windows Forms timer rejects an interval below 1 ms. So a zero or negative delay skips
        // the delay timer and shows the overlay at once.
        if (ShowDelayMs <= 0)
        {
            _shouldShow = true;
            Visible     = true;
            BringToFront();
            _timer.Start();
            Invalidate();
        }
        else
        {
            _delayTimer.Interval = ShowDelayMs;
            _delayTimer.Start();
        }
    }

    /// <summary>توقف اسپینر و پنهان‌سازی آن</summary>
    public void Stop()
    {
        _isRunning  = false;
        _shouldShow = false;

        _delayTimer.Stop();
        _timer.Stop();
        Visible = false;
    }

    // ============================================================
    // ▶ ترسیم گرافیکی سفارشی (Custom Painting)
    // ============================================================
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // ۱. رسم لایه نیمه‌شفاف روی کل ناحیه کنترل
        using (var overlay = new SolidBrush(OverlayColor))
            g.FillRectangle(overlay, ClientRectangle);

        // ۲. محاسبه مرکز و محدوده دایره، کمی بالاتر از وسط
        int cx =  Width / 2;
        // The ring sits 20 px above centre to leave room for the caption. For example, a 400x300
        // control with SpinnerSize 50 gives cx 200, cy 130 and bounds (175, 105, 50, 50).
        int cy = Height / 2 - 20;
        var bounds = new Rectangle(cx - SpinnerSize / 2, cy - SpinnerSize / 2, SpinnerSize, SpinnerSize);

        // ۳. رسم حلقه پس‌زمینه
        using (var trackPen = new Pen(TrackColor, Thickness))
            g.DrawEllipse(trackPen, bounds);

        // ۴. رسم کمان ۹۰ درجه با لبه‌های گرد
        using (var spinnerPen = new Pen(SpinnerColor, Thickness))
        {
            spinnerPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            spinnerPen.EndCap   = System.Drawing.Drawing2D.LineCap.Round;
            g.DrawArc(spinnerPen, bounds, _angle, 90f);
        }

        // ۵. رسم متن زیر دایره در صورت تنظیم
        if (!string.IsNullOrEmpty(LoadingText))
        {
            using var font  = new Font(Session.CurrentFont.FontFamily, Session.CurrentFont.Size + 4, FontStyle.Bold);
            using var brush = new SolidBrush(Color.White);

            // The caption band starts 10 px below the ring (165 in the example above), is 40 px
            // high and spans the full width.
            var textRect = new Rectangle(0, cy + SpinnerSize / 2 + 10, Width, 40);
            var sf = new StringFormat
            {
                Alignment       = StringAlignment.Center,
                LineAlignment   = StringAlignment.Center,
                FormatFlags     = StringFormatFlags.DirectionRightToLeft
            };
            g.DrawString(LoadingText, font, brush, textRect, sf);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _delayTimer.Stop();
            _timer.Stop();
            _delayTimer.Dispose();
            _timer.Dispose();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    // Designer initial job
    private IContainer? components = null;
    private void InitializeComponent() { components = new System.ComponentModel.Container(); }

    // Event handlers
    private void TimerTick(object? sender, EventArgs e)
    {
        // The modulo keeps the angle within (-360, 360) instead of letting it grow for as long as
        // the spinner runs.
        _angle = (_angle + RotationSpeed) % 360f;
        Invalidate();
    }

    private void OnDelayTick(object? sender, EventArgs e)
    {
        // Stopping first makes the delay a one-shot; otherwise it would fire again every interval.
        _delayTimer.Stop();
        // If Stop ran before the delay elapsed, or the overlay is already shown, this tick does
        // nothing.
        if (_isRunning && !_shouldShow)
        {
            _shouldShow = true;
            Visible = true;
            BringToFront();
            _timer.Start();
            Invalidate();
        }
    }
}
