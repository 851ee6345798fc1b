/*
 * Wires the accounting-document form's buttons, grid clicks, filter and search controls to the
 * form's own methods, many of them through RunSafe. It also saves a new document in one database
 * transaction: the header is written first, then one detail row for each entry in _invoiceDetails.
 * After a commit, the grid is filtered to the saved document number and rebound, and the inputs
 * are cleared.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;

namespace Belvivex.App.Forms.acc;

/// <summary>
/// فرم اسناد حسابداری
/// </summary>
public partial class FrmAccDoc : BaseForm
{
    private void BtnSave_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => Save());
    }

    private async Task<bool> SaveInvoice()
    {
        using var db = new DBContext();
        // The transaction covers both SaveChangesAsync calls, so a failing detail insert also
        // undoes the header insert.
        using var transaction = await db.Database.BeginTransactionAsync();

        try
        {
            // Validation
            if (!await InvoiceValidationService.ValidateInvoice(this))
            {
                // Returning here happens before anything is added, and the uncommitted transaction
                // is discarded when the using scope ends.
                return false;
            }

            var Invoice = new AccDocs();
            long _docId = 0;
            decimal _TotalAmount = 0;
            decimal _VAT = 0;
            // The value returned here becomes Ref, which is the number shown to the user in the
            // success message.
            var code = await db.CreateLastRecordHead(Invoice, DateTime.Now);

            Invoice.DocumentDate = DtpDocumentDate.Date;
            Invoice.DocumentNo = MaskDocumentNo.Text.ToEnglishNumber();
            Invoice.Ref = code;
            // If the warehouse box has no Tag, this throws, and the general catch rolls the
            // transaction back.
            Invoice.Warehouse = TxtWarehouseBuyer.Tag.ToString();
            Invoice.InvoiceType = cmbDocType.SelectedValue!.ToString();
            Invoice.Description = TxtDescription.Text;
            Invoice.Status = "F";

            // Save head first to get docId
            var _head = await db.AccDocs.AddAsync(Invoice);
            await db.SaveChangesAsync();

            // Each detail row below needs this DocId.
            _docId = _head.Entity.DocId;

            // Save documents
            foreach (var detail in _invoiceDetails)
            {
                var Detail = new AccDocDetails();
                // Each detail asks for its own DetailId code before it is added, and the same
                // variable is reused for it.
                code = await db.CreateLastRecordDetail(Detail);

                Detail.DetailId = code;
                Detail.DocId = _docId;
                Detail.RowId = detail.Id;
                Detail.ItemCode = detail.UnitCode;
                Detail.ItemDescription = detail.UnitTitle;
                Detail.Quantity = detail.Quantity;
                Detail.Amount = detail.Amount;

                await db.AccDocDetails.AddAsync(Detail);
            }            

            // Save changes
            await db.SaveChangesAsync();

            // Commit transaction
            await transaction.CommitAsync();

            // Only reached after the commit, so the message never appears for a rolled-back save.
            WinMessageBox.ShowMessage($"سند حسابداری با موفقیت ثبت شد.\n شماره سند: {Invoice.Ref}");
            _currentDocId = _docId;

            // The filter is taken from the mask before Clear() runs, so BindGrid filters on the
            // number that was just saved.
            _FilterDocumentNo = MaskDocumentNo.Text;
            await this.RunSafe(BindGrid);

            Clear();
            return true;
        }
        catch (DbUpdateException ex)
        {
            await transaction.RollbackAsync();
            // Both catch blocks roll back first and then return whatever the form's exception
            // handler decides.
            return this.HandleDatabaseException(ex);
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            return this.HandleGeneralException(ex);
        }        
    }

    private void BtnNew_Click(object? sender, EventArgs e)
    {
        NewDocument();
    }

    private void GrdInvoice_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        this.RunSafe(() => EditGrid(e));
    }

    private void GrdInvoice_CellClick2(object? sender, DataGridViewCellEventArgs e)
    {
        CellClick(e);
    }

    private void BtnDiscard_Click(object? sender, EventArgs e)
    {
        Discard();
    }

    private void BtnDelete_Click(object? sender, EventArgs e)
    {
        Delete();
    }

    private void BtnClear_Click(object? sender, EventArgs e)
    {
        Clear();
    }

    private void BtnExample_Click(object? sender, EventArgs e)
    {
        Example();
    }

    private void btnPrint_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => BtnPrintClick());
    }

    private void BtnFirst_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => ShowFirstDocument());
    }

    private void BtnPrevious_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => ShowPreviousDocument());
    }

    private void BtnNext_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => ShowNextDocument());
    }

    private void BtnLast_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => ShowLastDocument());
    }

    private void BtnReload_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => ReloadDocument());
    }

    private void BtnCopy_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => CopyDocument());
    }

    private void BtnAddRow_Click(object? sender, EventArgs e)
    {
        AddRow();
    }

    private void BtnRemoveRow_Click(object? sender, EventArgs e)
    {
        RemoveRow();
    }

    /// <summary>
    /// Despite its generic name, this handler only normalises the document number text.
    /// </summary>
    private void button1_Click(object? sender, EventArgs e)
    {
        NormalizeDocumentNo();
    }

    private void BtnShowAll_Click(object? sender, EventArgs e)
    {
        this.RunSafe(() => BindGrid());
    }

    private void TxtFilter_ActiveChanged(object? sender, EventArgs e)
    {
        ApplyFilter();
    }

    /// <summary>
    /// Matches rows against _FilterDocumentNo, which a successful save sets to the saved document
    /// number.
    /// </summary>
    private bool FilterPredicate(AccDocDetailViewModel x)
    {
        return MatchesFilter(x, _FilterDocumentNo);
    }

    /// <summary>
    /// Lets callers await the grid refresh after an edit.
    /// </summary>
    private Task AfterEditInvoice()
    {
        return BindGrid();
    }

    private void NumSerach_ValueChanged(object? sender, EventArgs e)
    {
        this.RunSafe(() => SearchByDocumentNo());
    }

    /// <summary>
    /// Replaces the whole mask text with the given value rather than prepending it.
    /// </summary>
    private void SetInvoicePrefix(string value)
    {
        MaskDocumentNo.Text = value;
    }
}
