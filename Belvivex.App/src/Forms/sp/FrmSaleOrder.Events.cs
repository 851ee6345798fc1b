/*
 * Event handlers and helpers for the sale order form. Most button handlers pass a method group and
 * a string to RunSafe rather than doing the work inline. The rest export the grid `ago` to Excel
 * or PDF, open a person profile, and keep row selection, row numbers and the move buttons in step
 * with the list `agC`. Percent columns are built once by SetupPercentColumns, and their callback
 * ApplyPercentToAll writes a single value into every order line.
 */
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.Core.Utilities;
using EventHandlerExtensions = Belvivex.App.Utilities.Helpers.EventHandlerExtensions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleOrder : BaseForm
{
    /// <summary>
    /// The profile button is disabled while the report is created and enabled again afterwards,
    /// whichever branch runs.
    /// </summary>
    private void ShowPersonProfile()
    {
        ((Control)agK.BtnProfileView).Enabled = false;
        // A profile opens only for a positive PersonFloatAccountId; zero or a negative id shows a
        // message box instead.
        if (agb.PersonFloatAccountId > 0L)
        {
            FrmPersonProfileReport frmPersonProfileReport =
                new FrmPersonProfileReport(agD, agb.PersonFloatAccountId);
            ((Control)frmPersonProfileReport).Show();
        }
        else
        {
            CustomMessageBox.Show(ela.jfo.aJU(), ela.jfo.Fu());
        }

        ((Control)agK.BtnProfileView).Enabled = true;
    }

    private void ExportToExcel()
    {
        try
        {
            // An empty grid returns after an info dialog, before any file name is built.
            if (ago.Rows.Count == 0)
            {
                DialogHelper.ShowInfo(ela.jfo.sJ(), ela.jfo.abp());
                return;
            }

            // The base name is the current Persian date with one string replaced by another,
            // trimmed, plus a suffix. The same base is passed twice, once with a further suffix
            // appended.
            string fileName = DateTimeHelper.GetCurrentPersianDate().Replace(ela.jfo.EU(), ela.jfo.gb())
                .Trim() + ela.jfo.aML();
            ExcelExportHelper.ExportToExcel(ago, fileName + ela.jfo.hX(), fileName);
        }
        catch (Exception ex)
        {
            // Any exception from naming or exporting is caught, and its message is appended to the
            // error text.
            DialogHelper.ShowError(ela.jfo.sh() + ex.Message, ela.jfo.Fu());
        }
    }

    private void ExportToPdf()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document, so it is set on
            // every export.
            QuestPDF.Settings.License = LicenseType.Community;
            // The PDF name joins fixed strings with DocNo and the current text of agR.
            string pdfName = ela.jfo.aMl() + agb.DocNo + ela.jfo.gt() + ((Control)agR).Text;
            QuestPdfExportHelper.ExportToPdf(ago, pdfName, true);
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError(ela.jfo.sq() + ex.Message, ela.jfo.Fu());
        }
    }

    private void OnCommand1(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ac, ela.jfo.aIj());
    }

    private void OnCommand2(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ad, ela.jfo.aJW());
    }

    private void OnCommand3(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ae, ela.jfo.aJw());
    }

    private void InputBox_KeyPress(object? sender, KeyPressEventArgs e)
    {
        // Only the Enter key ('\r') goes on; every other character keeps its normal handling.
        if (e.KeyChar != '\r')
        {
            return;
        }

        // Marking the key as handled stops the control from processing Enter itself.
        e.Handled = true;
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aF, ela.jfo.aJX());
    }

    private void DatePickerButton_Click(object? sender, EventArgs e)
    {
        FrmPersianDatePicker.ShowDatePicker(agQ, A, this, true, 10,
            ((Control)agQ).Text, FrmPersianDatePicker.DatePickerMode.Default, null);
        // DocDate is converted from agQ's text as it stands once ShowDatePicker has returned.
        agb.DocDate = DateTimeHelper.ToGregorianDate(((Control)agQ).Text);
    }

    private void Grid_MouseDown(object? sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right)
            return;

        // Clicks outside a data row give RowIndex -1 and leave the selection unchanged.
        var hit = ago.HitTest(e.X, e.Y);
        // An already selected row keeps a multi-row selection intact. Otherwise the right-clicked
        // row becomes the only selection and the current row.
        if (hit.RowIndex >= 0 && !ago.Rows[hit.RowIndex].Selected)
        {
            ago.ClearSelection();
            ago.Rows[hit.RowIndex].Selected = true;
            ago.CurrentCell = ago.Rows[hit.RowIndex].Cells[0];
        }
    }

    private void OnCommand4(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(af, ela.jfo.aIg());
    }

    private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        // The lambda captures the click arguments so that A receives them.
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => A(e), ela.jfo.aIH());
    }

    private void OnCommand5(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aG, ela.jfo.aIL());
    }

    private void OnCommand6(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aH, ela.jfo.aIl());
    }

    private void CloseButton_Click(object? sender, EventArgs e)
    {
        Close();
    }

    private void SetupPercentColumns()
    {
        // Column names, default values and icons are paired by index, and both defaults come from
        // the current settings.
        string[] columnNames = [ela.jfo.Be(), ela.jfo.Bf()];
        string[] defaultValues =
        [
            AppSettingsHolder.CurrentSettings.DefaultDiscountRate.ToString(),
            AppSettingsHolder.CurrentSettings.DefaultVatRate.ToString()
        ];
        Image[] icons =
        [
            Properties.Resources.Add24x24,
            Properties.Resources.Add24x24
        ];
        agJ = new DataGridViewPercentAdder(ago, agc, ApplyPercentToAll,
            async delegate { await App.Forms.Logic.SpLogic.SpLogic.ActivateProductTotalColumns(); });
        agJ.EnablePercentColumns(columnNames, icons, defaultValues);
    }

    private void ApplyPercentToAll(string columnName, decimal value)
    {
        // Only the first percent column requires the permission check; setting the second column
        // skips it.
        if (columnName == ela.jfo.Be() &&
            !PermissionService.Check(ela.jfo.aMi()))
        {
            DialogHelper.ShowError(ela.jfo.aln(), ela.jfo.Fu());
            return;
        }

        // agI stays true for the whole loop and is reset in finally, even if a setter throws.
        agI = true;
        try
        {
            // Every line gets the same value. An unknown column name changes nothing, but the
            // bindings are still reset and ah still runs.
            foreach (OrderDetailViewModel item in agC)
            {
                if (columnName == ela.jfo.Be())
                {
                    item.DiscountPercent = value;
                }
                else if (columnName == ela.jfo.Bf())
                {
                    item.TaxPercent = value;
                }
            }
        }
        finally
        {
            agI = false;
        }

        // ResetBindings(false) signals a full list reset, so the grid re-reads every changed
        // value; false means the property schema is unchanged.
        agc.ResetBindings(false);
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ah, ela.jfo.aLO());
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // agJ is null if SetupPercentColumns never ran, so the null-conditional call avoids an
        // exception.
        agJ?.Dispose();
        base.OnFormClosing(e);
    }

    private void OnCommand7(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ai, ela.jfo.aIO());
    }

    private void OnCommand8(object? sender, EventArgs e)
    {
        Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aJ, ela.jfo.aIo());
    }

    private void RenumberRows()
    {
        for (int i = 0; i < agC.Count; i++)
        {
            // Numbers are 1-based in list order: the item at index 0 gets 1, so running this after
            // a reorder closes any gaps.
            agC[i].RowNumber = i + 1;
        }
    }

    private void UpdateMoveButtons()
    {
        // Both move buttons are off while agG is set, with no current row, or when the list is
        // empty.
        if (agG || (object)ago.CurrentRow == null || agC.Count == 0)
        {
            ((Control)aHl).Enabled = false;
            ((Control)aHL).Enabled = false;
            return;
        }

        // With three lines, index 0 enables only aHL, index 2 enables only aHl, and index 1
        // enables both.
        int index = ((DataGridViewBand)ago.CurrentRow).Index;
        ((Control)aHl).Enabled = index > 0;
        ((Control)aHL).Enabled = index < agC.Count - 1;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Returning true consumes F2 before any control sees it; while agG is set, F2 falls
        // through to the base handling.
        if (keyData == Keys.F2 && !agG)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aj, ela.jfo.aIP());
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void Dispose(bool disposing)
    {
        // agj is released only on an explicit dispose, before the base form frees its own
        // components.
        if (disposing && agj != null)
        {
            agj.Dispose();
        }

        base.Dispose(disposing);
    }
}
