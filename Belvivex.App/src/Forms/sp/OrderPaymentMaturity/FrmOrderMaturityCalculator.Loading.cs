/*
 * Loads and refreshes a form that works out payment maturity for one order. InitializeFormAsync
 * runs the startup steps one at a time, awaiting each before the next. Two loaders read the
 * customer's balance twice, for today and for the order's document date, and show the difference
 * on screen. LoadMaturityCalculationAsync and LoadDetailsAsync build the details grid from the
 * order and its calculation state, then validate it. The methods share form fields such as _order,
 * _gridSource, _isManualEntry and _isLoading.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Localization;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Sp;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity;

public partial class FrmOrderMaturityCalculator : BaseForm
{
    #region Init Functions

    /// <summary>
    /// Each step is awaited before the next starts, so FillPagerItems runs only after InitDataAsync
    /// has finished.
    /// </summary>
    private async Task InitializeFormAsync()
    {
        ThreeDigitFormatter.EnableThreeDigitGrouping(pnlMain);
        StartPosition = FormStartPosition.CenterScreen;
        ConfigureControls();
        ResetTotals();
        await ShowOrderHeaderAsync();
        await LoadLookupsAsync();
        await InitDataAsync();
        FillPagerItems();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Balance today goes into _customerRemainingAmount and balance at _order.DocDate into
    /// _remainingAmountOnDate. The text box shows only the size of the doc-date balance, while Tag
    /// and the disabled debtor box keep its sign. For example, -1500 shows as 1500, Tag holds -1500
    /// and the debtor box is checked.
    /// </summary>
    private async Task LoadCustomerRemainingAsync()
    {
        _customerRemainingAmount =
            await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory,
                _order.PersonFloatAccountId, DateTime.Now.Date);

        _remainingAmountOnDate = await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory,
            _order.PersonFloatAccountId, _order.DocDate);

        _isSettled = false;

        txtCustomerRemainingAmount.Text = Math.Abs(_remainingAmountOnDate).ToString(Labels.DecimalFormat);
        txtCustomerRemainingAmount.Tag = _remainingAmountOnDate;
        chkIsDebtor.Checked = _remainingAmountOnDate < 0;
        chkIsDebtor.Enabled = false;

        // The label appears only when today's balance differs from the doc-date balance. A
        // negative balance today gets the theme's warning background.
        if (_customerRemainingAmount != _remainingAmountOnDate)
        {
            lblMainAmount.Text =
                $"{Labels.CurrentDebit}:" + Math.Abs(_customerRemainingAmount).ToString(Labels.DecimalFormatWithComma) +
                $"{Labels.Comma} " +
                (_customerRemainingAmount < 0 ? Labels.FinancialDoc : Labels.Asset);
            lblMainAmount.Visible = true;
            lblMainAmount.BackColor = _customerRemainingAmount < 0 ? Session.CurrentTheme.WarningBackColor : Color.Transparent;
            lblMainAmount.ForeColor = Color.Black;
        }
        else
        {
            lblMainAmount.Visible = false;
        }

        toolTip1.SetToolTip(txtCustomerRemainingAmount,
            $"{Labels.CurrentDebit}:{Math.Abs(_remainingAmountOnDate).ToString(Labels.DecimalFormatWithComma)}{Environment.NewLine}{Labels.FinancialStatus}{Math.Abs(_customerRemainingAmount).ToString(Labels.DecimalFormatWithComma)}");
    }

    /// <summary>
    /// Unlike LoadCustomerRemainingAsync, this leaves _isSettled and the debtor box's Enabled state
    /// as they are and sets no tooltip. The label is orange when today's balance is negative and
    /// green otherwise.
    /// </summary>
    private async Task LoadCustomerRemainingForAllAsync()
    {
        _customerRemainingAmount =
            await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory,
                _order.PersonFloatAccountId, DateTime.Now.Date);

        _remainingAmountOnDate = await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory,
            _order.PersonFloatAccountId, _order.DocDate);


        txtCustomerRemainingAmount.Text = Math.Abs(_remainingAmountOnDate).ToString(Labels.DecimalFormat);
        txtCustomerRemainingAmount.Tag = _remainingAmountOnDate;

        chkIsDebtor.Checked = _remainingAmountOnDate < 0;

        if (_customerRemainingAmount != _remainingAmountOnDate)
        {
            var type = _customerRemainingAmount < 0 ? Labels.FinancialDoc : Labels.Asset;
            lblMainAmount.Text =
                $"{Labels.CurrentDebit}:" + Math.Abs(_customerRemainingAmount).ToString(Labels.DecimalFormatWithComma) +
                $"{Labels.Comma} {type}";
            lblMainAmount.Visible = true;
            lblMainAmount.ForeColor =
                _customerRemainingAmount < 0 ? Color.Orange : Color.Green;
        }
        else
        {
            lblMainAmount.Visible = false;
        }
    }

    /// <summary>
    /// Returns the latest DocDate among type-1 invoices for this account in the session's company
    /// and fiscal year. Only invoices dated strictly before the order with a positive payable
    /// amount count. When no invoice matches, FirstOrDefaultAsync gives default(DateTime), which is
    /// DateTime.MinValue, the same value returned after a logged exception.
    /// </summary>
    private async Task<DateTime> GetLastTransactionDateAsync(long personFloatAccountId)
    {
        try
        {
            using var _dbContext = _dbContextFactory.CreateDbContext();
            var lastInvoiceDate = await _dbContext.Invoices
                .Where(x => x.PersonFloatAccountId == personFloatAccountId &&
                            x.CompanyId == Session.Current.CompanyId &&
                            x.FiscalYearId == Session.Current.FiscalYearId &&
                            x.InvoiceTypeId == 1 &&
                            x.DocDate < _order.DocDate &&
                            x.PayableAmount > 0)
                .OrderByDescending(x => x.DocDate)
                .Select(x => x.DocDate)
                .FirstOrDefaultAsync();

            return lastInvoiceDate;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            return DateTime.MinValue;
        }
    }

    #endregion

    #region Data Operations

    private async Task LoadMaturityCalculationAsync()
    {
        try
        {
            // With no order loaded, nothing is prepared and the grid is left as it is.
            if (_order == null) return;

            await PrepareRecordAsync();
            await FillMaturityComboAsync();
            await ApplySelectedMaturityAsync(LoadSelectedMaturityAsync());
            ApplyRefreshLayout();
            FillGridFromCalculation();
        }
        catch (Exception ex)
        {
            // Errors are logged and shown to the user rather than passed back to the caller.
            AppLogger.LogError(ex);
            ShowError();
        }
    }

    private async Task LoadDetailsAsync()
    {
        try
        {
            // _isLoading stays true for the whole reload, and the finally block resets it and the
            // cursor even if loading throws. There is no catch here, so exceptions reach the
            // caller.
            _isLoading = true;
            Cursor = Cursors.WaitCursor;
            _gridSource.Clear();

            // Calculated mode with existing results rebuilds from _maturityCalculationsForAll.
            // Manual entry, or no results yet, reloads the grid source instead.
            if (!_isManualEntry && _maturityCalculationsForAll != null)
                await RefreshGridAsync();
            else
                await LoadGridSourceAsync();

            dgvDetails.DataSource = _gridSource;

            if (_isManualEntry)
            {
                ValidateAsync();
            }
            else
            {
                FillGridFromCalculation();
                // In calculated mode, validation runs only when the grid has rows and the total
                // box is still empty.
                if (_gridSource.Any() && txtTotal.Text == "")
                    ValidateAsync();
            }

            // Buttons are only ever enabled here, never disabled, so read-only forms keep whatever
            // state they had.
            if (!_isReadOnly)
            {
                btnSave.Enabled = true;
                btnCancel.Enabled = true;
                btnRefresh.Enabled = true;
            }
        }
        finally
        {
            _isLoading = false;
            Cursor = Cursors.Default;
        }
    }

    #endregion
}
