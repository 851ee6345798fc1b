/*
 * Shows a modal dialog that lists order units in a read-only grid, preselects the row whose UnitId
 * matches the current unit, and hands back the chosen item. The static Show builds the form, binds
 * the list and returns SelectedUnit only when the dialog ends with OK, else null. Double-clicking
 * a data row, the confirm button and Enter all go through ConfirmSelection, while the cancel
 * button or Escape closes with Cancel.
 */
using Belvivex.App.Controls;
using Belvivex.App.ViewModels.Sp;

namespace Belvivex.App.Forms.Common.UnitSelector;

public class UnitSelectorForm : BaseForm
{
    public OrderUnitItem SelectedUnit { get; private set; }

    public UnitSelectorForm()
    {
        InitializeComponent();
        _dgUnits.CellDoubleClick += _dgUnits_CellDoubleClick;
    }

    public static OrderUnitItem Show(List<OrderUnitItem> units, long currentUnitId, string productName)
    {
        using var dlg = new UnitSelectorForm();
        dlg.Text = "واحد فروش محصول: " + productName;
        dlg.LoadUnits(units, currentUnitId);
        return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedUnit : null;
    }

    /// <summary>
    /// Only the first row matching currentUnitId is selected; with no match, no row is selected
    /// here.
    /// </summary>
    private void LoadUnits(List<OrderUnitItem> units, long currentUnitId)
    {
        _dgUnits.DataSource = units;
        foreach (DataGridViewRow row in _dgUnits.Rows)
        {
            if (row.DataBoundItem is OrderUnitItem item && item.UnitId == currentUnitId)
            {
                row.Selected = true;
                _dgUnits.CurrentCell = row.Cells[0];
                break;
            }
        }
    }

    private void ConfirmSelection()
    {
        // CurrentRow is null when the list is empty, so the message is shown and the dialog stays
        // open.
        if (_dgUnits.CurrentRow?.DataBoundItem is OrderUnitItem item)
        {
            SelectedUnit = item;
            DialogResult = DialogResult.OK;
            Close();
        }
        else
        {
            CustomMessageBox.Show("لطفا یک مورد را از لیست انتخاب نمایید.");
        }
    }

