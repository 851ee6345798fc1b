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
    /// The members the kept pieces (FrmOrderMaturityCalculator.cs, .RowsAndSuggestions.cs, .CreditAndSave.cs, .Models.cs and the Designer) call
    /// and no piece defines: the constructor FrmOrderMaturitySelector uses, the state, the controls under the names the
    /// code reads them by, loading, and saving on sp.OrderMaturityCalculations / sp.OrderMaturityDetails.
    /// </summary>
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        #region State

        private readonly IDbContextFactory<DBContext> aIC;
        /// <summary>The order whose payment maturity is calculated.</summary>
        private readonly Orders aIc;
        /// <summary>The stored calculation shown or edited; null for a new one.</summary>
        private readonly OrderMaturityCalculations? aID;
        /// <summary>Grid rows.</summary>
        private readonly List<MaturityDetailDisplayModel> aIE = new();
        /// <summary>Grid binding.</summary>
        private readonly BindingSource aIJ;
        /// <summary>Customer balance on the order date (positive: credit, negative: debt).</summary>
        private decimal aIG;
        /// <summary>Part of the balance used in this calculation (negative for debt).</summary>
        private decimal aIH;
        /// <summary>Customer balance today.</summary>
        private decimal aIg;
        /// <summary>Customer maturity base date (MinValue when not set).</summary>
        private DateTime aII = DateTime.MinValue;
        /// <summary>Date of the customer's last sale invoice before the order.</summary>
        private DateTime? aIi;
        /// <summary>Set while the form loads.</summary>
        private bool aIe;
        /// <summary>Review mode: nothing can be changed or saved.</summary>
        private readonly bool aIf;
        /// <summary>Editing a stored calculation.</summary>
        private readonly bool aIF;

        #endregion

        #region Controls under the names the code uses

        private TextBox aIy => txtNewValue;
        private CheckBox aiD => chkOption;
        private CheckBox aIz => chkCurrentFlag;
        private MaskedTextBox aIX => mtbDate2;
        private MaskedTextBox aIY => mtbDate1;
        private TextBox aIR => txtSummary1;
        private TextBox aIk => txtSummary2;
        private TextBox aIL => txtSummary3;
        private TextBox aIO => txtInfo1;
        private TextBox aIK => txtTotal1;
        private TextBox aIP => txtTotal2;
        private TextBox aIo => txtTotal3;
        private Label aIv => lblSection;
        private Button aIl => btnConfirm;
        private TextBox aia => txtNote;

        // FrmOrderMaturityCalculator.RowsAndSuggestions.cs
        private List<MaturityDetailDisplayModel> _displayList => aIE;
        private BindingSource _bs => aIJ;
        private DataGridView dgvMaturity => dgvItems;
        private Orders _order => aIc;
        private bool _isReadOnly => aIf;
        private bool _hasExistingCalculation => aID != null;
        private Label lblMaturityStatus => lblSection;
        private TextBox txtNotes => txtNote;

        #endregion

        public FrmOrderMaturityCalculator(IDbContextFactory<DBContext> dbContextFactory, Orders order, OrderMaturityCalculations? orderMaturityCalculation = null, bool reviewMode = false)
        {
            InitializeComponent();
            aIC = dbContextFactory;
            aIc = order;
            aID = orderMaturityCalculation;
            aIf = reviewMode;
            aIF = orderMaturityCalculation != null && !reviewMode;

            // Bound to the (empty) row list from the start: a grid bound to a source without a list got no
            // columns under Mono, so no row showed.
            aIJ = new BindingSource(components) { DataSource = aIE };
            dgvItems.AutoGenerateColumns = true;
            dgvItems.PermanentlyHiddenColumns.AddRange(new[] { nameof(MaturityDetailDisplayModel.SourceTypeId), nameof(MaturityDetailDisplayModel.MaturityDetailId), nameof(MaturityDetailDisplayModel.EffectiveDateValue), nameof(MaturityDetailDisplayModel.IsFromExistingCalculation), nameof(MaturityDetailDisplayModel.Status), nameof(MaturityDetailDisplayModel.IsSuggested), nameof(MaturityDetailDisplayModel.IsNegotiated), nameof(MaturityDetailDisplayModel.IsEditable), nameof(MaturityDetailDisplayModel.DetailAmount), nameof(MaturityDetailDisplayModel.WeightedSum) });
            dgvItems.ReadOnly = true;
            // No new-row line in this read-only grid: under Mono a refreshed list moved the current row onto
            // it, which added an empty item to the list.
            dgvItems.AllowUserToAddRows = false;
            dgvItems.DataSource = aIJ;

            aIy.Leave += a;
            btnRefreshValue.Click += B;
            aiD.CheckedChanged += C;
            btnCalendar.Click += c;
            aIl.Click += b;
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
                aIG = -await CustomerHelper.CalculateCustomerRemainingAsync(aIC, aIc.PersonFloatAccountId, aIc.DocDate);
                aIg = -await CustomerHelper.CalculateCustomerRemainingAsync(aIC, aIc.PersonFloatAccountId, DateTime.Now.Date);
                txtCurrentValue.Text = Math.Abs(aIG).ToString(Labels.DecimalFormat);
                aIz.Checked = aIG < decimal.Zero;
                aIO.Text = AppSettingsHolder.CurrentSettings.DefaultSettellmentDays.ToString();
                txtInfo2.Text = DateTimeHelper.ToPersianDate(aIc.DocDate);
                txtTotal4.Text = aIc.TotalAmount.ToString(Labels.DecimalFormat);

                if (aID != null)
                {
                    aIH = aID.UsedCustomerBalance;
                    aIi = aID.LastInvoiceDate;
                    aII = aID.EffectiveFromDate;
                    aIX.Text = DateTimeHelper.ToPersianDate(aID.EffectiveFromDate);
                    aIX.Tag = aID.EffectiveFromDate;
                    await using (var db = aIC.CreateDbContext())
                    {
                        A(db);
                    }
                    a(aID);
                }
                else
                {
                    aIl.Enabled = false;
                    await ApplyCustomerCreditBalanceAsync();
                }
                aIJ.ResetBindings(false);
            }
            finally
            {
                aIe = false;
            }

            if (aID == null)
                K();
            m();

            if (aIf)
            {
                aIl.Visible = false;
                aIy.ReadOnly = true;
                aiD.Enabled = false;
                btnCalendar.Enabled = false;
                btnRefreshValue.Enabled = false;
                btnAddFirst.Enabled = false;
                btnAddSecond.Enabled = false;
                btnRefreshGrid.Enabled = false;
                aia.ReadOnly = true;
            }
        }

        /// <summary>
        /// Save button (b): a new calculation is added as the order's only active one; a stored one is
        /// updated in place (FrmOrderMaturityCalculator.CreditAndSave.cs). The order's MaturityDays follows, all in one
        /// transaction.
        /// </summary>
        private async Task p()
        {
            if (aIf)
                return;
            await using var db = aIC.CreateDbContext();
            await using var transaction = await db.Database.BeginTransactionAsync();
            try
            {
                if (aID == null)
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

        private Task SaveAsync() => p();

        private async Task InsertCalculationAsync(DBContext db)
        {
            // Other active calculations of the order are switched off, so the new one is the only active one.
            var activeCalculations = await db.OrderMaturityCalculations
                .Where(c => c.OrderId == aIc.Id && c.IsActive)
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
            decimal totalAmount = aIE.Sum(d => d.DetailAmount);
            int maturityDays = totalAmount == decimal.Zero ? 0 : (int)Math.Floor(aIE.Sum(d => d.WeightedSum) / totalAmount);

            var calculation = new OrderMaturityCalculations
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                OrderId = aIc.Id,
                DocDate = now,
                CalculationDate = now,
                InsertServerDateTime = now,
                InsertedBy = Session.Current.UserId,
                EffectiveFromDate = j(),
                MaturityDate = DateTimeHelper.ToGregorianDate(aIk.Text),
                MaturityDays = maturityDays,
                TotalAmount = L(),
                IsActive = true,
                UpdateVersion = 0,
                ActualCustomerBalance = aIG,
                UsedCustomerBalance = aIH,
                IsCustomerDebtor = aIz.Checked,
                LastInvoiceDate = aIi,
                Description = aia.Text,
            };
            foreach (var item in aIE)
            {
                calculation.OrderMaturityDetails.Add(new OrderMaturityDetails
                {
                    SourceTypeId = A(item.PaymentType),
                    EffectiveDate = item.EffectiveDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.WeightedDays,
                    StatusId = (int)item.Status,
                    Description = item.Description,
                });
            }
            db.OrderMaturityCalculations.Add(calculation);

            var order = await db.Orders.FirstOrDefaultAsync(o => o.Id == aIc.Id);
            if (order == null)
                throw new Exception(ela.jfo.bLi());
            order.MaturityDays = maturityDays;
            order.UpdateServerDateTime = now;
            order.UpdatedBy = Session.Current.UserId;
            order.UpdateVersion++;
        }

        /// <summary>
        /// Date of the customer's last sale invoice (type 1, positive payable amount) in the current company
        /// and fiscal year dated before the order; DateTime.MinValue when there is none.
        /// </summary>
        private async Task<DateTime> B(long personFloatAccountId)
        {
            await using var db = aIC.CreateDbContext();
            return await db.Invoices
                .Where(x => x.PersonFloatAccountId == personFloatAccountId &&
                            x.CompanyId == Session.Current.CompanyId &&
                            x.FiscalYearId == Session.Current.FiscalYearId &&
                            x.InvoiceTypeId == 1 &&
                            x.DocDate < aIc.DocDate &&
                            x.PayableAmount > 0)
                .OrderByDescending(x => x.DocDate)
                .Select(x => x.DocDate)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Base date after the balance: a balance moves it toward the customer maturity (B); with none the
        /// order date stays (J).
        /// </summary>
        private Task a(decimal balance)
        {
            if (balance != decimal.Zero)
                B(balance);
            else
                J();
            return Task.CompletedTask;
        }

        /// <summary>Credit alert label.</summary>
        private void A(string message, Color backColor, Color foreColor, bool visible)
        {
            lblTitleRight.Text = message;
            lblTitleRight.BackColor = backColor;
            lblTitleRight.ForeColor = foreColor;
            lblTitleRight.Visible = visible;
        }

        /// <summary>Warning label.</summary>
        private void a(string message, Color backColor, Color foreColor, bool visible)
        {
            lblTitle.Text = message;
            lblTitle.BackColor = backColor;
            lblTitle.ForeColor = foreColor;
            lblTitle.Visible = visible;
        }

        /// <summary>Name of a stored payment type; a value outside the enum shows as IncalculableMaturity.</summary>
        private string a(long sourceTypeId)
        {
            return Enum.IsDefined(typeof(InvoiceSettlementType), sourceTypeId)
                ? AppEnumHelper.GetName((InvoiceSettlementType)sourceTypeId)
                : AppEnumHelper.GetName(InvoiceSettlementType.IncalculableMaturity);
        }

        /// <summary>Payment type value of a row's type text (the enum name the grid shows).</summary>
        private long A(string paymentType)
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

        private long ResolveSourceTypeId(string paymentType) => A(paymentType);

        private void m() => UpdateStatusDisplay();

        private void UpdateFooterError() => K();

        private decimal GetRemainingToCalculate() => k();

        private DateTime GetOrderDate() => j();

        /// <summary>Sum of the negative rows (returns); zero when there are none.</summary>
        private decimal GetTotalNegativeAmount() => aIE.Where(d => d.Amount < decimal.Zero).Sum(d => d.Amount);
    }
}
