/*
 * Shows a dialog that displays this device's fingerprint, collects a phone number and submits it
 * through the F service, closing with DialogResult.OK only when the returned
 * LicenseValidationResult is valid. The constructor builds the controls, styles them, attaches the
 * phone-box handlers, and then fills the fingerprint and saved phone. Each of those steps writes
 * lblStatus, so the last one's message is what the user first sees. Validation starts from the
 * validate button or from Enter in the phone box, and the isValidating flag keeps those two paths
 * from overlapping.
 */
using System.Net.Http;
using A;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Domain.Security.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Forms.Login;

/// <summary>
/// فرم وارد کردن شماره تلفن همراه کاربر
/// شماره وارد شده برای بررسی لایسنس به سرور ارسال می‌شود
/// </summary>
internal class LicenseActivationForm : BaseForm
{
    /// <summary>
    /// Set only after the input passes its checks and cleared in the finally block. It blocks a
    /// second run while the awaited call is pending, because Enter in txtPhone still reaches
    /// BtnValidate_Click while the buttons are disabled.
    /// </summary>
    private bool isValidating;
    private System.ComponentModel.IContainer components;
    private Label lblTitle;
    private Label lblPhone;
    private TextBox txtPhone;
    private Label lblSystemId;
    private TextBox txtSystemId;
    private Button btnValidate;
    private Button btnCancel;
    private Panel pnlHeader;
    private Button btnCopy;
    private Label lblStatus;

    public LicenseActivationForm()
    {
        // Order matters: controls must exist before ConfigureForm, and handlers are attached
        // before LoadSavedPhone. Setting txtPhone.Text there therefore fires TxtPhone_TextChanged,
        // and its status message replaces the one from LoadSystemId.
        InitializeComponent();
        ConfigureForm();
        LoadSystemId();
        LoadSavedPhone();
    }

    private void ConfigureForm()
    {
        // تنظیمات فرم
        Text = ela.jfo.BCY();
        base.StartPosition = FormStartPosition.CenterScreen;
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.MaximizeBox = false;
        base.MinimizeBox = false;

        // قفل کردن استایل TextBox ها
        PreserveControlStyle.PreserveStyle(txtPhone, true);
        // Replaces the 9.2pt font from InitializeComponent with an 11pt one after the style lock
        // is applied.
        txtPhone.Font = new Font(ela.jfo.cX(), 11f);
        PreserveControlStyle.PreserveStyle(txtSystemId, true);
        txtSystemId.Font = new Font(ela.jfo.cX(), 11f);
        txtPhone.AutoCompleteMode = AutoCompleteMode.None;

        // کلیدها و رویدادها
        RegisterEvents();
    }

    private void RegisterEvents()
    {
        txtPhone.TextChanged += TxtPhone_TextChanged;
        txtPhone.Enter += TxtPhone_Enter;
        txtPhone.Leave += TxtPhone_Leave;
        txtPhone.KeyPress += TxtPhone_KeyPress;
        txtPhone.KeyDown += TxtPhone_KeyDown;
    }

    /// <summary>
    /// نمایش شناسه دستگاه
    /// </summary>
    private void LoadSystemId()
    {
        try
        {
            // GetRequiredService throws if the service is not registered. The catch below still
            // lets the form open, with an empty id and a danger status.
            IDeviceFingerprintService requiredService = Program.ServiceProvider.GetRequiredService<IDeviceFingerprintService>();
            string txtsystemid = requiredService.GetDeviceFingerprint();
            txtSystemId.Text = txtsystemid;
            // Read-only keeps the id copyable but not editable; the style is locked again after
            // the change.
            txtSystemId.ReadOnly = true;
            PreserveControlStyle.PreserveStyle(txtSystemId, true);
            txtSystemId.BackColor = Session.CurrentTheme.WarningBackColor;
            lblStatus.Text = ela.jfo.BCy();
            lblStatus.BackColor = Session.CurrentTheme.SuccessBackColor;
        }
        catch (Exception ex)
        {
            // Only the exception's type name is logged, not its message.
            AppLogger.LogSafe(ela.jfo.BCZ() + ex.GetType().Name);
            lblStatus.Text = ela.jfo.BCz();
            lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
        }
    }

