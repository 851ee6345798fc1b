/*
 * Lets the user pick a person's float account and then fills the profile report for that account.
 * Selecting an account stores its id and name in form fields, then calls LoadPersonProfileReport
 * and GenerateReportAsync. LoadPersonProfileReport reads _selectedPersonId, _dtFrom and _dtTo, so
 * those fields must be set before it runs. It fetches the detailed rows sorted by date and adds an
 * opening-balance row when the brought-forward balance is non-zero. It then computes a running
 * balance, fills the count and total labels, binds the grid and applies styles.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.prs;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmPersonProfileReport : BaseForm
    {
        #region Methods
        /// <summary>
        /// The button is disabled while the selector and both loads run, so repeated clicks cannot
        /// start overlapping loads; the finally block re-enables it unless the form is already
        /// closed.
        /// </summary>
        private async Task BtnSelectPersonClickedAsync(object sender, EventArgs e)
        {
            try
            {
                BtnSelectPerson.Enabled = false;

                // PersonFloatAccount selector
                var personId = await new PersonService(_factory).SelectPersonFloatAccountAsync();
                // A null result means the selector was dismissed without a choice, and nothing
                // changes.
                if (personId != null)
                {
                    // This id is the shared key that LoadPersonProfileReport uses for both its
                    // account lookup and its accounting queries.
                    _selectedPersonId = personId.Id;
                    using DBContext _db = await _factory.CreateDbContextAsync();

                    // Loading the account again confirms it exists and gives its display name; if
                    // it is missing, the stored id stays set but no report is loaded.
                    var floatAccount = await _db.FloatAccounts
                        .Include(x => x.Person)
                            .FirstOrDefaultAsync(c => c.Id == _selectedPersonId);


                    // Update data
                    if (floatAccount != null)
                    {
                        _selectedPersonName = floatAccount.Name;
                        // The label combines a constant prefix with the account name.
                        TxtSelectedFloatAccountName.Text = Constants.StrUserNamePs + floatAccount.Name;

                        // Load header section
                        await LoadPersonProfileReport();

                        // The header and totals are loaded first, then the report itself is
                        // produced.
                        await GenerateReportAsync(); // show report
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown only while the form is still open, since showing a message for
                // a closed form has no owner to attach to.
                if (!IsDisposed)
                    CustomMessageBox.Show(Constants.ErrInGetData + ex.Message);
            }
            finally
            {
                if (!IsDisposed)
                    BtnSelectPerson.Enabled = true;
            }
        }

        /// <summary>
        /// Wires every toolbar event to its handler and then lets the toolbar hide the buttons it
        /// does not need. Each += adds another subscription, so this should run once per form
        /// instance or the handlers would fire more than once per click.
        /// </summary>
        private async Task AutoHideUnusedDeviceButtonsAsync()
        {
            TbrMenu.FromDateClicked += FrmFilters_FromDateClicked;
            TbrMenu.ToDateClicked += FrmFilters_ToDateClicked;
            TbrMenu.SearchClicked += FrmFilters_SearchClicked;
            TbrMenu.LiveSearchChanged += FrmFilters_LiveSearchChanged;
            TbrMenu.CancelSearchClicked += FrmFilters_CancelSearchClicked;
            TbrMenu.SelectPersonClicked += BtnSelectPersonClicked;
            TbrMenu.PersonWorkSheetClicked += BtnPersonWorkSheetClicked;
            TbrMenu.ToPDFClicked += FrmFilters_ToPDFClicked;
            TbrMenu.ToExcelClicked += BtnToExcelClicked;
            TbrMenu.ToChartClicked += FrmFilters_ToChartClicked;
            TbrMenu.ExitClicked += BtnExitClicked;
            await TbrMenu.AutoHideUnusedButtonsAsync();
        }

        /// <summary>
        /// Rebuilds the report rows and summary labels for the selected account over the _dtFrom to
        /// _dtTo range.
        /// </summary>
        private async Task LoadPersonProfileReport()
        {
            CancellationTokenSource _cts = new();
            CancellationToken _token = _cts.Token;
            await Task.Delay(150, _token);

            try
            {
                // Each load uses its own short-lived context, which is disposed when the method
                // leaves the try block.
                using var db = await _factory.CreateDbContextAsync(_token);

                var FloatAccount = await db.FloatAccounts
                    .Include(x => x.Person)
                        .SingleOrDefaultAsync(c => c.Id == _selectedPersonId, _token);

                if (FloatAccount != null)
                {
                    // Brought-forward balance as of _dtFrom, taken as debit minus credit; a null
                    // result is treated as zero.
                    decimal balFrwd = await new AccoutingService(_factory).GetDebitCreditBalanceAsync(_selectedPersonId, _dtFrom) ?? 0;
                    var result = await new AccoutingService(_factory).GetFloatAccountDetailed(db, _selectedPersonId, _dtFrom, _dtTo);

                    // Rows are ordered by DocDate ascending, so the running balance accumulates in
                    // date order.
                    result = [.. result.OrderBy(x => x.DocDate)];
                    if (result.Any())
                    {
                        // A non-zero brought-forward balance adds a synthetic opening row; a zero
                        // balance leaves the rows as they are.
                        if (balFrwd != 0)
                        {
                            var lastDate = result.Last().DocDate;
                            // The opening row's DocDate is one tick after the last row's date. Its
                            // sign sets the column: 500 becomes Debit 500 and Credit 0, while -300
                            // becomes Debit 0 and Credit 300.
                            var firstRow = new eqt<string, DateTime, string, decimal, decimal>
                            {
                                DocNo = Constants.StrOpeningBalance,
                                DocDate = lastDate + TimeSpan.FromTicks(1),
                                AccName = Constants.StrBalanceFrwd,
                                Debit = balFrwd > 0 ? balFrwd : 0,
                                Credit = balFrwd < 0 ? -balFrwd : 0
                            };

                            // Concat puts the opening row first, ahead of the sorted rows, so the
                            // running balance starts from the brought-forward amount.
                            var results = new[] { firstRow }.Concat(result).ToList();


                            bool isFirstLoad = true;
                            decimal balance = 0;

                            decimal rowAmt = 0;
                            // Running balance: the first row's debit minus credit seeds it, and
                            // each later row adds its own amount. For example, an opening Debit of
                            // 500 gives 500, and a next row with Credit 200 gives 300.
                            foreach (var item in results)
                            {
                                rowAmt = item.Debit - item.Credit;
                                if (!isFirstLoad)
                                {
                                    balance += rowAmt;
                                }
                                else
                                {
                                    balance = rowAmt;
                                    isFirstLoad = false;
                                }

                                item.Balance = balance;
                            }

                            // Ensure the Dgv is not disposed and update the UI on the correct thread
                            if (!IsDisposed && Dgv.InvokeRequired)
                            {
                                await Task.Delay(20, _token);
                                Dgv.Invoke(() =>
                                {
                                    LbRecCount.Text = results.Count().ToString();
                                    PgrProgress.Minimum = 0;
                                    PgrProgress.Maximum = 100;
                                    PgrProgress.Value = PgrProgress.Maximum;
                                    // The debit and credit totals include the opening row, so they
                                    // differ from the period-only totals by the brought-forward
                                    // amount.
                                    LbSumN1.Text = results.Sum(d => d.Debit).ToString("N2");
                                    LbSumN2.Text = results.Sum(d => d.Credit).ToString("N2");
                                    LbSumN3.Text = Constants.StrOpBalTrans + balFrwd.ToString("N2");
                                });
                            }
                            else
                            {
                                await Task.Delay(20, _token);
                                LbRecCount.Text = results.Count().ToString();
                                PgrProgress.Minimum = 0;
                                PgrProgress.Maximum = 100;
                                PgrProgress.Value = PgrProgress.Maximum;
                                LbSumN1.Text = results.Sum(d => d.Debit).ToString("N2");
                                LbSumN2.Text = results.Sum(d => d.Credit).ToString("N2");
                                LbSumN3.Text = Constants.StrOpBalTrans + balFrwd.ToString("N2");
                            }

                            await Task.Delay(20, _token);
                            // The grid is bound to the list that includes the opening row, which
                            // lines up with the record count shown above.
                            SetDgvInvokeRequired(results);
                        }
                        else
                        {
                            bool isFirstLoad = true;
                            decimal balance = 0;

                            decimal rowAmt = 0;
                            // The same running-balance rule as above, starting from the first real
                            // row because there is no opening balance.
                            foreach (var item in result)
                            {
                                rowAmt = item.Debit - item.Credit;
                                if (!isFirstLoad)
                                {
                                    balance += rowAmt;
                                }
                                else
                                {
                                    balance = rowAmt;
                                    isFirstLoad = false;
                                }

                                item.Balance = balance;
                            }

                            // Ensure the Dgv is not disposed and update the UI on the correct thread
                            if (!IsDisposed && Dgv.InvokeRequired)
                            {
                                await Task.Delay(20, _token);
                                Dgv.Invoke(() =>
                                {
                                    LbRecCount.Text = result.Count().ToString();
                                    PgrProgress.Minimum = 0;
                                    PgrProgress.Maximum = 100;
                                    PgrProgress.Value = PgrProgress.Maximum;
                                    LbSumN1.Text = result.Sum(d => d.Debit).ToString("N2");
                                    LbSumN2.Text = result.Sum(d => d.Credit).ToString("N2");
                                    // With no brought-forward balance, the opening-balance label
                                    // shows zero after its constant prefix.
                                    LbSumN3.Text = Constants.StrOpBalTrans + 0.00.ToString("N2");
                                });
                            }
                            else
                            {
                                await Task.Delay(20, _token);
                                LbRecCount.Text = result.Count().ToString();
                                PgrProgress.Minimum = 0;
                                PgrProgress.Maximum = 100;
                                PgrProgress.Value = PgrProgress.Maximum;
                                LbSumN1.Text = result.Sum(d => d.Debit).ToString("N2");
                                LbSumN2.Text = result.Sum(d => d.Credit).ToString("N2");
                                LbSumN3.Text = Constants.StrOpBalTrans + 0.00.ToString("N2");
                            }

                            await Task.Delay(20, _token);
                            SetDgvInvokeRequired(result);
                        }
                    }
                    else
                    {
                        // Ensure the Dgv is not disposed and update the UI on the correct thread
                        if (!IsDisposed && Dgv.InvokeRequired)
                        {
                            await Task.Delay(20, _token);
                            Dgv.Invoke(() =>
                            {
                                // An account with no rows in the range shows a zero count and zero
                                // totals.
                                LbRecCount.Text = 0.ToString();
                                PgrProgress.Minimum = 0;
                                PgrProgress.Maximum = 100;
                                PgrProgress.Value = PgrProgress.Maximum;
                                LbSumN1.Text = 0.ToString("N2");
                                LbSumN2.Text = 0.ToString("N2");
                                LbSumN3.Text = 0.ToString("N2");
                            });
                        }
                        else
                        {
                            await Task.Delay(20, _token);
                            LbRecCount.Text = 0.ToString();
                            PgrProgress.Minimum = 0;
                            PgrProgress.Maximum = 100;
                            PgrProgress.Value = PgrProgress.Maximum;
                            LbSumN1.Text = 0.ToString("N2");
                            LbSumN2.Text = 0.ToString("N2");
                            LbSumN3.Text = 0.ToString("N2");
                        }
                    }

                    // Optionally apply any post-load styles or formatting
                    await Task.Delay(20, _token);
                    // The style passes run in sequence after the labels and grid are filled, each
                    // after a short delay.
                    ApplyGridStyles();

                    await Task.Delay(20, _token);
                    ApplyOtherCustomizationsToControls();

                    await Task.Delay(20, _token);
                    await ApplyButtonStylesAsync();

                    await Task.Delay(20, _token);
                    await ApplyLabelStylesAsync();

                    await Task.Delay(20, _token);
                    await ApplyGridLableStylesAsync();

                    // The opening-balance label is shown in DimGray lightened by a factor of 0.25.
                    LbSumN3.ForeColor = ControlPaint.Light(Color.DimGray, .25f);
                }

                // Redirect to first rec
                if (Dgv.Rows.Count > 0)
                {
                    // The first row is selected at column index 1. This check sits outside the
                    // account check, so it also runs when the account was not found.
                    Dgv.CurrentCell = Dgv.Rows[0].Cells[1];
                }
            }
            catch
            {
                // Ensure the Dgv is not disposed and update the UI on the correct thread
                if (!IsDisposed)
                {
                    // On any failure the count and the debit and credit totals are reset to zero,
                    // while the opening-balance label keeps its previous text.
                    if (Dgv.InvokeRequired)
                    {
                        await Task.Delay(20, _token);
                        Dgv.Invoke(() =>
                        {
                            LbRecCount.Text = 0.ToString();
                            PgrProgress.Minimum = 0;
                            PgrProgress.Maximum = 100;
                            PgrProgress.Value = PgrProgress.Maximum;
                            LbSumN1.Text = 0.ToString("N2");
                            LbSumN2.Text = 0.ToString("N2");
                        });
                    }
                    else
                    {
                        await Task.Delay(20, _token);
                        LbRecCount.Text = 0.ToString();
                        PgrProgress.Minimum = 0;
                        PgrProgress.Maximum = 100;
                        PgrProgress.Value = PgrProgress.Maximum;
                        LbSumN1.Text = 0.ToString("N2");
                        LbSumN2.Text = 0.ToString("N2");
                    }
                }
            }

            await Task.Delay(20, _token);
            if (!IsDisposed)
            {
                // Whatever branch ran, the progress bar ends full as long as the form is still
                // open.
                PgrProgress.Value = PgrProgress.Maximum;
            }
        }
        #endregion
    }
}
