/*
 * Looks up a float account and its linked person, with province and county, then turns the
 * person's details into a two-column field/value DataTable shown in the report grid with wrapped
 * text and a taller remarks row. Each load cancels the previous load's token source and replaces
 * it, and the grid stays disabled until the load finishes. ReloadProfileAsync clears the bound
 * data and then reruns the same loader. GoToPersonWorkSheetAsync opens a worksheet tab for that
 * same person, and all three methods read the shared _floatAccountId.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    private async Task LoadPersonProfileAsync()
    {
        // A non-positive id or a missing grid returns before anything changes, so the current
        // token source stays in place.
        if (_floatAccountId <= 0 || dgvReport == null)
        {
            return;
        }

        // Cancelling before disposing lets a load that is still running stop at its next token
        // check.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;

        if (!IsDisposed)
        {
            dgvReport.Enabled = false;
            dgvReport.DataSource = null;
        }

        try
        {
            // The context exists only for this call and is disposed when the try block exits.
            await using var context = await dbContextFactory.CreateDbContextAsync(token);

            // The entities are only read to fill the table, so change tracking is skipped.
            var floatAccount = await context.FloatAccounts
                .AsNoTracking()
                .Include(f => f.Person.Province)
                .Include(f => f.Person.County)
                .FirstOrDefaultAsync(f => f.Id == _floatAccountId, token);

            token.ThrowIfCancellationRequested();

            if (floatAccount?.Person != null && !IsDisposed)
            {
                var person = floatAccount.Person;

                // The column names double as lookup keys for the grid columns and for the
                // remarks-row search below.
                _profileData = new System.Data.DataTable();
                _profileData.Columns.Add(LocalizationKeys.Bt.FieldName, typeof(string));
                _profileData.Columns.Add(LocalizationKeys.Bt.ValueOrValueParens, typeof(string));

                // Format description with proper line breaks
                var description = person.Description ?? LocalizationKeys.Bt.Blank;
                if (!string.IsNullOrEmpty(person.Description))
                {
                    // Order matters: the first two replacements turn both markers into the
                    // NewlineString token, and the third turns every such token into
                    // Environment.NewLine.
                    description = person.Description
                        .Replace(LocalizationKeys.Bt.OpenParenLeft, LocalizationKeys.Bt.NewlineString)
                        .Replace(LocalizationKeys.Bt.OpenParenRight, LocalizationKeys.Bt.NewlineString)
                        .Replace(LocalizationKeys.Bt.NewlineString, Environment.NewLine);
                }

                // Add person information rows
                AddRow(LocalizationKeys.Bt.DateParens, floatAccount.Person?.DocDate != null ? DateTimeHelper.ToPersianDate(floatAccount.Person.DocDate) : LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.PersonCode, floatAccount.Code ?? LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.PersonNameParens, person.Name ?? LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.BirthdayParens, person.Birthday != null ? DateTimeHelper.ToPersianDate(person.Birthday).ToString() : LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.PersonNationalCode, person.NationalCode ?? LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.PersonEconomicCode, person.EconomicCode ?? LocalizationKeys.Bt.Blank);
                AddRow(LocalizationKeys.Bt.MobileNumberParens, LocalizationKeys.Bt.LeftToRightMark + MobileNumberFormatter.Format(person.MobileNumber) + LocalizationKeys.Bt.LeftToRightMark);
                AddRow(LocalizationKeys.Bt.TelFaxParens, LocalizationKeys.Bt.ArchiveListEntryTrimStart + (person.PhoneNumber ?? LocalizationKeys.Bt.Blank) + LocalizationKeys.Bt.Ellipsis + (person.FaxNumber ?? LocalizationKeys.Bt.Blank));
                // A null limit shows Blank; otherwise it is converted to decimal and formatted
                // with CurrencyFormat.
                AddRow(LocalizationKeys.Bt.CreditLimitParens, person.CreditLimit == null ? LocalizationKeys.Bt.Blank : Convert.ToDecimal(person.CreditLimit).ToString(LocalizationKeys.Bt.CurrencyFormat));
                // A missing province or county shows Blank in its place, and the address still
                // gets all of its labels.
                AddRow(LocalizationKeys.Bt.AddressParens, $"{LocalizationKeys.Bt.ProvinceLabel}{person.Province?.Name ?? LocalizationKeys.Bt.Blank}{LocalizationKeys.Bt.CountyLabel}{person.County?.Name ?? LocalizationKeys.Bt.Blank}{LocalizationKeys.Bt.AddressSuffix}{person.Address ?? LocalizationKeys.Bt.Blank}");
                AddRow(LocalizationKeys.Bt.RemarksParens, description);

                // Second check, after the table is built and before the grid is touched.
                token.ThrowIfCancellationRequested();

                // Batch UI updates to reduce repaints
                if (!IsDisposed)
                {
                    // Layout is suspended so binding and column setup are laid out once, and the
                    // finally block always resumes it, even if a step throws.
                    pnlReport.SuspendLayout();
                    try
                    {
                        dgvReport.DataSource = _profileData;

                        ThemeManager.SetupAlternatingRows(dgvReport, CurrentTheme);

                        dgvReport.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        // With wrapping turned on, AllCells lets rows with multi-line values grow
                        // in height.
                        dgvReport.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

                        // These Contains checks keep the code from indexing a column the grid did
                        // not generate.
                        if (dgvReport.Columns.Contains(LocalizationKeys.Bt.FieldName))
                        {
                            dgvReport.Columns[LocalizationKeys.Bt.FieldName].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                            dgvReport.Columns[LocalizationKeys.Bt.FieldName].Width = 150;
                        }
                        if (dgvReport.Columns.Contains(LocalizationKeys.Bt.ValueOrValueParens))
                        {
                            dgvReport.Columns[LocalizationKeys.Bt.ValueOrValueParens].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        }

                        // Ensure the remarks row is properly tall to show all lines
                        foreach (DataGridViewRow row in dgvReport.Rows)
                        {
                            // The remarks row is found by the text of its field label, not by its
                            // position.
                            if (row.Cells[LocalizationKeys.Bt.FieldName].Value?.ToString() == LocalizationKeys.Bt.RemarksParens)
                            {
                                // StringSplitOptions.None keeps empty lines in the count, so "a" +
                                // NewLine + NewLine + "b" counts as 4 lines.
                                int lineCount = (row.Cells[LocalizationKeys.Bt.ValueOrValueParens].Value?.ToString() ?? LocalizationKeys.Bt.Empty).Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length;
                                // For example, 4 lines give 80 pixels, and a single line gives
                                // Max(30, 20) = 30.
                                row.Height = Math.Max(30, lineCount * 20); // About 20 pixels per line
                            }
                        }
                    }
                    finally
                    {
                        pnlReport.ResumeLayout();
                    }
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            if (!IsDisposed)
            {
                // The message is shown only while the form is alive, but the error is logged
                // either way.
                CustomMessageBox.Show(LocalizationKeys.Bt.ErrorLoadingPersonProfilePrefix + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            AppLogger.LogError(ex, LocalizationKeys.Bt.LoadPersonProfileError);
        }
        finally
        {
            if (!IsDisposed)
            {
                // This runs after success, cancellation or error alike, so the grid never stays
                // disabled.
                dgvReport.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Finds the person through two separate lookups and does nothing if the account or its person
    /// is missing; these queries pass no token.
    /// </summary>
    private async Task GoToPersonWorkSheetAsync()
    {
        await using var context = await dbContextFactory.CreateDbContextAsync();
        var floatAccount = await context.FloatAccounts.FirstOrDefaultAsync(f => f.Id == _floatAccountId);
        if (floatAccount == null)
        {
            return;
        }

        var person = await context.Persons.FirstOrDefaultAsync(p => p.Id == floatAccount.PersonId);

        if (person != null)
        {
            // The factory call returns the tab text and a form factory, and TabManager opens the
            // tab from them.
            var (tabText, factory) = FormFactory.CreatePersonWorkSheetFormInTab(person.Id);
            TabManager.OpenTab(tabText, factory, true);
        }
    }

    /// <summary>
    /// Does nothing for a non-positive id or a disposed form.
    /// </summary>
    private async Task ReloadProfileAsync()
    {
        if (_floatAccountId <= 0 || IsDisposed)
        {
            return;
        }

        if (dgvReport != null)
        {
            pnlReport.SuspendLayout();
            try
            {
                // The old table is dropped here as well; LoadPersonProfileAsync then builds a new
                // one.
                dgvReport.DataSource = null;
                _profileData = null;
            }
            finally
            {
                pnlReport.ResumeLayout();
            }
        }

        await LoadPersonProfileAsync();
    }
}
