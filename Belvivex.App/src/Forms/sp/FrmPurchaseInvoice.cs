/*
 * Drives a purchase invoice form: it saves the invoice through InvoiceCommandManager, shows and
 * edits the linked person, exports the detail grid to Excel or PDF, and edits detail rows in a
 * DataGridView. Most click and key handlers pass a member and a message text to
 * EventHandlerExtensions.RunSafe, and many first check the aEp flag. The handlers share the
 * invoice aEl, the grid aem, the binding source aEm and the list aEM. Grid rows are matched to
 * invoice details by SortIndex, which RenumberRows keeps as 1-based positions.
 */
using System.ComponentModel;
using Belvivex.App.ViewModels;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Properties;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Controls;
using PhoneNumbers;
using FontStyle = System.Drawing.FontStyle;
using FastReport;
#nullable enable

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseInvoice : BaseForm
{
    /// <summary>
    /// The aIJ and aKT guards run outside the try block, so exceptions from them reach the caller.
    /// Only the steps from aKy onward are covered by the catch.
    /// </summary>
    private async Task SaveInvoiceAsync()
    {
        if (this.aIJ())
        {
            return;
        }

        if (!this.aKT())
        {
            return;
        }

        this.aKy();
        try
        {
            this.aMs();
            if (this.aEp)
            {
                return;
            }

            // This check runs after aMs, so an invoice with zero detail lines never reaches aSI.
            if (this.aEl.InvoiceDetails.Count == 0)
            {
                DialogHelper.ShowInfo(MessagesTexts.aIC(), MessagesTexts.aIp());
                return;
            }

            // Only a result of 0 counts as success; it sets aCR, stores the saved Id in aRC and
            // moves the state to StateType.aNM. Any other value changes none of these, and this
            // method shows no message for it.
            if (await InvoiceCommandManager.aSI(this.aEl) == 0)
            {
                this.aCR = true;
                this.aRC = this.aEl.Id;
                this.aDe();
                this.aKZ(StateType.aNM);
            }
        }
        catch (Exception ex)
        {
            // aPY runs before aPq for any exception from the steps inside the try block.
            this.aPY();
            this.aPq(ex);
        }
    }

    /// <summary>
    /// The profile button stays disabled while this runs. The finally block re-enables it only if
    /// the form still exists.
    /// </summary>
    private void ShowPersonProfile()
    {
        if (this.IsDisposed)
        {
            return;
        }

        ((Control) this.aEt.BtnProfileView).Enabled = false;
        try
        {
            // An account id of zero or below means no person is linked, so a message is shown
            // instead of the report.
            if (this.aEl.PersonFloatAccountId > 0)
            {
                this.OpenPersonProfileReport(this.aEl.PersonFloatAccountId);
            }
            else
            {
                CustomMessageBox.Show(MessagesTexts.aJU(), MessagesTexts.Fu());
            }
        }
        finally
        {
            if (!this.IsDisposed)
            {
                ((Control) this.aEt.BtnProfileView).Enabled = true;
            }
        }
    }

    private async Task EditPersonDetailAsync()
    {
        if (this.IsDisposed)
        {
            return;
        }

        // The lookup uses its own context, which is disposed when the method ends. The person is
        // matched by the linked account id and a fixed ParentId.
        using var dbContext = this.aua.asq().CreateDbContext();
        var person = dbContext.aJP.aJm(x => x.Id == this.aEl.PersonFloatAccountId.aJP() 
            && x.ParentId == (long) PostingAccountsSystem.aJC);
        using var form = new FrmPersonDetail();
        form.UpdateData(person);
        // ShowDialog blocks until FrmPersonDetail closes, so apu is read only after the user is
        // done.
        form.ShowDialog(this);
        var result = form.apu;
        // When apu is null, the existing PersonFloatAccountId is kept. aIA and ShowPersonProfile
        // still run either way.
        if (result is not null)
        {
            this.aEl.PersonFloatAccountId = result.Id;
        }

        this.aIA();
        this.ShowPersonProfile();
        
    }

    private void OpenPersonProfileReport(long personId)
    {
        // The report opens modeless with this form as owner, so it stays above this form without
        // blocking it.
        new FrmPersonProfileReport(this.aEN, personId).Show(this);
    }

    private void ExportGridToExcel()
    {
        try
        {
            // An empty grid shows a message and produces no file.
            if (this.aem.Rows.Count == 0)
            {
                DialogHelper.ShowInfo(MessagesTexts.sJ(), MessagesTexts.abp());
                return;
            }

            // The name starts from today's Persian date, has one text replaced by another, is
            // trimmed and gets a suffix. A further extension text is added only for the path
            // argument.
            var fileName = DateTimeHelper.GetCurrentPersianDate()
                .Replace(MessagesTexts.EU(), MessagesTexts.gb()).Trim() + MessagesTexts.aLk();

            ExcelExportHelper.ExportToExcel(this.aem, fileName + MessagesTexts.hX(), fileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, MessagesTexts.aLL());

            // The error is always logged, but the dialog appears only while the form still exists.
            if (!this.IsDisposed)
                DialogHelper.ShowError(MessagesTexts.sh() + ex.Message, MessagesTexts.Fu());
        }
    }

    private void ExportGridToPdf()
    {
        try
        {
            // QuestPDF needs a license type before it generates anything, so it is set on every
            // export.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;

            // The name joins a prefix text, the invoice DocNo, a separator text and the text of
            // aeA.
            var fileName = $"{MessagesTexts.aLl()}{this.aEl.DocNo}{MessagesTexts.gt()}{this.aeA.Text}";

            QuestPdfExportHelper.ExportToPdf(this.aem, fileName, true);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, MessagesTexts.aLM());

            if (!this.IsDisposed)
                DialogHelper.ShowError(MessagesTexts.sq() + ex.Message, MessagesTexts.Fu());
        }
    }

    private static void ShowNotice()
    {
        CustomMessageBox.Show(MessagesTexts.aLm(), MessagesTexts.aLN());
    }

    /// <summary>
    /// Like the other ActionN handlers, this passes the work as a method group, so RunSafe receives
    /// it together with its message text.
    /// </summary>
    private void Action1_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.aa, MessagesTexts.aIj());
    }

    private async Task ReloadAsync()
    {
        try {
            // aKy sits in finally, so it runs even when aIu or ac fails. Failures are only logged
            // at LogLevel.Log and are not rethrown.
            this.aIu();
            await this.ac();
        } catch (Exception ex) {
            AppLogger.ExceptionHandler(ex, MessagesTexts.aJT(), LogLevel.Log);
        } finally {
            this.aKy();
        }
    }

    private void Action2_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.ab, MessagesTexts.aJW());
    }

    private async Task ValidateAndReloadAsync()
    {
        // aMs may set aEp. In that case aPj and the reload are skipped.
        this.aMs();
        if (this.aEp)
        {
            return;
        }

        this.aPj();
        await this.aE();
    }

    private void Action3_Click(object? sender, EventArgs? e)
    {
        // Unlike Action1 and Action2, this handler does nothing while aEp is set.
        if (this.aEp)
        {
            return;
        }

        EventHandlerExtensions.RunSafe(this.ac, MessagesTexts.aJw());
    }

    private void Input_KeyPress(object? sender, KeyPressEventArgs? e)
    {
        if (this.aEp)
        {
            return;
        }
        if (e.KeyChar != (char)Keys.Enter)
        {
            return;
        }

        // Only Enter gets here. Marking it handled stops the control from processing the key
        // further.
        e.Handled = true;
        EventHandlerExtensions.RunSafe(this.aD, MessagesTexts.aJX());
    }

    private async Task LoadFormAsync()
    {
        this.aIu();
        await this.aE();
        ActiveControl = this.aet;
        this.aCF();
        // The percent columns are set up before the aEp check, so they exist even when loading
        // stops early. An early return skips the person editing, the aCR reset, aez.aAX and aKy.
        this.SetupPercentColumns();
        if (this.aEp)
        {
            return;
        }
        this.aEL();
        // When FiscalId.aoR() is false, the person dialog opens during load and aPH runs after it.
        if (!Globals.AppSettings.FiscalId.aoR())
        {
            await this.EditPersonDetailAsync();
            this.aPH();
        }
        this.aCR = false;

        this.aez.aAX();
        this.aKy();
    }

    private void DocDate_Click(object? sender, EventArgs? e)
    {
        if (this.aEp)
        {
            return;
        }

        FrmPersianDatePicker.ShowDatePicker(this.aEZ, this.A, this, true, 10, this.aEZ.Text,
            FrmPersianDatePicker.DatePickerMode.Default, null);
        // DocDate is read back from aEZ.Text right after the picker call, so it takes whatever
        // text aEZ holds at that moment.
        this.aEl.DocDate = DateTimeHelper.ToGregorianDate(this.aEZ.Text);
    }

    private void Grid_MouseDown(object? sender, MouseEventArgs? e)
    {
        // Only right clicks on a row that is not yet selected change the selection. Header hits
        // and empty space give a RowIndex below 0 and are ignored, and an already selected row
        // keeps any multi-selection.
        if (e.Button != MouseButtons.Right)
        {
            return;
        }

        var hitInfo = this.aem.HitTest(e.X, e.Y);
        if (hitInfo.RowIndex < 0)
        {
            return;
        }

        if (this.aem.Rows[hitInfo.RowIndex].Selected)
        {
            return;
        }

        this.aem.ClearSelection();
        this.aem.Rows[hitInfo.RowIndex].Selected = true;
        this.aem.CurrentCell = this.aem.Rows[hitInfo.RowIndex].Cells[0];
    }


    private void Reload_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.aE, MessagesTexts.aIg());
    }

    private async Task OpenPrintSettingsAsync()
    {
        if (this.aIJ())
        {
            return;
        }
        // An incomplete date mask in aEZ runs aKV and aPy, and the print settings do not open.
        if (this.aEZ.MaskFull == false)
        {
            this.aKV();
            this.aPy();
            return;
        }
        
        this.aKy();

        new FrmSettingInvoicePrint().Show(this);
    }

    private void Grid_CellClick(object? sender, DataGridViewCellEventArgs? e) 
        => EventHandlerExtensions.RunSafe(() => this.HandleGridCellClickAsync(e), MessagesTexts.aIH());

    private async Task HandleGridCellClickAsync(DataGridViewCellEventArgs? e)
    {
        // Column 14 reads its sort index through aQo(-8), and every other handled column uses
        // aQo(1). A value below 1 means there is no usable row.
        switch (e.ColumnIndex)
        {
            // Columns above 10 are ignored, except 14, and 17, which is handled like column 10.
            case > 10 when e.ColumnIndex != 17 && e.ColumnIndex != 14:
                return;
            default:
                var sortIndex = e.ColumnIndex == 14 ? this.aem.aQo(-8) : this.aem.aQo(1);
                if (sortIndex < 1)
                {
                    return;
                }

                // Single needs exactly one detail with this SortIndex; no match or several matches
                // throw out of this method.
                var detail = this.aEl.InvoiceDetails.Single(x => x.SortIndex == sortIndex);
                // The 1-based row position lines up with the numbering from RenumberRows. For
                // example, a click on row index 2 of column 14 passes 3 as fromIndex.
                var row = e.RowIndex + 1;
                switch (e.ColumnIndex)
                {
                    case 0:
                        this.aKf(detail);
                        break;
                    case 6:
                        // Columns 6, 10 and 17 act only when the detail's commodity has a Code.
                        if (detail.Commodities.Code != null)
                        {
                            await this.aKn(detail);
                        }

                        break;
                    case 7:
                        this.E(sortIndex);
                        break;
                    case 10:
                    case 17:
                        if (detail.Commodities.Code != null)
                        {
                            this.aQg(detail);
                        }
                        break;
                    case 14:
                        await this.MoveRowAsync(row, sortIndex);
                        return;
                }

                return;
        }
    }

    private void Action4_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.ae, MessagesTexts.aIL());
    }

    private async Task AddRowAsync()
    {
        ((BindingSource?) this.aem.DataSource).AddNew();
        // AddNew appends an item, and renumbering then gives it SortIndex equal to the new count.
        // A receives the sorted column and the last index, Count - 1.
        this.RenumberRows();
        this.A(this.aem.SortedColumn, this.aEl.InvoiceDetails.Count - 1);
        this.aKZ(StateType.aNM);
    }

    private async Task RecalculateCurrentRowAsync()
    {
        if (this.aem.aQo(-8) is < 1)
        {
            return;
        }

        // The detail is found through the same aQo(-8) index that passed the check above.
        // ResetBindings(false) refreshes item values without rebuilding the grid's columns.
        this.aEl.GetNetValue(this.aEM.Single(x => x.SortIndex == this.aem.aQo(-8)));
        this.aEm.ResetCurrentItem();
        this.aEm.ResetBindings(false);
        this.aKZ(StateType.aNM);
        this.UpdateMoveButtons();
    }

    private void Action5_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.af, MessagesTexts.aIl());
    }

    private void ShowChildForm(Form form)
    {
        form.Show(this);
    }

    private void Close_Click(object? sender, EventArgs? e)
    {
        if (!this.IsDisposed)
        {
            this.Close();
        }
    }

    private void SetupPercentColumns()
    {
        // Names, default rates and icons pair up by position: the first slot is discount and the
        // second is VAT.
        string[] columnNames = [MessagesTexts.Be(), MessagesTexts.Bf()];
        string[] defaultRates = [AppSettingsHolder.CurrentSettings.DefaultDiscountRate.ToString(), AppSettingsHolder.CurrentSettings.DefaultVatRate.ToString()];
        Image[] icons = [Properties.Resources.Add24x24, Properties.Resources.Add24x24];
        // ایجاد Helper و فعال‌سازی قابلیت درصد برای هر دو ستون
        aEs = new DataGridViewPercentAdder(
            this.aem,
            this.aEm,
            this.ApplyPercentToAllRows,
            () => Task.CompletedTask
        );
        aEs.EnablePercentColumns(columnNames, icons, defaultRates);
    }

    private void ApplyPercentToAllRows(string columnName, decimal percent)
    {
        // aEr is true only while the percentages are written, and finally clears it even if a
        // setter throws.
        this.aEr = true;
        try
        {
            // اعمال درصد وارد شده روی تمام ردیف‌ها و ستون مربوطه
            foreach (var detail in this.aEM)
            {
                // For example, Be() with a percent of 9 sets DiscountPercent to 9 on every detail.
                // A name matching neither text changes nothing, but the refresh and ag still run.
                if (columnName == MessagesTexts.Be())
                {
                    detail.DiscountPercent = percent;
                }
                else if (columnName == MessagesTexts.Bf())
                {
                    detail.TaxPercent = percent;
                }
            }
        }
        finally
        {
            this.aEr = false;
        }

        // رفرش DataGridView
        this.aEm.ResetBindings(false);
        EventHandlerExtensions.RunSafe(this.ag, MessagesTexts.aLO());
    }

    private void Action6_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.aH, MessagesTexts.aIO());
    }

    private void Action7_Click(object? sender, EventArgs? e)
    {
        EventHandlerExtensions.RunSafe(this.ah, MessagesTexts.aIo());
    }

    private async Task MoveRowAsync(int fromIndex, int toIndex)
    {
        if (fromIndex == toIndex)
        {
            return;
        }

        // For example, moving from 3 to 1 gives a step of -1, so aECB is called with (2, 3) and
        // then with (3, 1).
        var step = fromIndex > toIndex ? -1 : 1;

        // Both Single lookups require the details at fromIndex and fromIndex + step to exist
        // exactly once, or the move throws before aECB runs.
        var movedDetail = this.aEl.InvoiceDetails.Single(x => x.SortIndex == fromIndex);

        var neighbourDetail = this.aEl.InvoiceDetails.Single(x => x.SortIndex == fromIndex + step);

        this.aECB(fromIndex + step, fromIndex);
        this.aECB(fromIndex, toIndex);

        await this.aE();
        this.aKZ(StateType.aNM);
    }

    private void RenumberRows()
    {
        // Positions become SortIndex values starting at 1; three items get 1, 2 and 3.
        for (var i = 0; i < this.aEM.Count; i++)
        {
            this.aEM[i].SortIndex = i + 1;
        }
    }

    private void UpdateMoveButtons()
    {
        if (this.aEp || this.aem.CurrentRow is null || this.aEM.Count == 0)
        {
            ((Control) this.aeT).Enabled = false;
            ((Control) this.aes).Enabled = false;
            return;
        }

        // With three rows, index 0 enables only aes, and index 2 enables only aeT.
        var rowIndex = this.aem.CurrentRow.Index;

        ((Control) this.aeT).Enabled = rowIndex > 0;
        ((Control) this.aes).Enabled = rowIndex < this.aEM.Count - 1;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // A failing dispose is logged, so base.OnFormClosing still runs.
            aEs?.Dispose();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, MessagesTexts.aLo());
        }

        base.OnFormClosing(e);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // keyData includes modifier keys, so Shift+F2 or Ctrl+F2 does not match. Returning true
        // stops further processing of F2.
        if (keyData == Keys.F2 && !this.aEp)
        {
            EventHandlerExtensions.RunSafe(this.aI, MessagesTexts.aIP());
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void Dispose(bool disposing)
    {
        // aET is released only on an explicit dispose, not during finalization, and then the base
        // cleanup runs.
        if (disposing && (this.aET != null))
        {
            this.aET.Dispose();
        }

        base.Dispose(disposing);
    }
}
