using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using InvoiceSettlementType = Belvivex.Core.Constants.AppEnums.InvoiceSettlementType;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    /// <summary>
    /// The members the built pieces (FrmOrderMaturityCalculator.cs, .RowsAndSuggestions.cs, .CreditAndSave.cs, .Models.cs and the Designer) call
    /// and no piece defines: the constructor FrmOrderMaturitySelector uses, the state, the controls under the names the
    /// code reads them by, loading, and saving on sp.OrderMaturityCalculations / sp.OrderMaturityDetails.
    /// </summary>
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        #region State

        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>The order whose payment maturity is calculated.</summary>
        private readonly Orders _order;
        /// <summary>The stored calculation shown or edited; null for a new one.</summary>
        private readonly OrderMaturityCalculations? _existingCalculation;
        /// <summary>Grid rows.</summary>
        private readonly List<MaturityDetailDisplayModel> _displayList = new();
        /// <summary>Grid binding.</summary>
        private readonly BindingSource _bs;
        /// <summary>Customer balance on the order date (positive: credit, negative: debt).</summary>
        private decimal _customerBalance;
        /// <summary>Part of the balance used in this calculation (negative for debt).</summary>
        private decimal _usedCustomerBalance;
        /// <summary>Customer balance today.</summary>
        private decimal _currentCustomerBalance;
        /// <summary>Customer maturity base date (MinValue when not set).</summary>
        private DateTime _maturityBaseDate = DateTime.MinValue;
        /// <summary>Date of the customer's last sale invoice before the order.</summary>
        private DateTime? _lastInvoiceDate;
        /// <summary>Set while the form loads.</summary>
        private bool aIe;
        /// <summary>Review mode: nothing can be changed or saved.</summary>
        private readonly bool _isReadOnly;
        /// <summary>Editing a stored calculation.</summary>
        private readonly bool _isEditingExisting;

        #endregion

        #region Controls under the names the code uses

        private TextBox txtUsedBalance => txtNewValue;
        private CheckBox chkUseFullCredit => chkOption;
        private CheckBox chkCustomerDebtor => chkCurrentFlag;
        private MaskedTextBox mtbEffectiveFromDate => mtbDate2;
        private MaskedTextBox mtbLastInvoiceDate => mtbDate1;
        private TextBox txtPayableAmount => txtSummary1;
        private TextBox txtMaturityDate => txtSummary2;
        private TextBox txtMaturityDays => txtSummary3;
        private TextBox txtSettlementDays => txtInfo1;
        private TextBox txtDetailsTotal => txtTotal1;
        private TextBox txtRemainingAmount => txtTotal2;
        private TextBox txtDaysDifference => txtTotal3;

        // FrmOrderMaturityCalculator.RowsAndSuggestions.cs
        private DataGridView dgvMaturity => dgvItems;
        private bool _hasExistingCalculation => _existingCalculation != null;
        private Label lblMaturityStatus => lblSection;
        private TextBox txtNotes => txtNote;

        #endregion

        public FrmOrderMaturityCalculator(IDbContextFactory<DBContext> dbContextFactory, Orders order, OrderMaturityCalculations? orderMaturityCalculation = null, bool reviewMode = false)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _order = order;
            _existingCalculation = orderMaturityCalculation;
            _isReadOnly = reviewMode;
            _isEditingExisting = orderMaturityCalculation != null && !reviewMode;

            // Bound to the (empty) row list from the start: a grid bound to a source without a list got no
            // columns under Mono, so no row showed.
            _bs = new BindingSource(components) { DataSource = _displayList };
            dgvItems.AutoGenerateColumns = true;
            dgvItems.PermanentlyHiddenColumns.AddRange(new[] { nameof(MaturityDetailDisplayModel.SourceTypeId), nameof(MaturityDetailDisplayModel.MaturityDetailId), nameof(MaturityDetailDisplayModel.EffectiveDateValue), nameof(MaturityDetailDisplayModel.IsFromExistingCalculation), nameof(MaturityDetailDisplayModel.Status), nameof(MaturityDetailDisplayModel.IsSuggested), nameof(MaturityDetailDisplayModel.IsNegotiated), nameof(MaturityDetailDisplayModel.IsEditable), nameof(MaturityDetailDisplayModel.DetailAmount), nameof(MaturityDetailDisplayModel.WeightedSum) });
            dgvItems.ReadOnly = true;
            // No new-row line in this read-only grid: under Mono a refreshed list moved the current row onto
            // it, which added an empty item to the list.
            dgvItems.AllowUserToAddRows = false;
            dgvItems.DataSource = _bs;

            txtUsedBalance.Leave += TxtUsedBalance_Leave;
            btnRefreshValue.Click += BtnRefreshValue_Click;
            chkUseFullCredit.CheckedChanged += ChkUseFullCredit_CheckedChanged;
            btnCalendar.Click += BtnCalendar_Click;
            btnConfirm.Click += BtnConfirm_Click;
            btnAddFirst.Click += BtnAdd_Click;
            btnAddSecond.Click += BtnAutoSuggest_Click;
            btnRefreshGrid.Click += BtnRejectSuggestion_Click;
            Load += async (s, e) => await EventHandlerExtensions.RunSafe(LoadCalculationAsync);
        }

        private async Task LoadCalculationAsync()
        {
            aIe = true;
            try
            {
                // CustomerHelper gives Debit − Credit (positive: owes); the form reads positive as credit.
                _customerBalance = -await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory, _order.PersonFloatAccountId, _order.DocDate);
                _currentCustomerBalance = -await CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory, _order.PersonFloatAccountId, DateTime.Now.Date);
                txtCurrentValue.Text = Math.Abs(_customerBalance).ToString(Labels.DecimalFormat);
                chkCustomerDebtor.Checked = _customerBalance < decimal.Zero;
                txtSettlementDays.Text = AppSettingsHolder.CurrentSettings.DefaultSettellmentDays.ToString();
                txtInfo2.Text = DateTimeHelper.ToPersianDate(_order.DocDate);
                txtTotal4.Text = _order.TotalAmount.ToString(Labels.DecimalFormat);

                if (_existingCalculation != null)
                {
                    _usedCustomerBalance = _existingCalculation.UsedCustomerBalance;
                    _lastInvoiceDate = _existingCalculation.LastInvoiceDate;
                    _maturityBaseDate = _existingCalculation.EffectiveFromDate;
                    mtbEffectiveFromDate.Text = DateTimeHelper.ToPersianDate(_existingCalculation.EffectiveFromDate);
                    mtbEffectiveFromDate.Tag = _existingCalculation.EffectiveFromDate;
                    await using (var db = _dbContextFactory.CreateDbContext())
                    {
                        LoadStoredDetails(db);
                    }
                    ShowStoredCalculation(_existingCalculation);
                }
                else
                {
                    btnConfirm.Enabled = false;
                    await ApplyCustomerCreditBalanceAsync();
                }
                _bs.ResetBindings(false);
            }
            finally
            {
                aIe = false;
            }

            if (_existingCalculation == null)
                RecalculateTotals();
            UpdateStatusDisplay();

            if (_isReadOnly)
            {
                btnConfirm.Visible = false;
                txtUsedBalance.ReadOnly = true;
                chkUseFullCredit.Enabled = false;
                btnCalendar.Enabled = false;
                btnRefreshValue.Enabled = false;
                btnAddFirst.Enabled = false;
                btnAddSecond.Enabled = false;
                btnRefreshGrid.Enabled = false;
                txtNotes.ReadOnly = true;
            }
        }

        /// <summary>
        /// Save button (BtnConfirm_Click): a new calculation is added as the order's only active one; a stored one is
        /// updated in place (FrmOrderMaturityCalculator.CreditAndSave.cs). The order's MaturityDays follows, all in one
        /// transaction.
        /// </summary>
        private async Task SaveAsync()
        {
            if (_isReadOnly)
                return;
            await using var db = _dbContextFactory.CreateDbContext();
            await using var transaction = await db.Database.BeginTransactionAsync();
            try
            {
                if (_existingCalculation == null)
                {
                    await InsertCalculationAsync(db);
                }
                else
                {
                    await SaveMaturityCalculationAsync(db);
                    await UpdateOrderMaturityDaysAsync(db);
                }
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
            }
            catch
            {
                await transaction.RollbackAsync();
                throw;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task InsertCalculationAsync(DBContext db)
        {
            // Other active calculations of the order are switched off, so the new one is the only active one.
            var activeCalculations = await db.OrderMaturityCalculations
                .Where(c => c.OrderId == _order.Id && c.IsActive)
                .ToListAsync();
            foreach (var old in activeCalculations)
            {
                old.IsActive = false;
                old.UpdateServerDateTime = DateTime.Now;
                old.UpdatedBy = Session.Current.UserId;
                old.UpdateVersion++;
            }

            DateTime now = DateTimeHelper.GetServerDateTime(db);
            // The weighted average of the rows (sum of amount x days over the sum of amounts), floored to
            // whole days as the saved calculation stores it.
            decimal totalAmount = _displayList.Sum(d => d.DetailAmount);
            int maturityDays = totalAmount == decimal.Zero ? 0 : (int)Math.Floor(_displayList.Sum(d => d.WeightedSum) / totalAmount);

            var calculation = new OrderMaturityCalculations
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                OrderId = _order.Id,
                DocDate = now,
                CalculationDate = now,
                InsertServerDateTime = now,
                InsertedBy = Session.Current.UserId,
                EffectiveFromDate = GetEffectiveFromDate(),
                MaturityDate = DateTimeHelper.ToGregorianDate(txtMaturityDate.Text),
                MaturityDays = maturityDays,
                TotalAmount = GetPayableAmount(),
                IsActive = true,
                UpdateVersion = 0,
                ActualCustomerBalance = _customerBalance,
                UsedCustomerBalance = _usedCustomerBalance,
                IsCustomerDebtor = chkCustomerDebtor.Checked,
                LastInvoiceDate = _lastInvoiceDate,
                Description = txtNotes.Text,
            };
            foreach (var item in _displayList)
            {
                calculation.OrderMaturityDetails.Add(new OrderMaturityDetails
                {
                    SourceTypeId = ResolveSourceTypeId(item.PaymentType),
                    EffectiveDate = item.EffectiveDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.WeightedDays,
                    StatusId = (int)item.Status,
                    Description = item.Description,
                });
            }
            db.OrderMaturityCalculations.Add(calculation);

            var order = await db.Orders.FirstOrDefaultAsync(o => o.Id == _order.Id);
            if (order == null)
                throw new Exception(ela.jfo.bLi());
            order.MaturityDays = maturityDays;
            order.UpdateServerDateTime = now;
            order.UpdatedBy = Session.Current.UserId;
            order.UpdateVersion++;
        }

        /// <summary>
        /// Date of the customer's last sale invoice (positive payable amount) in the current company
        /// and fiscal year dated before the order; DateTime.MinValue when there is none.
        /// </summary>
        private async Task<DateTime> GetLastSaleInvoiceDateAsync(long personFloatAccountId)
        {
            await using var db = _dbContextFactory.CreateDbContext();
            return await db.Invoices
                .Where(x => x.PersonFloatAccountId == personFloatAccountId &&
                            x.CompanyId == Session.Current.CompanyId &&
                            x.FiscalYearId == Session.Current.FiscalYearId &&
                            x.InvoiceTypeId == (long)AppEnums.InvoiceType.Sale &&
                            x.DocDate < _order.DocDate &&
                            x.PayableAmount > 0)
                .OrderByDescending(x => x.DocDate)
                .Select(x => x.DocDate)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Base date after the balance: a balance moves it toward the customer maturity (ShiftBaseDateByBalance); with none the
        /// order date stays (ShowOrderDateAsBase).
        /// </summary>
        private Task UpdateBaseDateAsync(decimal balance)
        {
            if (balance != decimal.Zero)
                ShiftBaseDateByBalance(balance);
            else
                ShowOrderDateAsBase();
            return Task.CompletedTask;
        }

        /// <summary>Credit alert label.</summary>
        private void SetCreditAlertMessage(string message, Color backColor, Color foreColor, bool visible)
        {
            lblTitleRight.Text = message;
            lblTitleRight.BackColor = backColor;
            lblTitleRight.ForeColor = foreColor;
            lblTitleRight.Visible = visible;
        }

        /// <summary>Warning label.</summary>
        private void SetWarningMessage(string message, Color backColor, Color foreColor, bool visible)
        {
            lblTitle.Text = message;
            lblTitle.BackColor = backColor;
            lblTitle.ForeColor = foreColor;
            lblTitle.Visible = visible;
        }

        /// <summary>Name of a stored payment type; a value outside the enum shows as IncalculableMaturity.</summary>
        private string GetPaymentTypeName(long sourceTypeId)
        {
            return Enum.IsDefined(typeof(InvoiceSettlementType), sourceTypeId)
                ? AppEnumHelper.GetName((InvoiceSettlementType)sourceTypeId)
                : AppEnumHelper.GetName(InvoiceSettlementType.IncalculableMaturity);
        }

        /// <summary>Payment type value of a row's type text (the enum name the grid shows).</summary>
        private long ResolveSourceTypeId(string paymentType)
        {
            if (!string.IsNullOrWhiteSpace(paymentType))
            {
                foreach (InvoiceSettlementType type in Enum.GetValues(typeof(InvoiceSettlementType)))
                {
                    if (AppEnumHelper.GetName(type) == paymentType)
                        return (long)type;
                }
            }
            return (long)InvoiceSettlementType.IncalculableMaturity;
        }

        private void UpdateFooterError() => RecalculateTotals();

        private DateTime GetOrderDate() => GetEffectiveFromDate();

        /// <summary>Sum of the negative rows (returns); zero when there are none.</summary>
        private decimal GetTotalNegativeAmount() => _displayList.Where(d => d.Amount < decimal.Zero).Sum(d => d.Amount);
    }
}