    private void LoadSavedPhone()
    {
        try
        {
            F requiredService = Program.ServiceProvider.GetRequiredService<F>();
            string text = requiredService.B();
            // A null or empty stored value leaves txtPhone blank and shows an info status instead
            // of filling the box.
            if (string.IsNullOrEmpty(text))
            {
                lblStatus.Text = ela.jfo.BcA();
                lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
                return;
            }
            txtPhone.Text = text;
            lblStatus.Text = ela.jfo.Bca();
            lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
        }
        catch (Exception ex)
        {
            AppLogger.LogSafe(ela.jfo.BcB() + ex.GetType().Name);
            lblStatus.Text = ela.jfo.BcA();
            lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
        }
    }

    /// <summary>
    /// کپی شناسه فعال‌سازی در کلیپ‌بورد
    /// </summary>
    private void BtnCopy_Click(object? sender, EventArgs e)
    {
        // Clipboard.SetText throws on a null or empty string, so nothing is copied when the
        // fingerprint failed to load.
        if (!string.IsNullOrEmpty(txtSystemId.Text))
        {
            Clipboard.SetText(txtSystemId.Text);
            lblStatus.Text = ela.jfo.Bcb();
            lblStatus.BackColor = Session.CurrentTheme.SuccessBackColor;
        }
    }

    private void TxtPhone_TextChanged(object? sender, EventArgs e)
    {
        if (txtPhone.Text.Length > 0)
        {
            txtPhone.BackColor = Color.White;
        }
        // Clears an error status as soon as the user edits; success and info statuses are left as
        // they are.
        if (lblStatus.BackColor == Session.CurrentTheme.DangerBackColor)
        {
            lblStatus.Text = ela.jfo.BcC();
            lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
        }
    }

    private void TxtPhone_Enter(object? sender, EventArgs e)
    {
        txtPhone.BackColor = Color.LightYellow;
    }

    private void TxtPhone_Leave(object? sender, EventArgs e)
    {
        // An empty box keeps its current color, for example LightYellow from Enter or LightPink
        // from a failed check.
        if (!string.IsNullOrEmpty(txtPhone.Text.Trim()))
        {
            txtPhone.BackColor = Color.White;
        }
    }

    private void TxtPhone_KeyPress(object? sender, KeyPressEventArgs e)
    {
        // Rejects typed characters that are neither digits nor control keys; Backspace and Ctrl
        // shortcuts still pass. char.IsDigit accepts any Unicode decimal digit, not only ASCII
        // 0–9.
        if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
        {
            e.Handled = true;
        }
    }