    private void _dgUnits_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        // Header double-clicks have RowIndex -1 and must not confirm.
        if (e.RowIndex >= 0)
        {
            ConfirmSelection();
        }
    }

    private void _btnOk_Click(object sender, EventArgs e) => ConfirmSelection();

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer Generated Code

    private System.ComponentModel.IContainer components;

    private void InitializeComponent()
    {
        this._dgUnits = new Belvivex.App.Controls.DataGridViewTotals();
        this.dgUnitsColUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dgUnitsColPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dgUnitsColConversion = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this._buttonPanel = new System.Windows.Forms.Panel();
        this._btnSelect = new System.Windows.Forms.Button();
        this._btnCancel = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this._dgUnits)).BeginInit();
        this._buttonPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _dgUnits
        // 
        this._dgUnits.AllowUserToAddRows = false;
        this._dgUnits.AllowUserToDeleteRows = false;
        this._dgUnits.AllowUserToResizeRows = false;
        this._dgUnits.AutoGenerateColumns = false;
        this._dgUnits.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this._dgUnits.BackgroundColor = System.Drawing.Color.White;
        this._dgUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this._dgUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this._dgUnits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgUnitsColUnit,
            this.dgUnitsColPrice,
            this.dgUnitsColConversion});
        this._dgUnits.Dock = System.Windows.Forms.DockStyle.Fill;
        this._dgUnits.Location = new System.Drawing.Point(0, 0);
        this._dgUnits.MultiSelect = false;
        this._dgUnits.Name = "_dgUnits";
        this._dgUnits.ReadOnly = true;
        this._dgUnits.RowHeadersVisible = false;
        this._dgUnits.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this._dgUnits.Size = new System.Drawing.Size(440, 290);
        this._dgUnits.TabIndex = 0;
        // 
        // dgUnitsColUnit
        // 
        this.dgUnitsColUnit.DataPropertyName = "UnitName";
        this.dgUnitsColUnit.HeaderText = "واحد";
        this.dgUnitsColUnit.Name = "dgUnitsColUnit";
        this.dgUnitsColUnit.ReadOnly = true;
        this.dgUnitsColUnit.FillWeight = 50F;
        // 
        // dgUnitsColPrice
        // 
        this.dgUnitsColPrice.DataPropertyName = "DefaultPrice";
        this.dgUnitsColPrice.HeaderText = "قیمت";
        this.dgUnitsColPrice.Name = "dgUnitsColPrice";
        this.dgUnitsColPrice.ReadOnly = true;
        this.dgUnitsColPrice.FillWeight = 25F;
        this.dgUnitsColPrice.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle()
        {
            Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
            Format = "N0"
        };
        // 
        // dgUnitsColConversion
        // 
        this.dgUnitsColConversion.DataPropertyName = "Conversion";
        this.dgUnitsColConversion.HeaderText = "ضریب";
        this.dgUnitsColConversion.Name = "dgUnitsColConversion";
        this.dgUnitsColConversion.ReadOnly = true;
        this.dgUnitsColConversion.FillWeight = 25F;
        this.dgUnitsColConversion.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle()
        {
            Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
            Format = "N0"
        };
        // 
        // _buttonPanel
        // 
        this._buttonPanel.Controls.Add(this._btnSelect);
        this._buttonPanel.Controls.Add(this._btnCancel);
        this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this._buttonPanel.Location = new System.Drawing.Point(0, 290);
        this._buttonPanel.Name = "_buttonPanel";
        this._buttonPanel.Size = new System.Drawing.Size(440, 50);
        this._buttonPanel.TabIndex = 1;
        // 
        // _btnSelect
        // 
        this._btnSelect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this._btnSelect.BackColor = System.Drawing.Color.FromArgb(0, 192, 192);
        this._btnSelect.FlatAppearance.BorderSize = 0;
        this._btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this._btnSelect.Location = new System.Drawing.Point(108, 9);
        this._btnSelect.Name = "_btnSelect";
        this._btnSelect.Size = new System.Drawing.Size(90, 32);
        this._btnSelect.TabIndex = 0;
        this._btnSelect.Text = "تایید";
        this._btnSelect.UseVisualStyleBackColor = false;
        this._btnSelect.Click += new System.EventHandler(this._btnOk_Click);
        // 
        // _btnCancel
        // 
        this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this._btnCancel.BackColor = System.Drawing.Color.FromArgb(0, 192, 192);
        this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this._btnCancel.FlatAppearance.BorderSize = 0;
        this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this._btnCancel.Location = new System.Drawing.Point(12, 9);
        this._btnCancel.Name = "_btnCancel";
        this._btnCancel.Size = new System.Drawing.Size(90, 32);
        this._btnCancel.TabIndex = 1;
        this._btnCancel.Text = "لغو";
        this._btnCancel.UseVisualStyleBackColor = false;
        // 
        // UnitSelectorForm
        // 
        this.AcceptButton = this._btnSelect;
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this._btnCancel;
        this.ClientSize = new System.Drawing.Size(440, 340);
        this.Controls.Add(this._dgUnits);
        this.Controls.Add(this._buttonPanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumFormSize = new System.Drawing.Size(456, 379);
        this.MinimumSize = new System.Drawing.Size(456, 379);
        this.Name = "UnitSelectorForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "واحدهای موجود";
        ((System.ComponentModel.ISupportInitialize)(this._dgUnits)).EndInit();
        this._buttonPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private Belvivex.App.Controls.DataGridViewTotals _dgUnits;
    private System.Windows.Forms.DataGridViewTextBoxColumn dgUnitsColUnit;
    private System.Windows.Forms.DataGridViewTextBoxColumn dgUnitsColPrice;
    private System.Windows.Forms.DataGridViewTextBoxColumn dgUnitsColConversion;
    private System.Windows.Forms.Panel _buttonPanel;
    private System.Windows.Forms.Button _btnSelect;
    private System.Windows.Forms.Button _btnCancel;

    #endregion
}
