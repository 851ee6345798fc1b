/*
 * Shows one ProductCostItem's name, code and current cost in a fixed-size dialog and lets the user
 * type a replacement cost. The constructor builds the controls first and then fills them from the
 * item. The Save handler parses the typed value and rejects non-numbers and values of zero or
 * less. It then asks for confirmation, and only after that stores the value in NewCostPrice and
 * closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves NewCostPrice at
 * zero, so callers should read it only after an OK result; the item itself is never modified.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.stk.CostPrice;

/// <summary>
/// فرم ویرایش دستی قیمت تمام شده محصول
/// </summary>
public class FrmManualCostPriceEdit : BaseForm
{
    private readonly ProductCostItem _product;
    /// <summary>
    /// TryParse writes this field even when parsing fails, so it holds a usable value only after
    /// both checks in BtnSave_Click pass.
    /// </summary>
    private decimal _newMaterialCost;
    private decimal _newCostPrice;

    public decimal NewCostPrice
    {
        get => _newCostPrice;
        private set => _newCostPrice = value;
    }

    /// <summary>
    /// Fixed to Manual whatever the user enters.
    /// </summary>
    public AppEnums.CostPriceCalculationMethod CalculationMethod =>
        AppEnums.CostPriceCalculationMethod.Manual;

    public FrmManualCostPriceEdit(ProductCostItem item)
    {
        InitializeComponent();
        _product = item;

        LoadData();
    }

    private void LoadData()
    {
        // فعال‌سازی کاماگذاری سه‌رقمی
        ThreeDigitFormatter.EnableThreeDigitGrouping(txtCurrentCost);
        ThreeDigitFormatter.EnableThreeDigitGrouping(txtNewCost);

        this.Text = "ویرایش دستی قیمت تمام شده - " + _product.ProductName;

        txtProductName.Text = _product.ProductName;
        txtProductCode.Text = _product.ProductCode;
        txtCurrentCost.Text = _product.CurrentCostPrice.ToString("N0");
        // Prefilled with the current cost, so saving without edits resubmits the same value after
        // confirmation.
        txtNewCost.Text = _product.CurrentCostPrice.ToString("N0");
        txtSelectedProduct.Text = "محصول: " + _product.ProductName;
    }

    private void BtnSave_Click(object? sender, EventArgs e)
    {
        // The default NumberStyles.Number accepts the current culture's group separators, so
        // grouped text parses, e.g. 2,000,000 to 2000000 where the comma is the group separator.
        if (!decimal.TryParse(txtNewCost.Text, out _newMaterialCost))
        {
            DialogHelper.ShowError("قیمت جدید باید یک عدد باشد.", "خطا");
            return;
        }

        if (_newMaterialCost <= 0)
        {
            DialogHelper.ShowError("قیمت جدید باید بزرگتر از صفر باشد.", "خطا");
            return;
        }

        var confirm = DialogHelper.ShowQuestion(
            $"آیا از تغییر قیمت تمام شده محصول '{_product.ProductName}' " +
            $"از {_product.CurrentCostPrice:N0} به {_newMaterialCost:N0} مطمئن هستید؟",
            "تایید");

        if (!confirm)
            return;

        NewCostPrice = _newMaterialCost;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        tableLayoutMain = new TableLayoutPanel();
        panelInfo = new Panel();
        txtSelectedProduct = new TextBox();
        lblSelectedProduct = new Label();
        txtNewCost = new TextBox();
        lblNewCost = new Label();
        txtCurrentCost = new TextBox();
        lblCurrentCost = new Label();
        txtCode = new TextBox();
        lblProductCode = new Label();
        txtProductCode = new TextBox();
        lblProductNameText = new Label();
        txtProductName = new TextBox();
        lblProductName = new Label();
        panelBottom = new Panel();
        btnCancel = new Button();
        btnSave = new Button();
        tableLayoutMain.SuspendLayout();
        panelInfo.SuspendLayout();
        panelBottom.SuspendLayout();
        SuspendLayout();
        // 
        // tableLayoutMain
        // 
        tableLayoutMain.BackColor = Color.FromArgb(232, 240, 242);
        tableLayoutMain.ColumnCount = 1;
        tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutMain.Controls.Add(panelInfo, 0, 0);
        tableLayoutMain.Controls.Add(panelBottom, 0, 1);
        tableLayoutMain.Dock = DockStyle.Fill;
        tableLayoutMain.Font = new Font("IRANSansWeb", 9.2F);
        tableLayoutMain.ForeColor = Color.FromArgb(26, 46, 53);
        tableLayoutMain.Location = new Point(0, 0);
        tableLayoutMain.Name = "tableLayoutMain";
        tableLayoutMain.RowCount = 2;
        tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        tableLayoutMain.Size = new Size(450, 300);
        tableLayoutMain.TabIndex = 0;
        // 
        // panelInfo
        // 
        panelInfo.BackColor = Color.FromArgb(232, 240, 242);
        panelInfo.Controls.Add(txtSelectedProduct);
        panelInfo.Controls.Add(lblSelectedProduct);
        panelInfo.Controls.Add(txtNewCost);
        panelInfo.Controls.Add(lblNewCost);
        panelInfo.Controls.Add(txtCurrentCost);
        panelInfo.Controls.Add(lblCurrentCost);
        panelInfo.Controls.Add(txtCode);
        panelInfo.Controls.Add(lblProductCode);
        panelInfo.Controls.Add(txtProductCode);
        panelInfo.Controls.Add(lblProductNameText);
        panelInfo.Controls.Add(txtProductName);
        panelInfo.Controls.Add(lblProductName);
        panelInfo.Dock = DockStyle.Fill;
        panelInfo.Font = new Font("IRANSansWeb", 9.2f);
        panelInfo.ForeColor = Color.FromArgb(26, 46, 53);
        panelInfo.Location = new Point(3, 3);
        panelInfo.Name = "panelInfo";
        panelInfo.Padding = new Padding(10);
        panelInfo.Size = new Size(444, 244);
        panelInfo.TabIndex = 0;
        // 
        // txtSelectedProduct
        // 
        txtSelectedProduct.BackColor = SystemColors.Window;
        txtSelectedProduct.BorderStyle = BorderStyle.None;
        txtSelectedProduct.Font = new Font("IRANSansWeb", 9.2f);
        txtSelectedProduct.ForeColor = Color.FromArgb(26, 46, 53);
        txtSelectedProduct.Location = new Point(13, 179);
        txtSelectedProduct.Name = "txtSelectedProduct";
        txtSelectedProduct.Size = new Size(296, 22);
        txtSelectedProduct.TabIndex = 11;
        // 
        // lblSelectedProduct
        // 
        lblSelectedProduct.AutoSize = true;
        lblSelectedProduct.BackColor = Color.Transparent;
        lblSelectedProduct.Font = new Font("IRANSansWeb", 9.2f);
        lblSelectedProduct.ForeColor = Color.FromArgb(26, 46, 53);
        lblSelectedProduct.Location = new Point(367, 180);
        lblSelectedProduct.Name = "lblSelectedProduct";
        lblSelectedProduct.Size = new Size(64, 21);
        lblSelectedProduct.TabIndex = 10;
        lblSelectedProduct.Text = "محصول: ";
        // 
        // txtNewCost
        // 
        txtNewCost.BackColor = SystemColors.Window;
        txtNewCost.BorderStyle = BorderStyle.None;
        txtNewCost.Font = new Font("IRANSansWeb", 9.2f);
        txtNewCost.ForeColor = Color.FromArgb(26, 46, 53);
        txtNewCost.Location = new Point(159, 139);
        txtNewCost.Name = "txtNewCost";
        txtNewCost.Size = new Size(150, 22);
        txtNewCost.TabIndex = 9;
        // 
        // lblNewCost
        // 
        lblNewCost.AutoSize = true;
        lblNewCost.BackColor = Color.Transparent;
        lblNewCost.Font = new Font("IRANSansWeb", 9.2f);
        lblNewCost.ForeColor = Color.FromArgb(26, 46, 53);
        lblNewCost.Location = new Point(313, 140);
        lblNewCost.Name = "lblNewCost";
        lblNewCost.Size = new Size(118, 21);
        lblNewCost.TabIndex = 8;
        lblNewCost.Text = "قیمت جدید (ریال):";
        // 
        // txtCurrentCost
        // 
        txtCurrentCost.BackColor = SystemColors.Control;
        txtCurrentCost.BorderStyle = BorderStyle.None;
        txtCurrentCost.Font = new Font("IRANSansWeb", 9.2f);
        txtCurrentCost.ForeColor = Color.FromArgb(26, 46, 53);
        txtCurrentCost.Location = new Point(159, 109);
        txtCurrentCost.Name = "txtCurrentCost";
        txtCurrentCost.ReadOnly = true;
        txtCurrentCost.Size = new Size(150, 22);
        txtCurrentCost.TabIndex = 7;
        // 
        // lblCurrentCost
        // 
        lblCurrentCost.AutoSize = true;
        lblCurrentCost.BackColor = Color.Transparent;
        lblCurrentCost.Font = new Font("IRANSansWeb", 9.2f);
        lblCurrentCost.ForeColor = Color.FromArgb(26, 46, 53);
        lblCurrentCost.Location = new Point(306, 110);
        lblCurrentCost.Name = "lblCurrentCost";
        lblCurrentCost.Size = new Size(125, 21);
        lblCurrentCost.TabIndex = 6;
        lblCurrentCost.Text = "قیمت فعلی (ریال):";
        // 
        // txtCode
        // 
        txtCode.BackColor = SystemColors.Control;
        txtCode.BorderStyle = BorderStyle.None;
        txtCode.Font = new Font("IRANSansWeb", 9.2f);
        txtCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtCode.Location = new Point(109, 79);
        txtCode.Name = "txtCode";
        txtCode.ReadOnly = true;
        txtCode.Size = new Size(200, 22);
        txtCode.TabIndex = 5;
        // 
        // lblProductCode
        // 
        lblProductCode.AutoSize = true;
        lblProductCode.BackColor = Color.Transparent;
        lblProductCode.Font = new Font("IRANSansWeb", 9.2f);
        lblProductCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblProductCode.Location = new Point(399, 80);
        lblProductCode.Name = "lblProductCode";
        lblProductCode.Size = new Size(32, 21);
        lblProductCode.TabIndex = 4;
        lblProductCode.Text = "کد:";
        // 
        // txtProductCode
        // 
        txtProductCode.BackColor = SystemColors.Control;
        txtProductCode.BorderStyle = BorderStyle.None;
        txtProductCode.Font = new Font("IRANSansWeb", 9.2f);
        txtProductCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtProductCode.Location = new Point(159, 49);
        txtProductCode.Name = "txtProductCode";
        txtProductCode.ReadOnly = true;
        txtProductCode.Size = new Size(150, 22);
        txtProductCode.TabIndex = 3;
        // 
        // lblProductNameText
        // 
        lblProductNameText.AutoSize = true;
        lblProductNameText.BackColor = Color.Transparent;
        lblProductNameText.Font = new Font("IRANSansWeb", 9.2f);
        lblProductNameText.ForeColor = Color.FromArgb(26, 46, 53);
        lblProductNameText.Location = new Point(384, 50);
        lblProductNameText.Name = "lblProductNameText";
        lblProductNameText.Size = new Size(47, 21);
        lblProductNameText.TabIndex = 2;
        lblProductNameText.Text = "نام:";
        // 
        // txtProductName
        // 
        txtProductName.BackColor = SystemColors.Control;
        txtProductName.BorderStyle = BorderStyle.None;
        txtProductName.Font = new Font("IRANSansWeb", 9.2f);
        txtProductName.ForeColor = Color.FromArgb(26, 46, 53);
        txtProductName.Location = new Point(13, 19);
        txtProductName.Name = "txtProductName";
        txtProductName.ReadOnly = true;
        txtProductName.Size = new Size(296, 22);
        txtProductName.TabIndex = 1;
        // 
        // lblProductName
        // 
        lblProductName.AutoSize = true;
        lblProductName.BackColor = Color.Transparent;
        lblProductName.Font = new Font("IRANSansWeb", 9.2f);
        lblProductName.ForeColor = Color.FromArgb(26, 46, 53);
        lblProductName.Location = new Point(382, 20);
        lblProductName.Name = "lblProductName";
        lblProductName.Size = new Size(49, 21);
        lblProductName.TabIndex = 0;
        lblProductName.Text = "محصول:";
        // 
        // panelBottom
        // 
        panelBottom.BackColor = Color.FromArgb(232, 240, 242);
        panelBottom.Controls.Add(btnCancel);
        panelBottom.Controls.Add(btnSave);
        panelBottom.Dock = DockStyle.Fill;
        panelBottom.Font = new Font("IRANSansWeb", 9.2f);
        panelBottom.ForeColor = Color.FromArgb(26, 46, 53);
        panelBottom.Location = new Point(3, 253);
        panelBottom.Name = "panelBottom";
        panelBottom.Size = new Size(444, 44);
        panelBottom.TabIndex = 1;
        // 
        // btnCancel
        // 
        btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("IRANSansWeb", 9.2f);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(13, 9);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(80, 26);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "انصراف";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += BtnCancel_Click;
        // 
        // btnSave
        // 
        btnSave.BackColor = Color.FromArgb(127, 179, 201);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("IRANSansWeb", 9.2f);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(113, 9);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(82, 26);
        btnSave.TabIndex = 0;
        btnSave.Text = "ذخیره";
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += BtnSave_Click;
        // 
        // FrmManualCostPriceEdit
        // 
        AutoScaleDimensions = new SizeF(7F, 19F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(450, 300);
        Controls.Add(tableLayoutMain);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(466, 339);
        MinimumSize = new Size(466, 339);
        Name = "FrmManualCostPriceEdit";
        StartPosition = FormStartPosition.CenterParent;
        Text = "ویرایش دستی قیمت تمام شده";
        tableLayoutMain.ResumeLayout(false);
        panelInfo.ResumeLayout(false);
        panelInfo.PerformLayout();
        panelBottom.ResumeLayout(false);
        ResumeLayout(false);
    }

    private System.ComponentModel.IContainer? components = null;
    private TableLayoutPanel tableLayoutMain;
    private Panel panelInfo;
    private Panel panelBottom;
    private Label lblProductName;
    private Label lblProductNameText;
    private Label lblProductCode;
    private Label lblCurrentCost;
    private Label lblNewCost;
    private Label lblSelectedProduct;
    private TextBox txtProductName;
    private TextBox txtProductCode;
    private TextBox txtCode;
    private TextBox txtCurrentCost;
    private TextBox txtNewCost;
    private TextBox txtSelectedProduct;
    private Button btnSave;
    private Button btnCancel;
}
