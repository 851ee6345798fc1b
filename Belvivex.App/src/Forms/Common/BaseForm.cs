using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms;
using Belvivex.App.Forms.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Common
{
    /// <summary>
    /// Base form with full RTL support, theming, and connection management
    /// </summary>
    public partial class BaseForm : Form
    {
        private ThemeSettings? _currentTheme;
        private Size _minFormSize;
        private bool _sizeCaptured;
        private bool _isClosing = false;
        private BaseToolbar? _baseToolbar;
        private bool _isToolbarSearched = false;
        private bool _isApplyingTheme = false;

        // Constants for dark title bar
        private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;
        private const int DWMWA_USE_IMMERSIVE_DARK_MODE_OLD = 19;

        protected IContainer? components = null;

        [DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [Category("Behavior")]
        [Description("Enable or disable shortcut keys for this form")]
        [DefaultValue(true)]
        public bool EnableShortcuts { get; set; } = true;

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool EnableArrowKeyNavigation { get; set; } = true;

        [Category("Behavior")]
        [Description("Enable or disable Enter key navigation between controls")]
        [DefaultValue(true)]
        public bool EnableEnterKeyNavigation { get; set; } = true;

        [Category("Theming")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeSettings? CurrentTheme
        {
            get => _currentTheme;
            set
            {
                // Null is ignored and an identical reference does not re-apply the theme.
                if (_currentTheme != value && value != null)
                {
                    _currentTheme = value;
                    ApplyTheme();
                }
            }
        }

        [Category("Behavior")]
        [Description("Determines whether the form can be closed by pressing the Escape key")]
        [DefaultValue(true)]
        public bool CanCancel { get; set; } = true;

        [Category("Layout")]
        [Description("Minimum size of the form when not maximized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Size MinimumFormSize
        {
            get => _minFormSize;
            set
            {
                _minFormSize = value;

                // اگر این یک فرم داخلی است و در حالت ماکسیمایز نیست
                if (TopLevel && WindowState != FormWindowState.Maximized)
                {
                    MinimumSize = value;
                }
            }
        }

        [Category("Theming")]
        [Description("Preserve transparent background for labels")]
        [DefaultValue(true)]
        public bool PreserveTransparentLabels { get; set; } = true;

        private byte[] LastResetTicks = Array.Empty<byte>();

        public BaseForm()
        {
            InitializeComponent();

            InitializeBaseSettings();
            SetupAutoCleanup();
            SetupKeyboardShortcuts();
            SetupEventHandlers();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(584, 361);
            Name = "BaseForm";
            SizeGripStyle = SizeGripStyle.Show;
            Text = "BaseForm";
            ResumeLayout(false);
        }

        private void InitializeBaseSettings()
        {
            // Initialize with default theme
            _currentTheme = Session.CurrentTheme;

            // Set common form properties
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScaleDimensions = new SizeF(96F, 96F);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowIcon = true;
            ShowInTaskbar = true;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Font = Session.CurrentFont;
            ForeColor = CurrentTheme?.TextPrimaryColor ?? Color.Black;
            BackColor = CurrentTheme?.BackgroundColor ?? SystemColors.Control;
        }

        private void SetupKeyboardShortcuts()
        {
            KeyPreview = true;
        }

        private void SetupEventHandlers()
        {
            Shown += FormBase_Shown;
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load first, so ApplyTheme and the toolbar search run before the
            // permission check below.
            base.OnLoad(e);

            // Skip permission check for login form
            Type currentFormType = this.GetType();
            if (currentFormType == typeof(FrmLogin) || currentFormType == typeof(FrmMain))
            {
                return;
            }

            // Skip if no user logged in
            if (Session.Current.UserId == 0)
            {
                return;
            }

            // برای جلوگیری از فراخوانی مکرر برای یک فرم خاص
            // Skip if this form instance was checked less than a second ago

            long now = DateTime.UtcNow.Ticks;

            // The timestamp is stored as the 8 bytes of a long, so any other length, including the
            // initial empty array, means no previous check.
            if (this.LastResetTicks.Length == 8)
            {
                long previous = BitConverter.ToInt64(this.LastResetTicks, 0);

                long delta = now - previous;

                // Repeated loads within one second (TicksPerSecond = 10,000,000) are skipped. For
                // example, a delta of 4,000,000 ticks (0.4 s) skips the check. A negative delta,
                // from the clock moving back, runs the check again.
                if (delta >= 0 && delta < TimeSpan.TicksPerSecond)
                {
                    return;
                }
            }

            this.LastResetTicks = BitConverter.GetBytes(now);

            // Call low permission check
            LowPerm.UpCheck();
        }

        private void RefreshToolbarSearch(object? sender, EventArgs e)
        {
            RefreshToolbar();
        }

        private void RefreshToolbar()
        {
            // The search runs once per form, so a toolbar added after Load is never found, and
            // shortcuts and Escape search-clearing stay inactive for it.
            if (_isToolbarSearched)
            {
                return;
            }

            _baseToolbar = FindToolbarRecursive(this);
            _isToolbarSearched = true;
        }

        /// <summary>
        /// Depth-first in Controls order: the first BaseToolbar met is used, even when several
        /// exist.
        /// </summary>
        private BaseToolbar? FindToolbarRecursive(Control? parent)
        {
            if (parent == null)
            {
                return null;
            }

            foreach (Control control in parent.Controls)
            {
                if (control is BaseToolbar toolbar)
                {
                    return toolbar;
                }

                // جستجوی بازگشتی در فرزندان
                if (control.HasChildren)
                {
                    BaseToolbar? found = FindToolbarRecursive(control);

                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private void SetupAutoCleanup()
        {
            // Apply theme and locate the toolbar when the form loads
            Load += FormBase_Load;
            Load += RefreshToolbarSearch;

            // Subscribe to theme changes
            Session.ThemeChanged += OnSessionThemeChanged;
            Session.FontChanged += OnSessionFontChanged;
        }

        private void FormBase_Load(object? sender, EventArgs e)
        {
            ApplyTheme();
        }

        private void OnSessionThemeChanged(object? sender, ThemeSettings? newTheme)
        {
            if (newTheme == null)
            {
                return;
            }

            Action updateAction = () =>
            {
                // The setter applies the theme only when the instance changes. The explicit call
                // below also re-applies when the same theme instance is raised again.
                CurrentTheme = newTheme;
                ApplyTheme();
            };

            InvokeAction(updateAction);
        }

        private void OnSessionFontChanged(object? sender, Font? font)
        {
            if (font == null)
            {
                return;
            }

            Action updateAction = () => ApplyFont(font);
            InvokeAction(updateAction);
        }

        /// <summary>
        /// Session events may be raised off the UI thread. Invoke marshals synchronously, so the
        /// update is finished when the handler returns.
        /// </summary>
        private void InvokeAction(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        protected virtual void ApplyTheme()
        {
            if (CurrentTheme == null)
            {
                return;
            }

            // جلوگیری از فراخوانی همزمان یا بازگشتی
            if (_isApplyingTheme)
            {
                return;
            }

            _isApplyingTheme = true;

            try
            {
                // Base form colors
                BackColor = CurrentTheme.BackgroundColor;
                ForeColor = CurrentTheme.TextPrimaryColor;

                // Set dark title bar
                SetDarkTitleBar();

                // Reapply theme using ThemeManager
                ThemeManager.ReapplyTheme(this, CurrentTheme);

                // Style child controls with preservation (بدون بازگشت به تابع اصلی)
                StyleControlsWithPreservation(this);

                // Reset alternating rows after theme application
                ResetAlternatingRows(this);

                // اعمال layout و بروزرسانی
                PerformLayout();
                Invalidate();
                Refresh();
            }
            finally
            {
                _isApplyingTheme = false;
            }
        }

        private void StyleControlsWithPreservation(Control parent)
        {
            if (CurrentTheme == null)
            {
                return;
            }

            // Checks go in a fixed order: preserved style wins over preserved colour, which wins
            // over preserved font. Children are always visited, even under a preserved parent.
            foreach (Control control in parent.Controls)
            {
                if (PreserveControlStyle.ShouldPreserveStyle(control))
                {
                    // For toolbars, preserve their style but still process children if any
                    if (control.HasChildren)
                    {
                        StyleControlsWithPreservation(control); // Recursively process children
                    }
                    continue;
                }

                // Check if control should preserve color
                if (PreserveControlStyle.ShouldPreserveColor(control))
                {
                    // For preserve-color controls, we still need to handle fonts and non-color properties
                    if (!PreserveControlStyle.ShouldPreserveFont(control))
                    {
                        // Falls back to FontNormal when the session has no current font.
                        control.Font = Session.CurrentFont ?? Session.FontNormal;
                    }

                    // Recursively process children
                    if (control.HasChildren)
                    {
                        StyleControlsWithPreservation(control);
                    }
                    continue;
                }

                // Check if control should preserve font
                if (PreserveControlStyle.ShouldPreserveFont(control))
                {
                    // Apply theme colors
                    StyleControlByType(control);

                    // Recursively process children
                    if (control.HasChildren)
                    {
                        StyleControlsWithPreservation(control);
                    }
                    continue;
                }

                // Normal processing for other controls
                StyleControlByType(control);

                // Recursively process children
                if (control.HasChildren)
                {
                    StyleControlsWithPreservation(control);
                }
            }
        }

        private void StyleControlByType(Control control)
        {
            if (CurrentTheme == null)
            {
                return;
            }
        }

        private void ResetAlternatingRows(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is DataGridView dgv)
                {
                    // برای جدول کاربران، آبی/صورتی ثابت باقی می‌ماند
                    if (dgv.Name != Catalog.UsersMatrix || dgv.Tag?.ToString() != Catalog.UsersMatrix)
                    {
                        ThemeManager.SetupAlternatingRows(dgv, CurrentTheme);
                    }
                }

                if (control.HasChildren)
                {
                    ResetAlternatingRows(control);
                }
            }
        }

        protected virtual void ApplyFont(Font font)
        {
            Font = font;
            ApplyFontToControls(this, font);
            PerformLayout();
            Invalidate();
        }

        private void ApplyFontToControls(Control parent, Font font)
        {
            // Controls that preserve their style are treated here like those that keep their font.
            foreach (Control control in parent.Controls)
            {
                // Controls that keep their own font are skipped, but their children are still visited
                if (PreserveControlStyle.ShouldPreserveFont(control) || PreserveControlStyle.ShouldPreserveStyle(control))
                {
                    if (control.HasChildren)
                    {
                        ApplyFontToControls(control, font);
                    }
                    continue;
                }

                control.Font = font;

                switch (control)
                {
                    case ListBox listBox:
                        listBox.ItemHeight = CalculateItemHeight(font);
                        break;

                    case ComboBox comboBox:
                        // Only DropDownList combos get an item height here; other styles keep
                        // their own.
                        if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                        {
                            comboBox.ItemHeight = CalculateItemHeight(font);
                        }
                        break;

                    // Menus always get FontBig, which overrides the font assigned to every control
                    // above.
                    case MenuStrip menuStrip:
                        menuStrip.Font = Session.FontBig;
                        break;

                    case StatusStrip statusStrip:
                        statusStrip.Font = font;
                        break;

                    case ToolStrip toolStrip:
                        toolStrip.Font = font;
                        break;

                    case TabControl tabControl:
                        foreach (TabPage page in tabControl.TabPages)
                        {
                            page.Font = font;
                        }
                        break;

                    case TreeView treeView:
                        treeView.Font = font;
                        break;

                    case ListView listView:
                        listView.Font = font;
                        break;

                    case RichTextBox richTextBox:
                        richTextBox.Font = font;
                        break;
                }

                if (control.HasChildren)
                {
                    ApplyFontToControls(control, font);
                }
            }
        }

        /// <summary>
        /// 20% extra spacing, truncated. For example, a font height of 16 gives 19.2, which becomes
        /// 19.
        /// </summary>
        private int CalculateItemHeight(Font font)
        {
            return (int)(font.Height * 1.2f);
        }

        private void SetDarkTitleBar()
        {
            try
            {
                // This needs the real OS version; .NET 5 and later report it without a
                // compatibility manifest.
                var osVersion = Environment.OSVersion.Version;

                // Immersive dark mode requires Windows 10; builds before 18985 use the older attribute
                if (osVersion.Major >= 10)
                {
                    // The attribute takes a 4-byte int: 1 turns dark mode on and 0 turns it off,
                    // so switching to a light theme also resets the title bar.
                    int useDarkMode = (CurrentTheme?.IsDark ?? false) ? 1 : 0;
                    int attributeToTry = DWMWA_USE_IMMERSIVE_DARK_MODE;

                    if (osVersion.Build < 18985)
                    {
                        attributeToTry = DWMWA_USE_IMMERSIVE_DARK_MODE_OLD;
                    }

                    DwmSetWindowAttribute(Handle, attributeToTry, ref useDarkMode, sizeof(int));
                }
            }
            catch
            {
                // Ignore if DWM attribute is not supported
            }
        }

        /// <summary>
        /// The attribute belongs to the native window, so it is set again whenever a handle is
        /// created, including handle re-creation.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SetDarkTitleBar();
        }


        /// <summary>
        /// Handles copy shortcut specific to the child form.
        /// Return true if handled; otherwise false allows base behavior.
        /// </summary>
        protected virtual bool HandleCopyShortcut(Control? active)
        {
            return false;
        }

        /// <summary>
        /// Handles paste shortcut specific to the child form.
        /// Return true if handled; otherwise false allows base behavior.
        /// </summary>
        protected virtual bool HandlePasteShortcut(Control? active)
        {
            return false;
        }

        /// <summary>
        /// Keys are checked in a fixed order: Escape, Ctrl+Enter, Ctrl+arrows, Enter, the toolbar
        /// map, Ctrl+Home, F3, F9. A key claimed earlier never reaches a later branch, and every
        /// branch that returns true consumes the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Never null: when no control is active, this returns the form itself, so navigation
            // then starts from the form.
            var active = GetDeepActiveControl(this);


            // ESC key handling
            if (keyData == Keys.Escape)
            {
                // 1. First, clear CancelSearch or TxtLiveSearch if possible
                if (_baseToolbar?.BtnCancelSearch != null && _baseToolbar.BtnCancelSearch.Visible)
                {
                    _baseToolbar.BtnCancelSearch.PerformClick();
                    return true; // prevent form close
                }
                else if (
                    _baseToolbar?.TxtLiveSearch != null && 
                    _baseToolbar.TxtLiveSearch.Visible && 
                    _baseToolbar.TxtLiveSearch.Enabled &&
                    !string.IsNullOrWhiteSpace(_baseToolbar.TxtLiveSearch.Text)
                )
                {
                    _baseToolbar.TxtLiveSearch.Clear();
                    return true; // prevent form close
                }

                // 2. Second, determine if the form may be closed
                // If this form cannot be closed with ESC, prevent default action
                if (!CanCancel || ShouldPreventClosing())
                {
                    return true;
                }

                // 3. Handle normal close (Modal or Close)
                if (this.Modal)
                {
                    DialogResult = DialogResult.Cancel;
                }

                Close();
                return true;
            }

            // Ctrl+Enter clicks the accept button
            else if (keyData == (Keys.Control | Keys.Enter) && 
                AcceptButton != null
            )
            {
                AcceptButton.PerformClick();
                return true;
            }

            // Arrow key navigation
            if (EnableArrowKeyNavigation)
            {
                // Ctrl+Up / Ctrl+Down
                if (keyData == (Keys.Control | Keys.Up) || keyData == (Keys.Control | Keys.Down))
                {
                    if (active != null)
                    {
                        // Ctrl+Down moves forward and Ctrl+Up moves backward, through tab stops
                        // only, into nested containers, wrapping at the ends.
                        SelectNextControl(
                            active,
                            keyData == (Keys.Control | Keys.Down),
                            true,
                            true,
                            true);

                        return true;
                    }
                }
            }

            // Enter key navigation (select next control)
            if (keyData == Keys.Enter || keyData == (Keys.Shift | Keys.Enter))
            {
                // Special case for multiline text boxes
                if (active is TextBox tb && tb.Multiline)
                {
                    // Enter in a multiline box inserts a line break at the caret, and the caret is
                    // put after it. Shift+Enter is swallowed here, so it neither navigates nor
                    // inserts anything.
                    if (keyData == Keys.Enter)
                    {
                        // Insert new line manually
                        int location = tb.SelectionStart;

                        tb.Text = tb.Text.Insert(location, Environment.NewLine);
                        tb.Modified = true;
                        tb.SelectionStart = location + Environment.NewLine.Length;
                        tb.ScrollToCaret();
                    }
                    return true;
                }

                // Special case for rich text boxes
                if (active is RichTextBox rtb)
                {
                    // These controls get Enter back from base handling, so rich text, grid cell
                    // edits, open dropdowns and button clicks keep their own Enter behaviour.
                    return base.ProcessCmdKey(ref msg, keyData); 
                }

                // Special case for DataGridView in edit mode
                if (active is DataGridView dgv && dgv.IsCurrentCellInEditMode)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                // Special case for ComboBox dropdown
                if (active is ComboBox cb && cb.DroppedDown)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                // Special case for buttons
                if (active is Button || active is CheckBox || active is RadioButton)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                // Plain Enter moves forward and Shift+Enter moves backward. This needs a resolved
                // active control.
                if (EnableEnterKeyNavigation && active != null)
                {
                    SelectNextControl(
                        active,
                        keyData == Keys.Enter,
                        true,
                        true,
                        true
                    );

                    return true;
                }

                // If Enter key navigation is not enabled, fall back to the default view button click behavior
                if (_baseToolbar?.BtnView != null && _baseToolbar.BtnView.Visible && _baseToolbar.BtnView.Enabled)
                {
                    _baseToolbar.BtnView.PerformClick();
                    return true;
                }
            }

            // Shortcut keys
            if (EnableShortcuts && _baseToolbar != null)
            {
                if (new Dictionary<Keys, Action>()
                {
                    { Keys.F1, ProcessShortCutF1 },
                    { Keys.F2, ProcessShortCutF2 },
                    { Keys.F4, ProcessShortCutF4 },
                    { Keys.F5, ProcessShortCutF5 },
                    { Keys.Control | Keys.S, ProcessShortCutCtrlS },
                    { Keys.Control | Keys.N, ProcessShortCutCtrlN },
                    { Keys.Control | Keys.P, ProcessShortCutCtrlP },
                    { Keys.Control | Keys.E, ProcessShortCutCtrlE },
                    { Keys.Control | Keys.D, ProcessShortCutCtrlD },
                    { Keys.Control | Keys.F, ProcessShortCutCtrlF },
                    { Keys.Control | Keys.M, ProcessShortCutCtrlM },
                    { Keys.Control | Keys.H, ProcessShortCutCtrlH },
                    { Keys.Control | Keys.W, ProcessShortCutCtrlW },
                    { Keys.Control | Keys.G, ProcessShortCutCtrlG },
                    { Keys.Control | Keys.Shift | Keys.C, ProcessShortCutCtrlShiftC },
                    { Keys.Control | Keys.T, ProcessShortCutCtrlT },
                    { Keys.Alt | Keys.Delete, ProcessShortCutAltDelete }
                }.TryGetValue(keyData, out var action))
                {
                    action?.Invoke();
                    return true;
                }
            }

            // Bring the main form to front (Ctrl + Home)
            if (keyData == (Keys.Control | Keys.Home))
            {
                // The key is consumed whether or not the main form exists, and also when
                // activation throws.
                try
                {
                    FrmMain? frmMain = Application.OpenForms
                        .OfType<FrmMain>()
                        .FirstOrDefault(m => !m.IsDisposed);

                    // Return if the main form is not found
                    if (frmMain == null)
                    {
                        return true;
                    }

                    // Restore the window if minimized
                    if (frmMain.WindowState == FormWindowState.Minimized)
                    {
                        frmMain.WindowState = FormWindowState.Normal;
                    }

                    frmMain.Activate();
                    frmMain.BringToFront();

                    return true;
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                }

                return true;
            }

            // Open sale invoice form (F3)
            if (keyData == Keys.F3)
            {
                // F3 does nothing until the main form reports ready, and nothing without the sale
                // invoice permission. The key is still consumed in both cases.
                if (!FrmMain.IsAppReady)
                {
                    return true;
                }

                if (!Session.PermissionService.Check(Catalog.PermFrmSaleInvoice))
                {
                    return true;
                }

                FrmSaleInvoice? invoicePanel;

                try
                {
                    // Only an open invoice whose Tag is a boxed long equal to 0 is reused. A Tag
                    // of int 0 does not match "is long", so in that case a second form would be
                    // created.
                    invoicePanel = Application.OpenForms
                    .OfType<FrmSaleInvoice>()
                    .FirstOrDefault(m =>
                        !m.IsDisposed &&
                        m.Tag is long id &&
                        id == 0);

                    // If the form exists but is minimized, restore it first
                    if (invoicePanel != null )
                    {
                        if (invoicePanel.WindowState == FormWindowState.Minimized)
                        {
                            invoicePanel.WindowState = FormWindowState.Normal;
                        }

                        // Bring it to the front and activate it
                        invoicePanel.Activate();
                        invoicePanel.BringToFront();

                        return true;
                    }



                    // The 0 matches the Tag value looked up above, so the next F3 finds this form
                    // instead of opening another.
                    FormFactory.CreateSaleInvoiceForm(0, true).Show();

                    return true;
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    CustomMessageBox.Show("خطا در باز کردن فرم فاکتور: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }
            }

            // Open Help (default: F9)
            if (keyData == Keys.F9)
            {
                try
                {
                    // Open the help file with its associated viewer
                    Process.Start(new ProcessStartInfo("Resources\\Help\\BelvivexHelp.chm") { UseShellExecute = true });
                    return true;
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    return true;
                }
            }


            // Other processing
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected virtual bool ShouldPreventClosing()
        {
            // Returns true while the active control holds an edit that Escape would lose, or while
            // a NoConfirmBeforeExit tag applies. Only the deepest active control and its ancestors
            // are examined.
            var active = GetDeepActiveControl(this);

            if (active == null)
            {
                return false;
            }

            if (active is DataGridView dgv)
            {
                return dgv.IsCurrentCellInEditMode || dgv.IsCurrentRowDirty;
            }

            if (active is TextBox tb)
            {
                return tb.Modified && !tb.ReadOnly;
            }

            if (active is RichTextBox rtb)
            {
                return rtb.Modified && !rtb.ReadOnly;
            }

            if (active is MaskedTextBox mtb)
            {
                // A masked box blocks the close only when it is partly filled: it has text but the
                // mask is not complete. Empty or complete input lets Escape close the form.
                return !mtb.ReadOnly && !mtb.MaskCompleted && !string.IsNullOrEmpty(mtb.Text);
            }

            if (active is NumericUpDown num)
            {
                // اگر قابل تایپ و ویرایش باشد، TextBox داخلی را بررسی می‌کنیم
                if (num.Controls.Count > 0 && num.Controls[0] is TextBox numText)
                {
                    return numText.Modified;
                }

                return false;
            }

            if (active is DomainUpDown dom)
            {
                if (dom.Controls.Count > 0 && dom.Controls[0] is TextBox domText)
                {
                    return domText.Modified;
                }

                return false;
            }

            // An open dropdown blocks the close, so Escape does not close the form behind the
            // dropdown.
            if (active is ComboBox cb && cb.DroppedDown)
            {
                return true;
            }

            // The tag blocks Escape-close when it is on the active control or on any ancestor
            // below the form itself.
            if (active.Tag?.ToString() == Catalog.NoConfirmBeforeExit)
            {
                return true;
            }

            var parent = active.Parent;

            while (parent != null && parent != this)
            {
                if (parent.Tag?.ToString() == Catalog.NoConfirmBeforeExit)
                {
                    return true;
                }

                parent = parent.Parent;
            }

            return false;
        }

        /// <summary>
        /// Descends through nested ContainerControls, such as UserControls, to the focused leaf.
        /// Returns parent when nothing is active.
        /// </summary>
        protected Control GetDeepActiveControl(Control parent)
        {
            ContainerControl? active = parent as ContainerControl;

            // Traverse nested controls to get the deep active control
            while (active?.ActiveControl != null)
            {
                var candidate = active.ActiveControl;

                if (candidate is ContainerControl container)
                {
                    active = container;
                }
                else
                {
                    return candidate;
                }
            }

            return parent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cleanup managed resources
                if (!_isClosing && !IsDisposed && IsHandleCreated)
                {
                    Visible = false;
                    Hide();
                }

                // Cleanup runs before the event handlers are detached.
                AutoCleanupManager.Cleanup(this);

                Load -= FormBase_Load;
                Load -= RefreshToolbarSearch;

                Session.ThemeChanged -= OnSessionThemeChanged;
                Session.FontChanged -= OnSessionFontChanged;

                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Marks the closing path so Dispose does not hide the form again.
            _isClosing = true;
            base.OnFormClosing(e);
        }

        private void FormBase_Shown(
            object? sender,
            EventArgs e)
        {
            // Runs once per instance: the size fallback is captured on the first Shown only.
            if (_sizeCaptured)
            {
                return;
            }

            _sizeCaptured = true;

            // اینجا باید فقط برای فرم‌های داخلی انجام شود
            if (!TopLevel)
            {
                return;
            }

            // If no minimum form size was set, use the current size
            if (_minFormSize == Size.Empty)
            {
                _minFormSize = Size;
            }

            if (MinimumSize == Size.Empty)
            {
                MinimumSize = _minFormSize;
            }
        }

        #region Shortcut Key Localization

        // ----------  Shortcut map  ----------

        private void ProcessShortCutF1() => _baseToolbar!.BtnHelp.PerformClick(); // Help

        private void ProcessShortCutF2() => _baseToolbar!.BtnEdit.PerformClick(); // Edit

        private void ProcessShortCutF4() => _baseToolbar!.BtnSelectPerson.PerformClick(); // Select person

        private void ProcessShortCutF5() => _baseToolbar!.BtnRefresh.PerformClick(); // Refresh / clear

        private void ProcessShortCutCtrlS() => _baseToolbar!.BtnSave.PerformClick(); // Save

        private void ProcessShortCutCtrlN() => _baseToolbar!.BtnAdd.PerformClick(); // New

        private void ProcessShortCutCtrlP() => _baseToolbar!.BtnQuickPrint.PerformClick(); // Quick print

        private void ProcessShortCutCtrlE() => _baseToolbar!.BtnToExcel.PerformClick(); // To Excel

        private void ProcessShortCutCtrlD() => _baseToolbar!.BtnToPDF.PerformClick(); // To PDF

        private void ProcessShortCutCtrlF() => _baseToolbar!.TxtLiveSearch.Focus(); // Quick search box

        private void ProcessShortCutCtrlM() => _baseToolbar!.BtnInvoiceSettlement.PerformClick(); // Invoice settlement (receipts/payments)

        private void ProcessShortCutCtrlH() => _baseToolbar!.BtnProfileView.PerformClick(); // Profile view

        private void ProcessShortCutCtrlW() => _baseToolbar!.BtnPersonWorkSheet.PerformClick(); // Person analytics (current)

        private void ProcessShortCutCtrlG() => _baseToolbar!.BtnPaymentMaturityCalculate.PerformClick(); // Payment maturity calculation

        private void ProcessShortCutCtrlShiftC() => _baseToolbar!.BtnToChart.PerformClick(); // To chart

        private void ProcessShortCutCtrlT() => _baseToolbar!.BtnPrintWithTemplate.PerformClick(); // Print with template

        private void ProcessShortCutAltDelete() => _baseToolbar!.BtnDelete.PerformClick(); // Delete
        #endregion
    }
}