    private void TxtPhone_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // Suppressing the key press keeps the Enter character from reaching the text box.
            e.SuppressKeyPress = true;
            BtnValidate_Click(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// رویداد کلیک دکمه ورود
    /// ابتدا لایسنس را از سرور بررسی می‌کند سپس ادامه ورود
    /// </summary>
    private void BtnValidate_Click(object? sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(async () =>
        {
            if (isValidating)
            {
                return;
            }
            // Trimming means surrounding spaces do not count toward the required length.
            string phone = txtPhone.Text.Trim();
            if (string.IsNullOrEmpty(phone))
            {
                lblStatus.Text = ela.jfo.bSF();
                lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                txtPhone.Focus();
                txtPhone.BackColor = Color.LightPink;
                return;
            }
            // The number must be exactly 11 characters and start with the fixed prefix. A 10-digit
            // entry fails here, and so does an 11-digit entry with any other start.
            if (phone.Length != 11 || !phone.StartsWith(ela.jfo.aHL()))
            {
                lblStatus.Text = ela.jfo.bSf();
                lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                txtPhone.Focus();
                txtPhone.SelectAll();
                txtPhone.BackColor = Color.LightPink;
                return;
            }
            // The guard is set and both buttons are disabled before the await; the finally block
            // restores them on every outcome.
            isValidating = true;
            txtPhone.BackColor = Color.White;
            btnValidate.Enabled = false;
            btnCancel.Enabled = false;
            lblStatus.Text = ela.jfo.bSG();
            lblStatus.BackColor = Session.CurrentTheme.InfoBackColor;
            // The trimmed phone and true are passed to the awaited call. HttpRequestException is
            // caught apart from other failures so each shows its own message.
            try
            {
                // بررسی لایسنس از سرور
                LicenseValidationResult licenseResult = await Program.ServiceProvider.GetRequiredService<F>().A(phone, true);
                if (licenseResult.IsValid)
                {
                    // When the result has no Message, a fixed fallback text is used.
                    lblStatus.Text = ela.jfo.aAj() + (licenseResult.Message ?? ela.jfo.bSg());
                    lblStatus.BackColor = Session.CurrentTheme.SuccessBackColor;

                    // نمایش اطلاعات لایسنس
                    CustomMessageBox.Show($"{ela.jfo.bSH()}{ela.jfo.Bun()}{licenseResult.UserName ?? ela.jfo.eJ()}{ela.jfo.Ec()}" +
                        $"{ela.jfo.BuO()}{licenseResult.CompanyName ?? ela.jfo.eJ()}{ela.jfo.Ec()}" +
                        $"{ela.jfo.bSh()}{licenseResult.DaysRemaining}{ela.jfo.BuP()}" +
                        $"{ela.jfo.Bup()}{licenseResult.MaxMobileUsers}{ela.jfo.BuQ()}", ela.jfo.mj(), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // ادامه ورود با شماره همراه که لایسنس دارد
                    DialogResult = DialogResult.OK;
                    // The information box is modal, so the form closes only after the user
                    // dismisses it, and the caller then sees the OK result.
                    Close();
                }
                else
                {
                    // An invalid result keeps the form open and selects the text so the user can
                    // retype it.
                    lblStatus.Text = ela.jfo.td() + (licenseResult.Message ?? ela.jfo.bSI());
                    lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                    txtPhone.Focus();
                    txtPhone.SelectAll();
                    txtPhone.BackColor = Color.LightPink;
                }
            }
            catch (HttpRequestException ex)
            {
                AppLogger.LogSafe(ela.jfo.bSi() + ex.GetType().Name);
                lblStatus.Text = ela.jfo.bSJ();
                lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                CustomMessageBox.Show(ela.jfo.bSj(), ela.jfo.bSK(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                AppLogger.LogSafe(ela.jfo.bSk() + ex.GetType().Name);
                lblStatus.Text = ela.jfo.bSL();
                lblStatus.BackColor = Session.CurrentTheme.DangerBackColor;
                CustomMessageBox.Show(ela.jfo.bSl(), ela.jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs even after Close on success, so the flag and buttons are always reset.
                isValidating = false;
                btnValidate.Enabled = true;
                btnCancel.Enabled = true;
            }
        }, ela.jfo.Bcc());
    }

    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        // A Cancel result lets the caller tell dismissal apart from a successful check.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        // The components container is disposed only on an explicit Dispose call, not from a
        // finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended while the control properties are set and resumed at the end.
    /// AcceptButton ties the form's Enter key to btnValidate.
    /// </summary>
    private void InitializeComponent()
    {
        lblTitle = new Label();
        lblPhone = new Label();
        txtPhone = new TextBox();
        lblSystemId = new Label();
        txtSystemId = new TextBox();
        btnValidate = new Button();
        btnCancel = new Button();
        pnlHeader = new Panel();
        btnCopy = new Button();
        lblStatus = new Label();
        pnlHeader.SuspendLayout();
        SuspendLayout();
        // lblTitle
        lblTitle.AutoSize = true;
        lblTitle.BackColor = Color.Transparent;
        lblTitle.Font = new Font(ela.jfo.aq(), 9.2f);
        lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblTitle.Location = new Point(389, 12);
        lblTitle.Name = ela.jfo.aDN();
        lblTitle.Size = new Size(99, 22);
        lblTitle.TabIndex = 0;
        lblTitle.Text = ela.jfo.BCY();
        lblTitle.TextAlign = ContentAlignment.MiddleCenter;
        // lblPhone
        lblPhone.AutoSize = true;
        lblPhone.BackColor = Color.Transparent;
        lblPhone.Font = new Font(ela.jfo.aq(), 9.2f);
        lblPhone.ForeColor = Color.FromArgb(26, 46, 53);
        lblPhone.Location = new Point(28, 49);
        lblPhone.Name = ela.jfo.BcD();
        lblPhone.Size = new Size(79, 22);
        lblPhone.TabIndex = 1;
        lblPhone.Text = ela.jfo.Bcd();
        // txtPhone
        txtPhone.BackColor = Color.FromArgb(255, 255, 255);
        txtPhone.BorderStyle = BorderStyle.None;
        txtPhone.Font = new Font(ela.jfo.aq(), 9.2f);
        txtPhone.ForeColor = Color.FromArgb(26, 46, 53);
        txtPhone.Location = new Point(111, 49);
        txtPhone.Name = ela.jfo.azi();
        txtPhone.RightToLeft = RightToLeft.No;
        txtPhone.Size = new Size(135, 22);
        txtPhone.TabIndex = 2;
        // lblSystemId
        lblSystemId.AutoSize = true;
        lblSystemId.BackColor = Color.Transparent;
        lblSystemId.Font = new Font(ela.jfo.aq(), 9.2f);
        lblSystemId.ForeColor = Color.FromArgb(26, 46, 53);
        lblSystemId.Location = new Point(19, 88);
        lblSystemId.Name = ela.jfo.BcE();
        lblSystemId.Size = new Size(88, 22);
        lblSystemId.TabIndex = 3;
        lblSystemId.Text = ela.jfo.Bce();
        // txtSystemId
        txtSystemId.BackColor = Color.FromArgb(255, 255, 255);
        txtSystemId.BorderStyle = BorderStyle.None;
        txtSystemId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtSystemId.ForeColor = Color.FromArgb(26, 46, 53);
        txtSystemId.Location = new Point(111, 88);
        txtSystemId.Name = ela.jfo.BcF();
        txtSystemId.Size = new Size(342, 22);
        txtSystemId.TabIndex = 4;
        txtSystemId.TextAlign = HorizontalAlignment.Center;
        // btnValidate
        btnValidate.BackColor = Color.FromArgb(168, 203, 216);
        btnValidate.FlatAppearance.BorderSize = 0;
        btnValidate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnValidate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnValidate.FlatStyle = FlatStyle.Flat;
        btnValidate.Font = new Font(ela.jfo.aq(), 9.2f);
        btnValidate.ForeColor = Color.FromArgb(26, 46, 53);
        btnValidate.Location = new Point(265, 177);
        btnValidate.Name = ela.jfo.Bcf();
        btnValidate.Size = new Size(120, 27);
        btnValidate.TabIndex = 5;
        btnValidate.Text = ela.jfo.BcG();
        btnValidate.UseVisualStyleBackColor = false;
        btnValidate.Click += BtnValidate_Click;
        // btnCancel
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(ela.jfo.aq(), 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(391, 177);
        btnCancel.Name = ela.jfo.aDT();
        btnCancel.Size = new Size(90, 27);
        btnCancel.TabIndex = 6;
        btnCancel.Text = ela.jfo.Rs();
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += BtnCancel_Click;
        // pnlHeader
        pnlHeader.BackColor = Color.FromArgb(235, 242, 244);
        pnlHeader.Controls.Add(lblTitle);
        pnlHeader.Dock = DockStyle.Top;
        pnlHeader.Font = new Font(ela.jfo.aq(), 9.2f);
        pnlHeader.ForeColor = Color.FromArgb(26, 46, 53);
        pnlHeader.Location = new Point(0, 0);
        pnlHeader.Name = ela.jfo.wF();
        pnlHeader.Size = new Size(504, 38);
        pnlHeader.TabIndex = 0;
        // btnCopy
        btnCopy.BackColor = Color.Transparent;
        btnCopy.BackgroundImage = Properties.Resources.Copy24x24;
        btnCopy.BackgroundImageLayout = ImageLayout.None;
        btnCopy.FlatAppearance.BorderSize = 0;
        btnCopy.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCopy.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCopy.FlatStyle = FlatStyle.Flat;
        btnCopy.Font = new Font(ela.jfo.aq(), 9.2f);
        btnCopy.ForeColor = Color.FromArgb(26, 46, 53);
        btnCopy.Location = new Point(456, 85);
        btnCopy.Name = ela.jfo.Bcg();
        btnCopy.Size = new Size(25, 27);
        btnCopy.TabIndex = 8;
        btnCopy.UseVisualStyleBackColor = false;
        btnCopy.Click += BtnCopy_Click;
        // lblStatus
        lblStatus.BackColor = Color.Transparent;
        lblStatus.Font = new Font(ela.jfo.aq(), 9.2f);
        lblStatus.ForeColor = Color.FromArgb(26, 46, 53);
        lblStatus.Location = new Point(19, 124);
        lblStatus.Name = ela.jfo.BcH();
        lblStatus.Size = new Size(462, 48);
        lblStatus.TabIndex = 9;
        lblStatus.Text = ela.jfo.Bch();
        // فرم
        AcceptButton = btnValidate;
        AutoScaleDimensions = new SizeF(7f, 21f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(504, 216);
        Controls.Add(lblStatus);
        Controls.Add(btnCopy);
        Controls.Add(btnCancel);
        Controls.Add(btnValidate);
        Controls.Add(txtSystemId);
        Controls.Add(lblSystemId);
        Controls.Add(txtPhone);
        Controls.Add(lblPhone);
        Controls.Add(pnlHeader);
        MinimumFormSize = new Size(420, 220);
        MinimumSize = new Size(420, 220);
        Name = ela.jfo.BcI();
        pnlHeader.ResumeLayout(false);
        pnlHeader.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
