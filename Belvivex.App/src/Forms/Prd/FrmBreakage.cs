/*
 * A breakage invoice form built on BaseForm. The constructor builds the controls, makes btnSave
 * the accept button, hooks the left and right key events to empty handlers and attaches every
 * other control handler in WireFormEvents. The grid's DataError handler deals only with bad values
 * in one column and blanks them.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Dtos;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prd;

public partial class FrmBreakage : BaseForm
{
    /// <summary>
    /// Both flags start false; InvoiceType starts as the breakage invoice type from ItemHelper and
    /// can be changed from outside because it is a public field.
    /// </summary>
    private bool _isSubscribing = false;
    private bool _isUpdatingItem;
    public bool ISaString;
    public string InvoiceType = ItemHelper.InvoiceTypes.Break;
    public FrmBreakage()
    {
        InitializeComponent();

        // With btnSave as AcceptButton, Enter triggers its Click unless the focused control
        // consumes Enter itself.
        AcceptButton = btnSave;
        RightKeyClicked += FrmInvoice_RightKeyClicked;
        LeftKeyClicked += FrmInvoice_LeftKeyClicked;
        // Runs after InitializeComponent because it attaches handlers to controls that must
        // already exist.
        WireFormEvents();
    }

    public bool Preview { get; set; }

    private void FrmInvoice_LeftKeyClicked(object? sender, KeyEventArgs e)
    {
    }

    private void FrmInvoice_RightKeyClicked(object? sender, KeyEventArgs e)
    {
    }

    private void WireFormEvents()
    {
        KeyDown += FrmBreakage_KeyDown;
        Load += FrmInvoice_Load;
        cmbCompany.DropDown += cmbCompany_DropDown;
        cmbCompany.KeyDown += cmbCompany_KeyDown;
        txtDate.KeyDown += txtDate_KeyDown;
        txtProductName.KeyDown += txtProductName_KeyDown;
        btnSave.Click += btnSave_Click;
        cmbStore.KeyDown += cmbStore_KeyDown;
        txtProductName.TextChanged += txtProductName_TextChanged;
        dataGridView1.CellClick += DataGridView1_CellClick;
        dataGridView1.DataError += DataGridView1_DataError;
        dataGridView1.CellValueChanged += dataGridView1_CellValueChanged;
        ((Control)dataGridView1).KeyDown += DataGridView1_KeyDown;
        btnNew.Click += btnNew_Click;
    }
    private void DataGridView1_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Only an ArgumentException in column index 12 is handled here; this handler leaves every
        // other data error unchanged.
        if (e.Exception is ArgumentException && e.ColumnIndex == 12)
        {
            // The bad value is replaced with an empty string and focus goes back to the grid, so
            // editing can continue.
            e.Cancel = false;
            ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";

            ((Control)sender).Focus();

        }
    }
}
