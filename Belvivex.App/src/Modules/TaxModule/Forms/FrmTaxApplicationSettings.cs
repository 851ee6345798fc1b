/*
 * Shows and edits tax settings in a two-tab dialog. One tab picks the default invoice type,
 * pattern, subject and settlement type from enum-backed combo boxes. The other holds connection
 * fields and the certificate and private-key file paths. On Load, values from the injected
 * ITaxSettingsProvider are copied into the controls, and enum defaults stored as integer strings
 * are turned back into combo selections. Saving checks the required fields, builds a
 * TaxSettingsDto for ITaxSettingsService, calls InvalidateCache on the provider and closes; users
 * without admin rights get a warning once the form appears, and the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using static Belvivex.App.Modules.TaxModule.Enums.TaxEnums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>
/// فرم مدیریت تنظیمات سامانه مودیان مالیاتی
/// </summary>
public class FrmTaxApplicationSettings : BaseForm
{
    /// <summary>
    /// Read once when the form loads, and told to invalidate its cache after every successful save.
    /// </summary>
    private readonly ITaxSettingsProvider _settingsProvider;
    /// <summary>
    /// Used only to persist the DTO built in SaveSettingsAsync.
    /// </summary>
    private readonly ITaxSettingsService _settingsService;

    #region طراحی و مولفه ها

    /// <summary>
    /// Disposed in Dispose when it is non-null; InitializeComponent does not assign it.
    /// </summary>
    private IContainer components;

    private CustomTabControl tabControl;
    private TabPage tabDefaults;
    private Panel panelDefaults;
    private System.Windows.Forms.Label lblInvoiceType;
    private CustomComboBox cmbInvoiceType;
    private System.Windows.Forms.Label lblInvoicePattern;
    private CustomComboBox cmbInvoicePattern;
    private System.Windows.Forms.Label lblInvoiceSubject;
    private CustomComboBox cmbInvoiceSubject;
    private System.Windows.Forms.Label lblSettlementType;
    private CustomComboBox cmbSettlementType;
    private TabPage tabConnection;
    private Panel panelConnection;
    private System.Windows.Forms.Label lblCompanyName;
    private TextBox txtCompanyName;
    private System.Windows.Forms.Label lblApiUrl;
    private TextBox txtApiUrl;
    private System.Windows.Forms.Label lblMemoryId;
    private TextBox txtMemoryId;
    private System.Windows.Forms.Label lblEconomicCode;
    private TextBox txtEconomicCode;
    private System.Windows.Forms.Label lblCertificatePath;
    private TextBox txtCertificatePath;
    private Button btnBrowseCertificate;
    private System.Windows.Forms.Label lblPrivateKeyPath;
    private TextBox txtPrivateKeyPath;
    private Button btnBrowsePrivateKey;
    private System.Windows.Forms.Label lblPrivateKeyContent;
    /// <summary>
    /// Read-only in the designer, so its text comes only from loaded settings or from a key file
    /// picked with BrowsePrivateKey.
    /// </summary>
    private TextBox txtPrivateKeyContent;
    private Panel panelFooter;
    private Button btnSave;
    private Button btnCancel;

    #endregion

    /// <summary>
    /// سازنده فرم
    /// </summary>
    public FrmTaxApplicationSettings (ITaxSettingsProvider settingsProvider, ITaxSettingsService settingsService)
    {
        // Must run before anything else here, because InitializeComboBoxes and the Load wiring
        // below touch the controls it creates.
        InitializeComponent();
        _settingsProvider = settingsProvider;
        _settingsService = settingsService;

        // For a non-admin the constructor stops here: the combo boxes get no DataSource and Load
        // is never wired, so LoadSettingsAsync never runs and the form only shows the access
        // warning queued by CheckAdminAccess.
        if (!CheckAdminAccess ())
        {
            return;
        }

        InitializeComboBoxes ();
        // Settings are read asynchronously in the Load handler rather than here, because a
        // constructor cannot await.
        Load += new EventHandler(OnFormLoad);
    }

    /// <summary>
    /// بررسی دسترسی مدیریت برای بازکردن فرم
    /// </summary>
    bool CheckAdminAccess ()
    {
        // The check runs once, at construction; a later change to the session does not affect an
        // open form.
        if (Session.Current.IsAdmin)
        {
            return true;
        }

        // The warning and Close are deferred to Shown, after the form has been displayed, because
        // the constructor cannot close a form that has not yet been shown.
        Shown += new EventHandler(OnAccessDeniedShown);
        return false;
    }

    /// <summary>
    /// مقداردهی اولیه کمبوباکس‌های تنظیمات مالیاتی
    /// </summary>
    void InitializeComboBoxes ()
    {
        // Each combo box is bound to the items returned by AppEnumHelper.GetEnumItems for its
        // enum, with DisplayMember and ValueMember names taken from ela.jfo. SelectedValue then
        // yields the item's value member, which SetComboBoxValue assigns and SaveSettingsAsync
        // pattern-matches against the enum type.
        cmbInvoiceType.DataSource = AppEnumHelper.GetEnumItems<InvoiceElectronicType>();
        cmbInvoiceType.DisplayMember = ela.jfo.If();
        cmbInvoiceType.ValueMember = ela.jfo.IG();

        cmbInvoicePattern.DataSource = AppEnumHelper.GetEnumItems<InvoicePattern>();
        cmbInvoicePattern.DisplayMember = ela.jfo.If();
        cmbInvoicePattern.ValueMember = ela.jfo.IG();

        cmbInvoiceSubject.DataSource = AppEnumHelper.GetEnumItems<InvoiceSubject>();
        cmbInvoiceSubject.DisplayMember = ela.jfo.If();
        cmbInvoiceSubject.ValueMember = ela.jfo.IG();

        cmbSettlementType.DataSource = AppEnumHelper.GetEnumItems<SettlementType>();
        cmbSettlementType.DisplayMember = ela.jfo.If();
        cmbSettlementType.ValueMember = ela.jfo.IG();
    }

    /// <summary>
    /// بارگذاری اولیه تنظیمات مالیاتی و نمایش در فرم
    /// </summary>
    async Task LoadSettingsAsync ()
    {
        // Each nullable string from the provider is replaced through ?? by ela.jfo.Y() before it
        // reaches a text box.
        var settings = await _settingsProvider.GetSettingsAsync();
        txtCompanyName.Text = settings.CompanyName ?? ela.jfo.Y();
        txtApiUrl.Text = settings.ApiUrl ?? ela.jfo.Y();
        txtMemoryId.Text = settings.MemoryId ?? ela.jfo.Y();
        txtEconomicCode.Text = settings.EconomicCode ?? ela.jfo.Y();
        txtCertificatePath.Text = settings.CertificatePath ?? ela.jfo.Y();
        txtPrivateKeyPath.Text = settings.PrivateKeyPath ?? ela.jfo.Y();
        txtPrivateKeyContent.Text = settings.PrivateKeyContent ?? ela.jfo.Y();

        // The four defaults are stored as integer strings; SetComboBoxValue parses each one and
        // selects the matching enum value.
        SetComboBoxValue<InvoiceElectronicType>(cmbInvoiceType, settings.DefaultInty);
        SetComboBoxValue<InvoicePattern>(cmbInvoicePattern, settings.DefaultInp);
        SetComboBoxValue<InvoiceSubject>(cmbInvoiceSubject, settings.DefaultIns);
        SetComboBoxValue<SettlementType>(cmbSettlementType, settings.DefaultSetm);
    }

    /// <summary>
    /// انتخاب مقدار عددی در کمبوباکس بر اساس مقدار رشته‌ای ذخیره‌شده
    /// </summary>
    static void SetComboBoxValue<TEnum>(ComboBox comboBox, string value)
        where TEnum : struct, Enum
    {
        // Example: "2" parses to 2 and becomes (TEnum)2 as the selected value. A null, empty or
        // non-numeric string fails TryParse, and the combo box keeps whatever selection it already
        // had.
        if (int.TryParse(value, out int intValue))
        {
            // The cast goes through object because C# has no direct conversion from int to an
            // unconstrained generic TEnum; the boxed int is unboxed as the enum type.
            comboBox.SelectedValue = (TEnum)(object)intValue;
        }
    }

    /// <summary>
    /// ذخیره تنظیمات مالیاتی
    /// </summary>
    async Task SaveSettingsAsync ()
    {
        // Every missing field is collected before anything is shown, so the user sees all problems
        // at once. Company name, certificate path, key path and key content are not checked.
        var errors = new List<string>();
        if (string.IsNullOrWhiteSpace(txtApiUrl.Text)) errors.Add(ela.jfo.bCZ());
        if (string.IsNullOrWhiteSpace(txtMemoryId.Text)) errors.Add(ela.jfo.bCz());
        if (string.IsNullOrWhiteSpace(txtEconomicCode.Text)) errors.Add(ela.jfo.bcA());
        // A null SelectedValue means no item is selected in that combo box.
        if (cmbInvoiceType.SelectedValue == null) errors.Add(ela.jfo.bca());
        if (cmbInvoicePattern.SelectedValue == null) errors.Add(ela.jfo.bcB());
        if (cmbInvoiceSubject.SelectedValue == null) errors.Add(ela.jfo.bcb());
        if (cmbSettlementType.SelectedValue == null) errors.Add(ela.jfo.bcC());

        if (errors.Count > 0)
        {
            // The messages are joined with the separator from ela.jfo.Ec() into one warning. The
            // method then returns, so nothing is saved and the form stays open.
            CustomMessageBox.Show(string.Join(ela.jfo.Ec(), errors), ela.jfo.bcc(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // If SelectedValue is not of the enum type, the pattern match fails and default(TEnum) is
        // used, which is the enum value 0.
        var invoiceType = cmbInvoiceType.SelectedValue is InvoiceElectronicType inty ? inty : default;
        var invoicePattern = cmbInvoicePattern.SelectedValue is InvoicePattern inp ? inp : default;
        var invoiceSubject = cmbInvoiceSubject.SelectedValue is InvoiceSubject ins ? ins : default;
        var settlementType = cmbSettlementType.SelectedValue is SettlementType setm ? setm : default;

        // Text fields are trimmed, except PrivateKeyContent, which is stored exactly as it was
        // read from the key file.
        var settings = new TaxSettingsDto
        {
            CompanyName = txtCompanyName.Text.Trim(),
            ApiUrl = txtApiUrl.Text.Trim(),
            MemoryId = txtMemoryId.Text.Trim(),
            EconomicCode = txtEconomicCode.Text.Trim(),
            CertificatePath = txtCertificatePath.Text.Trim(),
            PrivateKeyPath = txtPrivateKeyPath.Text.Trim(),
            PrivateKeyContent = txtPrivateKeyContent.Text,
            DefaultInty = ((int)invoiceType).ToString(),
            DefaultInp = ((int)invoicePattern).ToString(),
            DefaultIns = ((int)invoiceSubject).ToString(),
            DefaultSetm = ((int)settlementType).ToString()
        };

        // If SaveAsync throws, none of the following steps run: the cache is not invalidated, no
        // success message appears and the form stays open.
        await _settingsService.SaveAsync(settings);
        
        // Runs only after SaveAsync has completed, so the provider that LoadSettingsAsync reads
        // from is notified after the new values are persisted.
        _settingsProvider.InvalidateCache();

        CustomMessageBox.Show(ela.jfo.bcD(),
            ela.jfo.mj(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        Close();
    }

    /// <summary>
    /// انتخاب فایل گواهی دیجیتال
    /// </summary>
    void BrowseCertificate (object? sender, EventArgs e)
    {
        // The using declaration disposes the dialog when the method returns. Title and Filter come
        // from ela.jfo.
        using var ofd = new OpenFileDialog
        {
            Title = ela.jfo.vv(),
            Filter = ela.jfo.vW()
        };
        // Any result other than OK, such as Cancel, leaves the existing path untouched.
        if (ofd.ShowDialog(this) == DialogResult.OK)
        {
            // Only the path is stored; unlike BrowsePrivateKey, the certificate file is not read
            // here.
            txtCertificatePath.Text = ofd.FileName;
        }
    }

    /// <summary>
    /// انتخاب فایل کلید خصوصی و بارگذاری محتوای آن
    /// </summary>
    void BrowsePrivateKey (object? sender, EventArgs e)
    {
        using var ofd = new OpenFileDialog
        {
            Title = ela.jfo.vw(),
            Filter = ela.jfo.vX()
        };
        if (ofd.ShowDialog(this) == DialogResult.OK)
        {
            // The path is set first, so it stays visible even if reading the file afterwards
            // fails.
            txtPrivateKeyPath.Text = ofd.FileName;
            // The read is asynchronous and this handler returns void, so the read is handed to
            // EventHandlerExtensions.RunSafe together with a string from ela.jfo instead of being
            // awaited.
            EventHandlerExtensions.RunSafe(() => LoadPrivateKeyContentAsync(ofd.FileName), ela.jfo.vx());
        }
    }

    async Task LoadPrivateKeyContentAsync (string filePath)
    {
        // Reads the whole file as text with File.ReadAllTextAsync, which detects a byte-order mark
        // and otherwise decodes as UTF-8. The result replaces any earlier content in the box.
        txtPrivateKeyContent.Text = await File.ReadAllTextAsync(filePath);
    }

    /// <summary>
    /// آزادسازی منابع فرم
    /// </summary>
    protected override void Dispose (bool disposing)
    {
        // The components container is disposed only on explicit disposal (disposing is true), not
        // from a finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The base call releases the form itself and its child controls.
        base.Dispose(disposing);
    }

    #region طراحی فرم

    private void InitializeComponent ()
    {
        // Components
        tabControl = new CustomTabControl();
        // Every control is created before any property is set, because containers add children
        // that must already exist.
        tabDefaults = new TabPage();
        panelDefaults = new Panel();
        cmbSettlementType = new CustomComboBox();
        lblSettlementType = new System.Windows.Forms.Label();
        cmbInvoiceSubject = new CustomComboBox();
        lblInvoiceSubject = new System.Windows.Forms.Label();
        cmbInvoicePattern = new CustomComboBox();
        lblInvoicePattern = new System.Windows.Forms.Label();
        cmbInvoiceType = new CustomComboBox();
        lblInvoiceType = new System.Windows.Forms.Label();
        tabConnection = new TabPage();
        panelConnection = new Panel();
        txtPrivateKeyContent = new TextBox();
        lblPrivateKeyContent = new System.Windows.Forms.Label();
        btnBrowsePrivateKey = new Button();
        txtPrivateKeyPath = new TextBox();
        lblPrivateKeyPath = new System.Windows.Forms.Label();
        btnBrowseCertificate = new Button();
        txtCertificatePath = new TextBox();
        lblCertificatePath = new System.Windows.Forms.Label();
        txtEconomicCode = new TextBox();
        lblEconomicCode = new System.Windows.Forms.Label();
        txtMemoryId = new TextBox();
        lblMemoryId = new System.Windows.Forms.Label();
        txtApiUrl = new TextBox();
        lblApiUrl = new System.Windows.Forms.Label();
        txtCompanyName = new TextBox();
        lblCompanyName = new System.Windows.Forms.Label();
        panelFooter = new Panel();
        btnCancel = new Button();
        btnSave = new Button();

        // Each container suspends layout while dozens of properties are set, which avoids repeated
        // layout passes. Each call is matched by ResumeLayout at the end of the method.
        tabControl.SuspendLayout();
        tabDefaults.SuspendLayout();
        panelDefaults.SuspendLayout();
        tabConnection.SuspendLayout();
        panelConnection.SuspendLayout();
        panelFooter.SuspendLayout();
        SuspendLayout();

        // tabControl (Tabs)
        tabControl.Controls.Add(tabDefaults);
        tabControl.Controls.Add(tabConnection);
        tabControl.Dock = DockStyle.Fill;
        // With OwnerDrawFixed and a fixed SizeMode, every tab header has the same ItemSize of
        // 80×32 and is drawn by the control.
        tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
        tabControl.Font = new Font(ela.jfo.aq(), 9.75F);
        tabControl.ItemSize = new Size(80, 32);
        tabControl.Location = new Point(10, 10);
        tabControl.MaxTabWidth = 160;
        tabControl.Name = ela.jfo.vY();
        tabControl.Padding = new Point(0, 0);
        // RightToLeftLayout mirrors the control, so the first tab appears at the right edge.
        tabControl.RightToLeft = RightToLeft.Yes;
        tabControl.RightToLeftLayout = true;
        tabControl.SelectedIndex = 0;
        tabControl.Size = new Size(680, 440);
        tabControl.SizeMode = TabSizeMode.Fixed;
        tabControl.TabIndex = 0;

        // tabDefaults
        tabDefaults.BackColor = SystemColors.Window;
        tabDefaults.Controls.Add(panelDefaults);
        // The page starts at y = 32, just below the 32-pixel header strip; its height is 440 − 32
        // = 408.
        tabDefaults.Location = new Point(0, 32);
        tabDefaults.Name = ela.jfo.vy();
        tabDefaults.Padding = new Padding(3);
        tabDefaults.Size = new Size(680, 408);
        tabDefaults.TabIndex = 0;
        tabDefaults.Text = ela.jfo.vZ();

        // panelDefaults
        panelDefaults.Controls.Add(cmbSettlementType);
        panelDefaults.Controls.Add(lblSettlementType);
        panelDefaults.Controls.Add(cmbInvoiceSubject);
        panelDefaults.Controls.Add(lblInvoiceSubject);
        panelDefaults.Controls.Add(cmbInvoicePattern);
        panelDefaults.Controls.Add(lblInvoicePattern);
        panelDefaults.Controls.Add(cmbInvoiceType);
        panelDefaults.Controls.Add(lblInvoiceType);
        panelDefaults.Dock = DockStyle.Fill;
        panelDefaults.Location = new Point(3, 3);
        panelDefaults.Name = ela.jfo.vz();
        panelDefaults.Padding = new Padding(15);
        // The size is the page's 680×408 minus the page's 3-pixel padding on each side: 674×402.
        panelDefaults.Size = new Size(674, 402);
        panelDefaults.TabIndex = 0;

        // Combo boxes and labels are anchored top-right, so in this right-to-left form they keep
        // their distance from the right edge where the labels sit. Rows are 40 pixels apart (25,
        // 65, 105, 145), and each label sits 3 pixels lower than its combo box to line up the
        // text.
        cmbSettlementType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmbSettlementType.BackColor = Color.FromArgb(255, 255, 255);
        cmbSettlementType.DrawMode = DrawMode.OwnerDrawFixed;
        // DropDownList prevents typing, so SelectedValue can only come from the bound enum items
        // or be null.
        cmbSettlementType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSettlementType.ForeColor = Color.FromArgb(26, 46, 53);
        cmbSettlementType.IntegralHeight = false;
        cmbSettlementType.ItemHeight = 19;
        cmbSettlementType.Location = new Point(231, 145);
        cmbSettlementType.MaxDropDownItems = 15;
        cmbSettlementType.Name = ela.jfo.WA();
        cmbSettlementType.Size = new Size(230, 25);
        // Labels take even tab indexes and combo boxes odd ones, so Tab moves down the rows in
        // order.
        cmbSettlementType.TabIndex = 7;

        lblSettlementType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSettlementType.AutoSize = true;
        lblSettlementType.Location = new Point(471, 148);
        lblSettlementType.Name = ela.jfo.Wa();
        lblSettlementType.Size = new Size(132, 16);
        lblSettlementType.TabIndex = 6;
        lblSettlementType.Text = ela.jfo.WB();

        cmbInvoiceSubject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmbInvoiceSubject.BackColor = Color.FromArgb(255, 255, 255);
        cmbInvoiceSubject.DrawMode = DrawMode.OwnerDrawFixed;
        cmbInvoiceSubject.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbInvoiceSubject.ForeColor = Color.FromArgb(26, 46, 53);
        cmbInvoiceSubject.IntegralHeight = false;
        cmbInvoiceSubject.ItemHeight = 19;
        cmbInvoiceSubject.Location = new Point(231, 105);
        cmbInvoiceSubject.MaxDropDownItems = 15;
        cmbInvoiceSubject.Name = ela.jfo.Wb();
        cmbInvoiceSubject.Size = new Size(230, 25);
        cmbInvoiceSubject.TabIndex = 5;

        lblInvoiceSubject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInvoiceSubject.AutoSize = true;
        lblInvoiceSubject.Location = new Point(471, 108);
        lblInvoiceSubject.Name = ela.jfo.WC();
        lblInvoiceSubject.Size = new Size(171, 16);
        lblInvoiceSubject.TabIndex = 4;
        lblInvoiceSubject.Text = ela.jfo.Wc();

        cmbInvoicePattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmbInvoicePattern.BackColor = Color.FromArgb(255, 255, 255);
        cmbInvoicePattern.DrawMode = DrawMode.OwnerDrawFixed;
        cmbInvoicePattern.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbInvoicePattern.ForeColor = Color.FromArgb(26, 46, 53);
        cmbInvoicePattern.IntegralHeight = false;
        cmbInvoicePattern.ItemHeight = 19;
        cmbInvoicePattern.Location = new Point(231, 65);
        cmbInvoicePattern.MaxDropDownItems = 15;
        cmbInvoicePattern.Name = ela.jfo.WD();
        cmbInvoicePattern.Size = new Size(230, 25);
        cmbInvoicePattern.TabIndex = 3;

        lblInvoicePattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInvoicePattern.AutoSize = true;
        lblInvoicePattern.Location = new Point(471, 68);
        lblInvoicePattern.Name = ela.jfo.Wd();
        lblInvoicePattern.Size = new Size(165, 16);
        lblInvoicePattern.TabIndex = 2;
        lblInvoicePattern.Text = ela.jfo.WE();

        cmbInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        cmbInvoiceType.BackColor = Color.FromArgb(255, 255, 255);
        cmbInvoiceType.DrawMode = DrawMode.OwnerDrawFixed;
        cmbInvoiceType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbInvoiceType.ForeColor = Color.FromArgb(26, 46, 53);
        cmbInvoiceType.IntegralHeight = false;
        cmbInvoiceType.ItemHeight = 19;
        cmbInvoiceType.Location = new Point(231, 25);
        cmbInvoiceType.MaxDropDownItems = 15;
        cmbInvoiceType.Name = ela.jfo.We();
        cmbInvoiceType.Size = new Size(230, 25);
        cmbInvoiceType.TabIndex = 1;

        lblInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblInvoiceType.AutoSize = true;
        lblInvoiceType.Location = new Point(471, 28);
        lblInvoiceType.Name = ela.jfo.WF();
        lblInvoiceType.Size = new Size(152, 16);
        lblInvoiceType.TabIndex = 0;
        // This is the top row, so its label has TabIndex 0.
        lblInvoiceType.Text = ela.jfo.Wf();

        // tabConnection
        tabConnection.BackColor = SystemColors.Window;
        tabConnection.Controls.Add(panelConnection);
        tabConnection.Location = new Point(0, 32);
        tabConnection.Name = ela.jfo.WG();
        tabConnection.Padding = new Padding(3);
        tabConnection.Size = new Size(680, 408);
        tabConnection.TabIndex = 1;
        // Second page, reached through the same tab strip; its geometry matches tabDefaults.
        tabConnection.Text = ela.jfo.Wg();

        // panelConnection
        panelConnection.Controls.Add(txtPrivateKeyContent);
        panelConnection.Controls.Add(lblPrivateKeyContent);
        panelConnection.Controls.Add(btnBrowsePrivateKey);
        panelConnection.Controls.Add(txtPrivateKeyPath);
        panelConnection.Controls.Add(lblPrivateKeyPath);
        panelConnection.Controls.Add(btnBrowseCertificate);
        panelConnection.Controls.Add(txtCertificatePath);
        panelConnection.Controls.Add(lblCertificatePath);
        panelConnection.Controls.Add(txtEconomicCode);
        panelConnection.Controls.Add(lblEconomicCode);
        panelConnection.Controls.Add(txtMemoryId);
        panelConnection.Controls.Add(lblMemoryId);
        panelConnection.Controls.Add(txtApiUrl);
        panelConnection.Controls.Add(lblApiUrl);
        panelConnection.Controls.Add(txtCompanyName);
        panelConnection.Controls.Add(lblCompanyName);
        panelConnection.Dock = DockStyle.Fill;
        panelConnection.Location = new Point(3, 3);
        panelConnection.Name = ela.jfo.WH();
        panelConnection.Padding = new Padding(15);
        panelConnection.Size = new Size(674, 402);
        // Children are added from the bottom row upward. The visual order comes from the Location
        // values, not from this Add order.
        panelConnection.TabIndex = 0;

        // txtPrivateKeyContent
        txtPrivateKeyContent.AcceptsReturn = true;
        // It is anchored on all four sides, so, unlike the other fields, it grows and shrinks with
        // the panel.
        txtPrivateKeyContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        txtPrivateKeyContent.Location = new Point(28, 267);
        txtPrivateKeyContent.Multiline = true;
        txtPrivateKeyContent.Name = ela.jfo.Wh();
        txtPrivateKeyContent.ReadOnly = true;
        // Overrides the form's right-to-left setting, so the key text reads left to right.
        txtPrivateKeyContent.RightToLeft = RightToLeft.No;
        txtPrivateKeyContent.ScrollBars = ScrollBars.Vertical;
        txtPrivateKeyContent.Size = new Size(463, 117);
        txtPrivateKeyContent.TabIndex = 15;

        // lblPrivateKeyContent
        lblPrivateKeyContent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPrivateKeyContent.AutoSize = true;
        lblPrivateKeyContent.Location = new Point(501, 270);
        lblPrivateKeyContent.Name = ela.jfo.WI();
        lblPrivateKeyContent.Size = new Size(132, 16);
        lblPrivateKeyContent.TabIndex = 14;
        lblPrivateKeyContent.Text = ela.jfo.Wi();

        // btnBrowsePrivateKey
        btnBrowsePrivateKey.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        // Browse buttons are 40 wide at x = 451. The path boxes beside them run from x = 36 for
        // 405 pixels, ending at 441 and leaving a 10-pixel gap.
        btnBrowsePrivateKey.Location = new Point(451, 227);
        btnBrowsePrivateKey.Name = ela.jfo.WJ();
        btnBrowsePrivateKey.Size = new Size(40, 25);
        btnBrowsePrivateKey.TabIndex = 12;
        btnBrowsePrivateKey.Text = ela.jfo.sa();
        btnBrowsePrivateKey.UseVisualStyleBackColor = true;
        // The browse handlers are wired here, independent of the admin check in the constructor.
        btnBrowsePrivateKey.Click += new EventHandler(BrowsePrivateKey);

        // txtPrivateKeyPath
        txtPrivateKeyPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPrivateKeyPath.Location = new Point(36, 227);
        txtPrivateKeyPath.Name = ela.jfo.Wj();
        txtPrivateKeyPath.Size = new Size(405, 23);
        txtPrivateKeyPath.TabIndex = 13;

        // lblPrivateKeyPath
        lblPrivateKeyPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPrivateKeyPath.AutoSize = true;
        lblPrivateKeyPath.Location = new Point(501, 230);
        lblPrivateKeyPath.Name = ela.jfo.WK();
        lblPrivateKeyPath.Size = new Size(152, 16);
        lblPrivateKeyPath.TabIndex = 11;
        lblPrivateKeyPath.Text = ela.jfo.Wk();

        // btnBrowseCertificate
        btnBrowseCertificate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnBrowseCertificate.Location = new Point(451, 187);
        btnBrowseCertificate.Name = ela.jfo.WL();
        btnBrowseCertificate.Size = new Size(40, 25);
        btnBrowseCertificate.TabIndex = 9;
        btnBrowseCertificate.Text = ela.jfo.sa();
        btnBrowseCertificate.UseVisualStyleBackColor = true;
        // Both browse buttons use the same caption from ela.jfo.sa().
        btnBrowseCertificate.Click += new EventHandler(BrowseCertificate);

        // txtCertificatePath
        txtCertificatePath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCertificatePath.Location = new Point(36, 187);
        txtCertificatePath.Name = ela.jfo.Wl();
        txtCertificatePath.Size = new Size(405, 23);
        txtCertificatePath.TabIndex = 10;

        // lblCertificatePath
        lblCertificatePath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCertificatePath.AutoSize = true;
        lblCertificatePath.Location = new Point(501, 190);
        lblCertificatePath.Name = ela.jfo.WM();
        lblCertificatePath.Size = new Size(106, 16);
        lblCertificatePath.TabIndex = 8;
        lblCertificatePath.Text = ela.jfo.Wm();

        // txtEconomicCode
        txtEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtEconomicCode.Location = new Point(36, 147);
        txtEconomicCode.Name = ela.jfo.WN();
        // Full-width fields start at 36 and are 455 wide, ending at 491, which is 10 pixels left
        // of the labels at x = 501.
        txtEconomicCode.Size = new Size(455, 23);
        txtEconomicCode.TabIndex = 7;

        // lblEconomicCode
        lblEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblEconomicCode.AutoSize = true;
        lblEconomicCode.Location = new Point(501, 150);
        lblEconomicCode.Name = ela.jfo.Wn();
        lblEconomicCode.Size = new Size(158, 16);
        lblEconomicCode.TabIndex = 6;
        lblEconomicCode.Text = ela.jfo.WO();

        // txtMemoryId
        txtMemoryId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtMemoryId.Location = new Point(36, 107);
        txtMemoryId.Name = ela.jfo.Wo();
        txtMemoryId.Size = new Size(455, 23);
        txtMemoryId.TabIndex = 5;

        // lblMemoryId
        lblMemoryId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblMemoryId.AutoSize = true;
        lblMemoryId.Location = new Point(501, 110);
        lblMemoryId.Name = ela.jfo.WP();
        lblMemoryId.Size = new Size(161, 16);
        lblMemoryId.TabIndex = 4;
        lblMemoryId.Text = ela.jfo.Wp();

        // txtApiUrl
        txtApiUrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtApiUrl.Location = new Point(36, 67);
        txtApiUrl.Name = ela.jfo.WQ();
        txtApiUrl.Size = new Size(455, 23);
        txtApiUrl.TabIndex = 3;

        // lblApiUrl
        lblApiUrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblApiUrl.AutoSize = true;
        lblApiUrl.Location = new Point(501, 70);
        lblApiUrl.Name = ela.jfo.Wq();
        lblApiUrl.Size = new Size(133, 16);
        lblApiUrl.TabIndex = 2;
        lblApiUrl.Text = ela.jfo.WR();

        // txtCompanyName
        txtCompanyName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCompanyName.Location = new Point(36, 27);
        txtCompanyName.Name = ela.jfo.Wr();
        txtCompanyName.Size = new Size(455, 23);
        txtCompanyName.TabIndex = 1;

        // lblCompanyName
        lblCompanyName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCompanyName.AutoSize = true;
        lblCompanyName.Location = new Point(501, 30);
        lblCompanyName.Name = ela.jfo.WS();
        lblCompanyName.Size = new Size(118, 16);
        lblCompanyName.TabIndex = 0;
        lblCompanyName.Text = ela.jfo.Ws();

        // panelFooter (Footer)
        panelFooter.Controls.Add(btnCancel);
        panelFooter.Controls.Add(btnSave);
        // Docked to the bottom, so the footer keeps its 50-pixel height while the tab control
        // takes the rest.
        panelFooter.Dock = DockStyle.Bottom;
        panelFooter.Location = new Point(10, 450);
        panelFooter.Name = ela.jfo.WT();
        panelFooter.Size = new Size(680, 50);
        panelFooter.TabIndex = 1;

        btnCancel.BackColor = Color.FromArgb(158, 158, 158);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(ela.jfo.aq(), 10F, FontStyle.Bold);
        btnCancel.ForeColor = Color.White;
        btnCancel.Location = new Point(35, 8);
        btnCancel.Name = ela.jfo.lz();
        btnCancel.Size = new Size(100, 32);
        btnCancel.TabIndex = 1;
        btnCancel.Text = ela.jfo.Rs();
        btnCancel.UseVisualStyleBackColor = false;
        // Cancel only closes the form; nothing typed is saved.
        btnCancel.Click += new EventHandler(OnCancelClick);

        btnSave.BackColor = Color.FromArgb(76, 175, 80);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font(ela.jfo.aq(), 10F, FontStyle.Bold);
        btnSave.ForeColor = Color.White;
        btnSave.Location = new Point(145, 8);
        btnSave.Name = ela.jfo.Wt();
        btnSave.Size = new Size(100, 32);
        btnSave.TabIndex = 0;
        btnSave.Text = ela.jfo.Es();
        btnSave.UseVisualStyleBackColor = false;
        // Save goes through OnSaveClick, which runs the asynchronous validation and save.
        btnSave.Click += new EventHandler(OnSaveClick);

        // FrmTaxApplicationSettings
        AutoScaleDimensions = new SizeF(96F, 96F);
        // With AutoScaleMode.Dpi and a 96-DPI base, the layout is scaled by the screen DPI divided
        // by 96; for example, 144 DPI enlarges everything by 1.5.
        AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(700, 510);
        // WinForms docks controls in reverse order of addition. panelFooter, added last, claims
        // the bottom 50 pixels first, and tabControl then fills what remains inside the 10-pixel
        // form padding.
        Controls.Add(tabControl);
        Controls.Add(panelFooter);
        Font = new Font(ela.jfo.aq(), 9.75F);
        // FixedDialog and no minimize box make this a modal-style dialog that the user cannot
        // resize.
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = false;
        MinimumFormSize = new Size(716, 549);
        MinimumSize = new Size(700, 510);
        Name = ela.jfo.WU();
        Padding = new Padding(10);
        StartPosition = FormStartPosition.CenterParent;
        Text = ela.jfo.QU();

        // ResumeLayout(false) skips an immediate layout pass. The two panels with auto-sized
        // labels then call PerformLayout explicitly so the labels are measured.
        tabControl.ResumeLayout(false);
        tabDefaults.ResumeLayout(false);
        panelDefaults.ResumeLayout(false);
        panelDefaults.PerformLayout();
        tabConnection.ResumeLayout(false);
        panelConnection.ResumeLayout(false);
        panelConnection.PerformLayout();
        panelFooter.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion
    #region کنترلی

    /// <summary>
    /// A void Load handler cannot await, so the asynchronous load is handed to RunSafe with a
    /// string from ela.jfo.
    /// </summary>
    private void OnFormLoad (object s, EventArgs m)
    {
        EventHandlerExtensions.RunSafe(LoadSettingsOnLoadAsync, ela.jfo.Wu());
    }

    /// <summary>
    /// A parameterless wrapper, so the load can be passed to RunSafe as a method group.
    /// </summary>
    async Task LoadSettingsOnLoadAsync ()
    {
        await LoadSettingsAsync();
    }

    private void OnCancelClick (object s, EventArgs m)
    {
        // Closes without saving; the provider and service are never called on this path.
        Close();
    }

    /// <summary>
    /// Same role as LoadSettingsOnLoadAsync, for the save path.
    /// </summary>
    Task SaveSettingsOnClickAsync() => SaveSettingsAsync();

    /// <summary>
    /// Wired only for non-admin users. The warning is shown first and the form closes right after,
    /// so the settings controls are never usable.
    /// </summary>
    void OnAccessDeniedShown (object s, EventArgs m)
    {
        CustomMessageBox.Show(ela.jfo.WV(), ela.jfo.vu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        Close();
    }

    private void OnSaveClick(object sender, EventArgs m)
    {
        // The click handler returns void, so SaveSettingsAsync is handed to RunSafe with a string
        // from ela.jfo rather than awaited here.
        EventHandlerExtensions.RunSafe(SaveSettingsOnClickAsync, ela.jfo.vV());
    }
    #endregion
}
