/*
 * Calculates an invoice's payment maturity as the amount-weighted average number of days between
 * the invoice date and each payment. The grid is filled from the invoice's settlements, or from a
 * saved calculation's detail rows. Setup runs from the constructor through InitializeFormAsync:
 * columns and binding come first, then the document figures, the rows, the summary and finally the
 * permissions. Every row lives in one list bound to the grid, and edits, the suggestion dialog and
 * the clear action change that list and then refresh the summary text boxes. Saving reads the
 * suggested date and the average back from those boxes, so the summary is refreshed right before
 * the calculation, its detail rows and the invoice's MaturityDays are written in one transaction.
 */
using System.Reflection;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using static Belvivex.App.Dtos.Session;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp.InvoicePaymentMaturity
{
    /// <summary>
    /// Works out the weighted average payment maturity of an invoice, suggests extra instalments to
    /// reach a target, and saves the calculation, its detail rows and the invoice's MaturityDays.
    /// </summary>
    public class FrmInvoiceMaturityCalculator : BaseForm
    {
        /// <summary>
        /// Each database access creates its own short-lived context from this factory and disposes
        /// it. This holds for the user lookup, the load of saved details, and the save.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The invoice passed in. Its DocDate is day zero for every day count, and its
        /// PayableAmount is the base of the remaining amount. Saving reloads the invoice by Id in
        /// its own context instead of writing to this object.
        /// </summary>
        private readonly Invoices _document;
        /// <summary>
        /// Summed in every mode for the settled and remaining figures. Grid rows are built from it
        /// only when there is no existing calculation.
        /// </summary>
        private readonly List<InvoiceSettlements> _settlements;
        /// <summary>
        /// Null in new mode. In edit mode its Id selects the saved detail rows and the tracked
        /// entity that the save rewrites.
        /// </summary>
        private readonly InvoiceMaturityCalculations _existingCalculation;
        private readonly bool _isNewMode;
        /// <summary>
        /// When true, the action buttons are hidden, the editable columns are read-only, and every
        /// edit handler returns at once.
        /// </summary>
        private readonly bool _isReadOnly;
        /// <summary>
        /// True only while LoadSettlementsIntoGrid rebuilds the list. While it is set,
        /// UpdateSummaryRow, cell validation and end-edit handling do nothing.
        /// </summary>
        private bool _isUpdatingGrid = false;

        private System.ComponentModel.IContainer components = null;
        private TextBox txtDocDate;
        private DataGridViewTotals gridView;
        private TextBox txtTotalAmount;
        private TextBox txtSuggestedDate;
        private TextBox txtTotalWeight;
        private Button btnCalculate;
        private Label lblDocDate;
        private Label lblTotalWeight;
        private Label lblSuggestedDate;
        private Label lblTotalAmount;
        private TextBox txtTargetMaturity;
        private TextBox txtTargetDiff;
        private TextBox txtRemainingAmount;
        private Button btnApplySuggestion;
        private Button btnRefresh;
        private Label lblRemainingAmount;
        private TextBox txtSumAmount;
        private Label lblSumAmount;
        private Label lblTargetMaturity;
        private Label lblTargetDiff;
        private Label lblDocNo;
        private TextBox txtDocNo;
        private Label lblCalcInfo;

        public FrmInvoiceMaturityCalculator(
            IDbContextFactory<DBContext> dbContextFactory,
            Invoices invoice,
            List<InvoiceSettlements> settlements,
            InvoiceMaturityCalculations existingCalculation = null,
            bool isReadOnly = false)
        {

            // Creates the controls, so it must run before any of the setup below touches them.
            InitializeComponent();

            _dbContextFactory = dbContextFactory;
            _document = invoice;
            _settlements = settlements;
            _existingCalculation = existingCalculation;
            // Without an existing calculation, the form creates a new one. Otherwise it edits that
            // calculation.
            _isNewMode = existingCalculation == null;
            _isReadOnly = isReadOnly;
            // InitializeFormAsync contains no await, so once it is invoked its whole body runs
            // synchronously on the calling thread.
            this.RunWithHiddenLoading(async () => await InitializeFormAsync());


        }
        /// <summary>
        /// The order matters. The columns and binding source must exist before rows are bound.
        /// LoadDocumentInfo fills the remaining amount that later caps edits. The summary comes
        /// after the load because the load suppresses it. Permissions run last so that they can
        /// override everything set before them.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            this.StartPosition = FormStartPosition.CenterParent;



            // Read-only takes precedence over both other modes, even when an existing calculation
            // was passed in.
            if (_isReadOnly)
            {
                // READ-ONLY MODE
                this.Text = InvoiceMaturityTexts.asFormSubmitMaturityReadOnly;
                btnCalculate.Visible = false;
                btnApplySuggestion.Visible = false;
                btnRefresh.Visible = false;
            }
            else if (_isNewMode)
            {
                // NEW CALCULATION MODE
                this.Text = InvoiceMaturityTexts.asFormSubmitMaturityCalculation;
                btnCalculate.Text = InvoiceMaturityTexts.uiCalculate;
                btnCalculate.Visible = true;
                btnApplySuggestion.Visible = true;
                btnRefresh.Visible = true;
                // Turned on again by LoadSettlementsIntoGrid once the rows are loaded.
                btnCalculate.Enabled = false;
                btnApplySuggestion.Enabled = false;
            }
            else
            {
                // EDIT EXISTING CALCULATION MODE
                this.Text = $"{InvoiceMaturityTexts.asUpdateSubmitMaturity} #{_existingCalculation.Id}";
                // In edit mode the same button saves changes to the loaded calculation, and
                // RefreshCalculator picks the update path because _isNewMode is false.
                btnCalculate.Text = InvoiceMaturityTexts.uiEdit;
                btnCalculate.Visible = true;
                btnApplySuggestion.Visible = true;
                btnRefresh.Visible = true;
                btnCalculate.Enabled = true;
                btnApplySuggestion.Enabled = true;
            }

            InitializeGridView();
            LoadDocumentInfo();
            // Handlers are attached exactly once here. Attaching them again would run a save or a
            // suggestion twice per click.
            btnCalculate.Click += btnCalculate_Click;
            btnApplySuggestion.Click += btnApplySuggestion_Click;
            btnRefresh.Click += btnRefresh_Click;
            LoadSettlementsIntoGrid();
            UpdateSummaryRow();
            ApplyPermissions();



        }
        /// <summary>
        /// Runs last in InitializeFormAsync, so the hiding and read-only settings here override the
        /// mode setup and the enabling done in LoadSettlementsIntoGrid. Without view permission the
        /// form closes.
        /// </summary>
        private void ApplyPermissions()
        {
            // All three capabilities are checked up front. View gates the whole form, add gates
            // new mode, and edit gates edit mode.
            var hasViewPermission = PermissionService.Check(ConstantCapsPermissions.SubmitMaturityView);
            var hasEditPermission = PermissionService.Check(ConstantCapsPermissions.SubmitMaturityEdit);
            var hasAddPermission = PermissionService.Check(ConstantCapsPermissions.SubmitMaturityAdd);

            if (!hasViewPermission)
            {
                CustomMessageBox.Show(InvoiceMaturityTexts.notification_insufficientPermission, InvoiceMaturityTexts.caption_notice, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The form is closed during setup, and the return keeps the remaining checks from
                // changing a form that is going away.
                Close();
                return;
            }

            // In read-only mode the buttons are already hidden, so the add and edit checks are
            // skipped.
            if (_isReadOnly)
                return;
            // A new calculation without add permission turns into a view-only form: the buttons
            // are hidden, the title is changed and the grid is read-only.
            if(_isNewMode && !hasAddPermission)
            {
                btnCalculate.Visible = false;
                btnApplySuggestion.Visible = false;
                btnRefresh.Visible = false;


                this.Text = InvoiceMaturityTexts.asFormSubmitMaturityReadOnly;
                this.gridView.ReadOnly = true;
                CustomMessageBox.Show(InvoiceMaturityTexts.notification_noPermissionToInsertMaturity, InvoiceMaturityTexts.caption_information, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The same view-only fallback for editing an existing calculation without edit
            // permission.
            if(!_isNewMode && !hasEditPermission)
            {
                
                btnCalculate.Visible = false;
                btnApplySuggestion.Visible = false;
                btnRefresh.Visible = false;


                this.Text = InvoiceMaturityTexts.asFormSubmitMaturityReadOnly;
                this.gridView.ReadOnly = true;

                CustomMessageBox.Show(InvoiceMaturityTexts.notification_noPermissionToEditMaturity, InvoiceMaturityTexts.caption_information, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            // Reached only with the permission the current mode needs, so the buttons are switched
            // on again, including Refresh.
            btnCalculate.Enabled =true ;
            btnApplySuggestion.Enabled = true;
            btnRefresh.Enabled = true;


        }


        private void InitializeGridView()
        {
            gridView.EnableThreeDigitGrouping(Col.Amount);

            // With automatic columns off, only the columns added below appear, even though the
            // bound model has more properties, such as Status and SettlementId.
            gridView.AutoGenerateColumns = false;
            gridView.AllowUserToAddRows = false;
            gridView.AllowUserToDeleteRows = false;
            gridView.RowHeadersVisible = false;
            gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // DoubleBuffered is not public on DataGridView, so it is set through reflection to cut
            // flicker. If the property is not found, nothing is set.
            PropertyInfo dgvPropertyInfo = typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            dgvPropertyInfo?.SetValue(gridView, true);


            // Each column's DataPropertyName must equal a property name of SettlementDisplayModel,
            // or the binding leaves that cell empty.
            gridView.Columns.Clear();

            gridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Col.RowNumber,
                DataPropertyName = Col.RowNumber,
                HeaderText = InvoiceMaturityTexts.hdrNo,
                Width = 50,
                ReadOnly = true
            });

            // The combo's items are the strings GetName yields for each InvoiceSettlementType
            // value. The type of a suggestion row is set with the same GetName call.
            var paymentTypes = Enum.GetValues(typeof(InvoiceSettlementType))
                .Cast<InvoiceSettlementType>()
                .Select(e => e.GetName())
                .ToList();

            var paymentTypeColumn = new DataGridViewComboBoxColumn
            {
                Name = Col.PaymentType,
                DataPropertyName = Col.PaymentType,
                HeaderText = InvoiceMaturityTexts.hdrPaymentType,
                Width = 120,
                DataSource = paymentTypes,
                ReadOnly = _isReadOnly
            };
            
            gridView.Columns.Add(paymentTypeColumn);

            // Because UseColumnTextForButtonValue is false, each button shows its cell value, the
            // row's Persian date string, instead of the column Text. Clicking it is handled in
            // GridView_CellClick.
            var paymentDateColumn = new DataGridViewButtonColumn
            {
                Name = Col.PaymentDate,
                DataPropertyName = Col.PaymentDate,
                HeaderText = InvoiceMaturityTexts.hdrPaymentDate,
                Width = 150,
                Text = InvoiceMaturityTexts.uiChooseDate,
                UseColumnTextForButtonValue = false,
                FlatStyle = FlatStyle.Flat,
                ReadOnly = _isReadOnly
            };
            gridView.Columns.Add(paymentDateColumn);

            // Shown with group separators (N0), which is why every parse of an edited amount
            // strips commas first.
            gridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Col.Amount,
                DataPropertyName = Col.Amount,
                HeaderText = InvoiceMaturityTexts.hdrAmount,
                Width = 120,
                ReadOnly = _isReadOnly,
                DefaultCellStyle = new DataGridViewCellStyle { Format = "N0" }
            });

           

            // Days and weight are never typed in. RecalculateItem derives them from the amount and
            // the date.
            gridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Col.DaysDiff,
                DataPropertyName = Col.DaysDiff,
                HeaderText = InvoiceMaturityTexts.hdrDiffDays,
                Width = 90,
                ReadOnly = true
            });

            gridView.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = Col.Weight,
                DataPropertyName = Col.Weight,
                HeaderText = InvoiceMaturityTexts.hdrWeight,
                Width = 120,
                ReadOnly = true
            });

            // Replaces the instance created by the field initializer. Every later rebind goes
            // through this instance.
            _bindingSource = new BindingSource();
            gridView.DataSource = _bindingSource;
            gridView.ReadOnly = _isReadOnly;
            gridView.CellFormatting += GridView_CellFormatting;
            // Stops the grid's default error dialog for cell values it cannot format or cannot
            // find in the combo list.
            gridView.DataError += (s, e) => { e.ThrowException = false; };

            // Edit handlers are wired only for editable forms. Each one still checks _isReadOnly,
            // because ApplyPermissions can make the grid read-only after this point.
            if (!_isReadOnly)
            {
                gridView.CellBeginEdit += GridView_CellBeginEdit;
                gridView.CellClick += GridView_CellClick;
                gridView.CellValidating += GridView_CellValidating;
                gridView.CellEndEdit += GridView_CellEndEdit;
                gridView.CurrentCellDirtyStateChanged += GridView_CurrentCellDirtyStateChanged;

            }
        }

        private void LoadDocumentInfo()
        {
            // The invoice date is shown as a Persian date, and the same conversion is used for
            // every date text on the form.
            txtDocDate.Text = DateTimeHelper.ToPersianDate(_document.DocDate);
            txtDocNo.Text = _document.DocNo;
            // Both figures come from the settlements passed in, not from the grid. The remaining
            // amount is what the suggestion spreads over and what caps the edits.
            txtSumAmount.Text = _settlements.Sum(invSettlementItem => invSettlementItem.SettlementAmount).ToString("N0");
            // Example: payable 120,000 with settlements of 70,000 gives 50,000. That is the amount
            // a suggestion spreads, and the sum of all suggestion rows may not exceed it.
            txtRemainingAmount.Text = (_document.PayableAmount - _settlements.Sum(x => x.SettlementAmount)).ToString("N0");

            if (_isReadOnly)
            {
                txtTargetMaturity.Enabled = false;
                txtTargetDiff.Enabled = false;
            }

            // In edit mode, the label shows when the calculation was made and who inserted it,
            // which costs one extra user lookup.
            if (!_isNewMode && _existingCalculation != null)
            {
                // Show calculation info
                lblCalcInfo.Text = $"{InvoiceMaturityTexts.uiCalculationDate}:{DateTimeHelper.ToPersianDate(_existingCalculation.DocDate)} - {InvoiceMaturityTexts.uiConductor}:{GetUserName(_existingCalculation.InsertedBy)}";
                lblCalcInfo.Visible = true;
            }
            else
            {
                lblCalcInfo.Visible = false;
            }
        }



        /// <summary>
        /// Returns the user id as text when the user is missing or the lookup fails.
        /// </summary>
        private string GetUserName(long? userId)
        {

            try
            {
                using (var context = _dbContextFactory.CreateDbContext())
                {
                    var user = context.AccessUser.FirstOrDefault(u => u.Id == userId);
                    return user?.Name ?? userId.ToString();
                }
            }
            catch
            {
                return userId.ToString();
            }
        }

        /// <summary>
        /// Runs for every painted cell, so a row's color always follows its current IsNewSuggestion
        /// flag without any separate restyling after changes.
        /// </summary>
        private void GridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Rows with no matching item keep the default style.
            if (e.RowIndex < 0 || e.RowIndex >= _settlementItems.Count)
                return;

            var item = _settlementItems[e.RowIndex];

            if (item.IsNewSuggestion)
            {
                e.CellStyle.BackColor = CurrentTheme.WarningBackColor;
                return;
            }

            e.CellStyle.BackColor = CurrentTheme.SuccessBackColor;
        }

        /// <summary>
        /// Cancelling here keeps the cell from ever entering edit mode, so fixed rows cannot even
        /// show an editor.
        /// </summary>
        private void GridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_isReadOnly)
            {
                e.Cancel = true;
                return;
            }
                // Only allow editing new suggestion rows
                if (e.RowIndex < 0 || e.RowIndex >= _settlementItems.Count)
            {
                e.Cancel = true;
                return;
            }

            // Rows for existing settlements are fixed, so only suggestion rows reach the edit
            // handlers below.
            var item = _settlementItems[e.RowIndex];

            // Only suggestion rows can be edited. Rows for existing settlements are fixed.
            if (!item.IsNewSuggestion)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Button cells do not enter edit mode, so the date is chosen through a click and a picker
        /// instead of CellBeginEdit.
        /// </summary>
        private void GridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_isReadOnly)
                return;
            if (e.RowIndex < 0 || e.RowIndex >= _settlementItems.Count)
                return;

            var item = _settlementItems[e.RowIndex];

            if (!item.IsNewSuggestion)
                return;

            // Handle date picker for payment date column
            if (gridView.Columns[e.ColumnIndex].Name == Col.PaymentDate)
            {
                FrmPersianDatePicker.ShowDatePicker(gridView, (selectedDate) =>
                {
                    // selectedDate is the picker's Persian date text. It is converted here because
                    // RecalculateItem subtracts Gregorian dates.
                    item.PaymentDateValue = selectedDate.ToGregorianDate();
                    // The Gregorian value drives the calculation, and the string is what the grid
                    // shows. Both must be set together.
                    item.PaymentDate = selectedDate;
                    
                    // Writing the cell directly updates the button text at once, without rebinding
                    // the list.
                    gridView[e.ColumnIndex, e.RowIndex].Value = selectedDate;

                    RecalculateItem(item);
                    UpdateSummaryRow();
                }, this);
            }
        }

        /// <summary>
        /// Runs before the typed text reaches the bound item. Cancelling keeps focus in the cell
        /// until a valid amount is entered.
        /// </summary>
        private void GridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (_isReadOnly)
                return;
            try
            {
                // Validation is skipped while rows are being loaded, and for rows the list does
                // not hold.
                if (_isUpdatingGrid || e.RowIndex < 0 || e.RowIndex >= _settlementItems.Count)
                    return;

                var item = _settlementItems[e.RowIndex];

                if (!item.IsNewSuggestion)
                    return;

                var columnName = gridView.Columns[e.ColumnIndex].Name;

                if (columnName == Col.Amount)
                {
                    // FormattedValue is the raw text in the editor. Example: "25,000" becomes
                    // "25000" and parses to 25,000, which is then checked against the row cap.
                    // Blank text skips both checks, and CellEndEdit then leaves the amount
                    // unchanged.
                    var valueStr = e.FormattedValue?.ToString()?.Replace(",", "") ?? "0";

                    if (!string.IsNullOrWhiteSpace(valueStr))
                    {
                        if (!decimal.TryParse(valueStr, out decimal amount) || amount <= 0)
                        {
                            e.Cancel = true;
                            CustomMessageBox.Show(InvoiceMaturityTexts.amounMustBeGreaterThanZero, InvoiceMaturityTexts.caption_error);
                            // Puts back the row's last accepted amount.
                            gridView[e.ColumnIndex, e.RowIndex].Value = item.Amount.ToString("N0");
                            return;
                        }

                        // The cap excludes this row's own amount, so lowering or raising an
                        // existing suggestion is measured against the other suggestion rows only.
                        decimal maxAllowedAmount = GetMaxAllowedAmountForRow(item);

                        if (amount > maxAllowedAmount)
                        {
                            e.Cancel = true;
                            CustomMessageBox.Show($@"{InvoiceMaturityTexts.amountCannotBeGreaterThan} {maxAllowedAmount:N0} {InvoiceMaturityTexts.ui_currency}", InvoiceMaturityTexts.caption_error);
                            gridView[e.ColumnIndex, e.RowIndex].Value = item.Amount.ToString("N0");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, InvoiceMaturityTexts.errOnCellValidating);
                e.Cancel = true;
                CustomMessageBox.Show(InvoiceMaturityTexts.annyError + ex.Message, InvoiceMaturityTexts.caption_error);
            }
        }

        /// <summary>
        /// Runs after validation has let the value through, and copies the committed cell value
        /// into the model before the row and summary are recomputed.
        /// </summary>
        private void GridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if(_isReadOnly)
                return;
            if (_isUpdatingGrid || e.RowIndex < 0 || e.RowIndex >= _settlementItems.Count)
                return;

            var item = _settlementItems[e.RowIndex];

            if (!item.IsNewSuggestion)
                return;

            var columnName = gridView.Columns[e.ColumnIndex].Name;
            var cellValue = gridView[e.ColumnIndex, e.RowIndex].Value;

            if (columnName == Col.Amount)
            {
                var valueStr = cellValue?.ToString()?.Replace(",", "") ?? "0";
                // Only a positive parsed amount is applied. Otherwise the row keeps its previous
                // amount.
                if (decimal.TryParse(valueStr, out decimal amount) && amount > 0)
                {
                    item.Amount = amount;
                    RecalculateItem(item);
                    UpdateSummaryRow();
                }
            }

            else if (columnName == Col.PaymentType)
            {
                // The payment type does not enter the day or weight arithmetic. It matters only
                // when the save maps it to a type id.
                item.PaymentType = cellValue?.ToString();
                RecalculateItem(item);
                UpdateSummaryRow();
            }
        }

        /// <summary>
        /// Fires on the first change in a cell, while it is still being edited.
        /// </summary>
        private void GridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_isReadOnly)
                return;
            if (gridView.IsCurrentCellDirty)
            {
                var currentColumn = gridView.CurrentCell?.ColumnIndex;

                if (currentColumn.HasValue &&
                    gridView.Columns[currentColumn.Value] is DataGridViewComboBoxColumn)
                {
                    // Pushes a combo box choice into the cell as soon as it changes, instead of
                    // waiting until the cell loses focus.
                    gridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Rebuilds the row list from scratch. The flag is cleared in finally, so an exception
        /// during the load cannot leave the summary and validation switched off for good.
        /// </summary>
        private void LoadSettlementsIntoGrid()
        {
            try
            {
                _isUpdatingGrid = true;
                Cursor = Cursors.WaitCursor;

                // The list is cleared in place rather than replaced, so the binding source keeps
                // pointing at the same object.
                _settlementItems.Clear();

                // In edit mode the rows come from the saved details, in Id order. Otherwise they
                // come from the settlements passed in.
                if (!_isNewMode && _existingCalculation != null)
                {
                    LoadExistingCalculationMaturities();
                }
                else
                {
                    // INITIAL LOAD: Show original settlements only
                    LoadOriginalSettlements();
                }

                _bindingSource.DataSource = _settlementItems;
                // This call returns immediately because _isUpdatingGrid is still true at this
                // point. InitializeFormAsync fills the summary afterwards.
                UpdateSummaryRow();

                if (!_isReadOnly)
                {
                    // Read-only forms keep these buttons hidden. ApplyPermissions may disable or
                    // hide them again afterwards.
                    btnCalculate.Enabled = true;
                    btnApplySuggestion.Enabled = true;
                }
            }
            finally
            {
                _isUpdatingGrid = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saved details with no settlement id come back as editable suggestion rows, and those
        /// with an id come back as fixed rows. Days and weights are taken as stored, not recomputed
        /// from the invoice date.
        /// </summary>
        private void LoadExistingCalculationMaturities()
        {
            using (var context = _dbContextFactory.CreateDbContext())
            {
                var savedMaturities = context.Set<InvoiceMaturityDetails>()
                    .Where(m => m.InvoiceMaturityCalculationId == _existingCalculation.Id)
                    .OrderBy(m => m.Id)
                    .ToList();

                var rowNum = 1;

                foreach (var maturity in savedMaturities)
                {
                    // A missing settlement id becomes 0 and a missing weight becomes 0. The null
                    // settlement id alone decides the suggestion flag and the status text.
                    _settlementItems.Add(new SettlementDisplayModel
                    {
                        RowNumber = rowNum++,
                        MaturityDetailId = maturity.Id,
                        SettlementId = maturity.InvoiceSettlementId ?? 0,
                        PaymentType = maturity.SourceTypeId.GetDescription<InvoiceSettlementType>(),
                        PaymentDate = DateTimeHelper.ToPersianDate(maturity.EffectiveDate),
                        PaymentDateValue = maturity.EffectiveDate,
                        Amount = maturity.Amount,
                        DaysDiff = maturity.DaysDifference,
                        Weight = maturity.WeightedDays ?? 0,
                        IsNewSuggestion = maturity.InvoiceSettlementId == null,
                        IsFromExistingCalculation = true,
                        Status = maturity.InvoiceSettlementId == null ? InvoiceMaturityTexts.uiNew : InvoiceMaturityTexts.uiExists
                    });
                }
            }
        }

        /// <summary>
        /// Rows follow the order of the settlements list as passed in, numbered from 1.
        /// </summary>
        private void LoadOriginalSettlements()
        {
            var rowNum = 1;

            foreach (var item in _settlements)
            {
                // Whole days from the invoice date. TimeSpan.Days drops the partial day, so 30.5
                // days counts as 30.
                var daysDiff = (item.EffectiveDate - _document.DocDate).Days;

                _settlementItems.Add(new SettlementDisplayModel
                {
                    RowNumber = rowNum++,
                    SettlementId = item.Id,
                    PaymentType = item.SourceTypeId.GetDescription<InvoiceSettlementType>(),
                    PaymentDate = DateTimeHelper.ToPersianDate(item.EffectiveDate),
                    PaymentDateValue = item.EffectiveDate,
                    Amount = item.SettlementAmount,
                    DaysDiff = daysDiff,
                    Weight = item.SettlementAmount * daysDiff,
                    IsNewSuggestion = false,
                    IsFromExistingCalculation = false,
                    Status = InvoiceMaturityTexts.uiExists
                });
            }
        }

        /// <summary>
        /// Recomputes days and weight from the row's current amount and Gregorian date. Refresh
        /// repaints the grid because the list raises no change events.
        /// </summary>
        private void RecalculateItem(SettlementDisplayModel item)
        {
            // Example: 10,000 dated 30 days after the invoice gives 30 days and a weight of
            // 300,000. A date before the invoice gives negative days and a negative weight, which
            // pulls the average down.
            item.DaysDiff = (item.PaymentDateValue - _document.DocDate).Days;
            item.Weight = item.Amount * item.DaysDiff;
            gridView.Refresh();
        }

        /// <summary>
        /// Fills the summary boxes from the whole row list: fixed rows and suggestion rows alike.
        /// </summary>
        private void UpdateSummaryRow()
        {
            try
            {
                if (_isUpdatingGrid)
                    return;

                // The placeholder date is what RefreshCalculator checks to refuse saving an empty
                // calculation.
                if (!_settlementItems.Any())
                {
                    txtSuggestedDate.Text = InvoiceMaturityTexts.selectDatePlaceholder;
                    txtTotalAmount.Text = "0";
                    txtTotalWeight.Text = "0";
                    txtTargetDiff.Text = "0";
                    return;
                }

                // Both sums include the fixed rows and the suggestion rows, so the average
                // describes the whole schedule shown in the grid.
                var sumAmount = _settlementItems.Sum(x => x.Amount);
                var sumWeight = _settlementItems.Sum(x => x.Weight);
                // Average days = Σ(amount × days) / Σ amount. Example: 10,000 at 22 days and
                // 10,000 at 37 days give 590,000 / 20,000 = 29.5. A zero total amount throws here,
                // and the outer catch logs and reports it.
                var weightedAvg = sumWeight / sumAmount;

                // Rounded away from zero, so 30.5 becomes 31 where banker's rounding would give
                // 30.
                var finalMaturityDays = (int)Math.Round(weightedAvg, MidpointRounding.AwayFromZero);

                txtTotalAmount.Text = sumAmount.ToString("N0");

                // A date that overflows DateTime only replaces the date text, and the other
                // summary fields are still updated.
                try
                {
                    var docDate = _document.DocDate;
                    // Example: an invoice dated day D with a rounded average of 31 gives a
                    // suggested maturity date of D plus 31 days, shown in Persian form.
                    var maturityDate = docDate.AddDays(finalMaturityDays);
                    txtSuggestedDate.Text = DateTimeHelper.ToPersianDate(maturityDate);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex, InvoiceMaturityTexts.errDateCalculationError);
                    txtSuggestedDate.Text = InvoiceMaturityTexts.invalidDate;
                }

                // This box holds the weighted average in days with one decimal, not a total
                // weight. The save methods parse it back and floor it into MaturityDays. The
                // suggested date above uses the rounded value, so the two can differ by a day:
                // 29.5 is shown as date +30 but stored as 29 days.
                txtTotalWeight.Text = weightedAvg.ToString("N1");

                // The difference is refreshed only when a positive target has been set by a
                // suggestion. Otherwise the previous value stays.
                if (int.TryParse(txtTargetMaturity.Text, out int target) && target > 0)
                {
                    // Example: an average rounded to 31 against a target of 30 gives 1. A result
                    // of 37 against 30 gives 7 and turns red.
                    var diff = finalMaturityDays - target;
                    txtTargetDiff.Text = diff.ToString();

                    // Within 5 days of the target is shown green.
                    txtTargetDiff.ForeColor = Math.Abs(diff) <= 5 ? Color.Green : Color.Red;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, InvoiceMaturityTexts.errDateCalculationError);
                CustomMessageBox.Show(InvoiceMaturityTexts.annyErrorInDateCalculate + ex.Message, InvoiceMaturityTexts.caption_error);
            }
        }

        /// <summary>
        /// The largest amount one suggestion row may hold is the remaining invoice amount minus the
        /// other suggestion rows, never below zero. Example: remaining 50,000 with other
        /// suggestions of 30,000 allows 20,000. If the remaining text cannot be parsed, 0 is
        /// returned and every positive amount is rejected.
        /// </summary>
        private decimal GetMaxAllowedAmountForRow(SettlementDisplayModel currentItem)
        {
            // Reads the same N0 text written in LoadDocumentInfo, so the cap never changes while
            // the form is open.
            if (!decimal.TryParse(txtRemainingAmount.Text.Replace(",", ""), out decimal remainingAmount))
                return 0;

            // Fixed rows are not counted here, because the remaining amount already excludes the
            // original settlements.
            var otherItemsAmount = _settlementItems
                .Where(item => item.IsNewSuggestion && item != currentItem)
                .Sum(item => item.Amount);

            var maxAllowed = remainingAmount - otherItemsAmount;

            return maxAllowed < 0 ? 0 : maxAllowed;
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            // Both new and edit modes save through RefreshCalculator. Only the label of this
            // button differs between them.
            EventHandlerExtensions.RunSafe(async () => await RefreshCalculator());
        }

        private void btnApplySuggestion_Click(object sender, EventArgs e)
        {
            if (_isReadOnly)
                return;
            // In new mode the old suggestions are removed before the new ones are calculated.
            if (_isNewMode)
                ClearSuggestions();

            // The text was written with N0 in LoadDocumentInfo, so the group separators are
            // stripped before parsing.
            var remainingAmount = decimal.Parse(txtRemainingAmount.Text.Replace(",", ""));

            if (remainingAmount <= 0)
            {
                CustomMessageBox.Show(InvoiceMaturityTexts.noRemainingAmount, InvoiceMaturityTexts.caption_information);
                return;
            }

            var parameters = ShowSuggestionParametersDialog(remainingAmount);
            if (parameters == null) return;

            // The result's rows replace every current suggestion row. Its Difference and
            // IsAchievable values are not read on this path.
            var result = CalculateMaturitySuggestion(parameters);
            ApplyMaturitySuggestion(result);

            // ApplyMaturitySuggestion has already refreshed the summary without this target, so
            // the summary is refreshed again below to fill in the target difference.
            txtTargetMaturity.Text = parameters.TargetMaturityDays.ToString();

            UpdateSummaryRow();
        }

        private SuggestionParameters ShowSuggestionParametersDialog(decimal remainingAmount)
        {
            // The values are read inside the using block, before the dialog and its controls are
            // disposed.
            using (var dialog = new BaseForm())
            {
                dialog.Text = InvoiceMaturityTexts.asFormSuggestMaturityParams;
                dialog.Size = new Size(280, 300);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.FormBorderStyle = FormBorderStyle.Sizable;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;

                var lblTitle = new Label
                {
                    Text = $"{InvoiceMaturityTexts.amount} {InvoiceMaturityTexts.uiTotalSubmit}: {remainingAmount:N0} {Core.Dtos.AppSettingsHolder.GetCurrencyName()}",
                    Location = new Point(15, 15),
                    Size = new Size(250, 25),
                    Font = Session.FontBigBold
                };

                var lblDocCount = new Label { Text = InvoiceMaturityTexts.asNumberOfNewDoc, Location = new Point(25, 60), Size = new Size(140, 25) };
                // At least one instalment is always requested, which lets the split and the closed
                // form below divide by a non-empty total.
                var numDocCount = new NumericUpDown { Location = new Point(170, 60), Size = new Size(60, 25), Minimum = 1, Maximum = 20, Value = 1 };

                var lblInterval = new Label { Text = InvoiceMaturityTexts.uiInterval, Location = new Point(25, 100), Size = new Size(140, 25) };
                var numInterval = new NumericUpDown { Location = new Point(170, 100), Size = new Size(60, 25), Minimum = 1, Maximum = 90, Value = 15 };

                var lblTarget = new Label { Text = InvoiceMaturityTexts.uiTargetMaturity, Location = new Point(25, 140), Size = new Size(140, 25) };
                // The default target from settings must lie between 1 and 1825, because
                // NumericUpDown throws when Value is set outside Minimum and Maximum.
                var numTarget = new NumericUpDown { Location = new Point(170, 140), Size = new Size(60, 25), Minimum = 1, Maximum = 1825, Value = Core.Dtos.AppSettingsHolder.CurrentSettings.DefaultSettellmentDays };


                var btnOK = new Button { Text = InvoiceMaturityTexts.uiApply, Location = new Point(40, 205), Size = new Size(90, 30), DialogResult = DialogResult.OK };
                var btnCancel = new Button { Text = InvoiceMaturityTexts.uiCancel, Location = new Point(150, 205), Size = new Size(90, 30), DialogResult = DialogResult.Cancel };

                dialog.Controls.AddRange(new Control[] { lblTitle, lblDocCount, numDocCount, lblInterval, numInterval, lblTarget, numTarget, btnOK, btnCancel });

                // Returns null when the dialog is cancelled, which ends the suggestion.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // NumericUpDown.Value is a decimal, and it is cast to int for the day and
                    // count arithmetic.
                    return new SuggestionParameters
                    {
                        NewDocumentCount = (int)numDocCount.Value,
                        IntervalDays = (int)numInterval.Value,
                        TargetMaturityDays = (int)numTarget.Value,
                        RemainingAmount = remainingAmount
                    };
                }

                return null;
            }
        }

        private MaturitySuggestionResult CalculateMaturitySuggestion(SuggestionParameters parameters)
        {
            var result = new MaturitySuggestionResult();
            // Fixed rows keep their dates and amounts. Only the new instalments are placed to
            // reach the target.
            var existingItems = _settlementItems.Where(x => !x.IsNewSuggestion).ToList();

            var currentSumAmount = existingItems.Sum(x => x.Amount);
            var currentSumWeight = existingItems.Sum(x => x.Weight);
            // Example: fixed rows of 70,000 plus a remaining 50,000 give 120,000. The target
            // average is measured over this full amount.
            var totalAmount = currentSumAmount + parameters.RemainingAmount;

            // Example: 50,000 over 2 instalments gives 25,000 and 25,000.
            var amounts = DivideAmountEvenly(parameters.RemainingAmount, parameters.NewDocumentCount);

            // Closed form for the first instalment's day offset. The target requires T × (existing
            // amount + remaining) = existing weight + Σ amount[i] × (start + i × interval), and
            // this solves that for start. Example: no existing rows, remaining 20,000 split into
            // 10,000 and 10,000, interval 15 and target 30 give (600,000 − 0 − 15 × 10,000) /
            // 20,000 = 22.5. The cast at 762 truncates this to 22, so the rows fall on days 22 and
            // 37, with an average of 29.5.
            decimal calculatedDays = ((decimal)parameters.TargetMaturityDays * totalAmount - currentSumWeight - parameters.IntervalDays * amounts.Select((t, i) => t * i).Sum()) / amounts.Sum();

            // A negative start cannot be used because GenerateSuggestions clamps days at zero.
            // Instead, every start day from 0 to target + 29 is tried, and the one whose overall
            // average lands closest to the target is kept. OrderBy is stable, so on a tie the
            // smallest start day wins.
            if (calculatedDays < 0)
            {
                // Example: with a target of 30, start days 0 to 59 are each turned into a
                // schedule, and the schedule whose overall average is nearest 30 is kept.
                var bestOption = Enumerable.Range(0, parameters.TargetMaturityDays + 30)
                    .Select(day => new { Day = day, Docs = GenerateSuggestions(amounts, parameters.IntervalDays, day) })
                    .Select(x => new { x.Day, x.Docs, Avg = (currentSumWeight + x.Docs.Sum(d => d.Weight)) / totalAmount })
                    .OrderBy(x => Math.Abs(x.Avg - parameters.TargetMaturityDays))
                    .First();

                result.NewSuggestedItems = bestOption.Docs;
                result.FinalAverageDays = bestOption.Avg;
            }
            else
            {
                // The cast truncates the start day, so the achieved average can fall below the
                // target by up to one day times the share of the new amounts.
                result.NewSuggestedItems = GenerateSuggestions(amounts, parameters.IntervalDays, (int)calculatedDays);
                result.FinalAverageDays = (currentSumWeight + result.NewSuggestedItems.Sum(d => d.Weight)) / totalAmount;
            }

            // Example: an average of 29.5 against a target of 30 gives −0.5, which rounds to 0.
            result.Difference = (int)Math.Round(result.FinalAverageDays - parameters.TargetMaturityDays);
            // The suggestion counts as reachable within 3 days. Math.Round here rounds halves to
            // even, so a difference of −0.5 becomes 0.
            result.IsAchievable = Math.Abs(result.Difference) <= 3;

            return result;
        }

        private decimal[] DivideAmountEvenly(decimal totalAmount, int count)
        {
            // A single instalment takes the whole amount unchanged, with no rounding to thousands.
            if (count == 1) return new[] { totalAmount };

            // Every row after the first gets the per-row share rounded down to a whole thousand,
            // and the first row absorbs the remainder, so the amounts always add up to the total.
            // Example: 100,000 over 3 rows gives 34,000, 33,000 and 33,000. If the share is under
            // 1,000, the first row takes everything and the others are zero.
            var units = Math.Floor(totalAmount / count / 1000) * 1000;
            var amounts = new decimal[count];

            // The first row takes whatever the rounded shares leave over. Example: 50,500 over 2
            // gives a share of 25,000, so the first row is 25,500.
            amounts[0] = totalAmount - units * (count - 1);

            for (int i = 1; i < count; i++)
            {
                amounts[i] = units;
            }

            return amounts;
        }

        /// <summary>
        /// Row i falls on day startDays + i × intervalDays. Example: start 22, interval 15 and two
        /// rows of 10,000 give days 22 and 37, with weights 220,000 and 370,000.
        /// </summary>
        private List<NewSettlementSuggestion> GenerateSuggestions(decimal[] amounts, int intervalDays, int startDays)
        {
            var suggestions = new List<NewSettlementSuggestion>();

            for (int i = 0; i < amounts.Length; i++)
            {
                // Clamped at zero so no suggested payment falls before the invoice date.
                var calculatedDays = Math.Max(0, startDays + (i * intervalDays));
                suggestions.Add(new NewSettlementSuggestion
                {
                    Index = i + 1,
                    PaymentDate = _document.DocDate.AddDays(calculatedDays),
                    Amount = amounts[i],
                    DaysDiff = calculatedDays,
                    Weight = amounts[i] * calculatedDays
                });
            }

            return suggestions;
        }

        private void ApplyMaturitySuggestion(MaturitySuggestionResult result)
        {
            // Both branches remove every suggestion row, including suggestion rows loaded from a
            // saved calculation.
            if (_isNewMode)
            {
                _settlementItems.RemoveAll(x => x.IsNewSuggestion);
            }
            else
            {
                var newSuggestions = _settlementItems.Where(x => x.IsNewSuggestion).ToList();
                foreach (var item in newSuggestions)
                {
                    _settlementItems.Remove(item);
                }
            }

            // New rows carry the enum name of TaxMaturityCalculation as their type.
            var newTypeString = InvoiceSettlementType.TaxMaturityCalculation.GetName();

            // New rows are numbered after the highest remaining row number.
            var nextRowNum = _settlementItems.Any() ? _settlementItems.Max(x => x.RowNumber) : 0;

            // Example: fixed rows numbered 1 to 3 give the new suggestions numbers 4 and 5.
            foreach (var suggestion in result.NewSuggestedItems)
            {
                nextRowNum++;
                // Suggestion rows get SettlementId 0 and no detail id. On save, IsNewSuggestion
                // maps them to a null settlement id.
                _settlementItems.Add(new SettlementDisplayModel
                {
                    RowNumber = nextRowNum,
                    MaturityDetailId = null, // NEW
                    SettlementId = 0,
                    PaymentType = newTypeString,
                    PaymentDate = DateTimeHelper.ToPersianDate(suggestion.PaymentDate),
                    PaymentDateValue = suggestion.PaymentDate,
                    Amount = suggestion.Amount,
                    DaysDiff = suggestion.DaysDiff,
                    Weight = suggestion.Weight,
                    IsNewSuggestion = true,
                    IsFromExistingCalculation = !_isNewMode,
                    Status = InvoiceMaturityTexts.uiNew
                });
            }

            // Setting null first forces the BindingSource to re-read the list. A plain List<T>
            // raises no change notifications, so rows added or removed would otherwise not show.
            _bindingSource.DataSource = null;
            _bindingSource.DataSource = _settlementItems;
            UpdateSummaryRow();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (_isReadOnly)
                return;
            // Only suggestion rows are removed, and the target is reset. Fixed rows and the
            // remaining amount are untouched.
            ClearSuggestions();
        }

        /// <summary>
        /// UpdateSummaryRow runs before the target is cleared, so the difference it computes is
        /// then overwritten with "0".
        /// </summary>
        private void ClearSuggestions()
        {
            // In edit mode this also drops suggestion rows that were loaded from the saved
            // calculation. A save after that deletes them from the database, because the update
            // rewrites every detail row.
            if (!_isNewMode)
            {
                var newSuggestions = _settlementItems.Where(x => x.IsNewSuggestion).ToList();
                foreach (var item in newSuggestions)
                {
                    _settlementItems.Remove(item);
                }
            }
            else
            {
                _settlementItems.RemoveAll(x => x.IsNewSuggestion);
            }

            _bindingSource.DataSource = null;
            _bindingSource.DataSource = _settlementItems;
            UpdateSummaryRow();

            txtTargetMaturity.Text = string.Empty;
            txtTargetDiff.Text = "0";
        }

        private async Task RefreshCalculator()
        {
            if (_isReadOnly)
                return;
            // An empty list is stopped here, before UpdateSummaryRow would write its placeholder
            // values.
            if (!_settlementItems.Any())
            {
                CustomMessageBox.Show(InvoiceMaturityTexts.noDateTob, InvoiceMaturityTexts.caption_information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Brings txtSuggestedDate and txtTotalWeight up to date with the grid, because the
            // check below and the save methods read these text boxes.
            UpdateSummaryRow();
            
            // Validation
            if (string.IsNullOrEmpty(txtSuggestedDate.Text) || txtSuggestedDate.Text == InvoiceMaturityTexts.selectDatePlaceholder)
            {
                CustomMessageBox.Show(InvoiceMaturityTexts.pbSelectSuggestion, InvoiceMaturityTexts.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }


            // Execute with lock button
            await ButtonHelper.RunFullLockAsync(btnCalculate,
                async () => await ApplyToDatabaseAsync()
            );



        }

        /// <summary>
        /// Deactivation, the calculation, its details and the invoice update all share one
        /// transaction. Any failure rolls all of them back, and the form stays open.
        /// </summary>
        private async Task<bool> ApplyToDatabaseAsync()
        {
            // One context and one transaction cover every write. Disposing the context at the end
            // of the using releases its tracked entities.
            using (var context = _dbContextFactory.CreateDbContext())
            {
                // Start transaction
                IDbContextTransaction transaction = await context.Database.BeginTransactionAsync();

                try
                {
                    if (_isNewMode)
                    {
                        await CreateNewCalculationInTransactionAsync(context);
                    }
                    else
                    {
                        await UpdateExistingCalculationInTransactionAsync(context);
                    }

                    await UpdateInvoiceStatisticsInTransactionAsync(context);

                    // Flushes what the mode methods and the invoice update staged: the
                    // deactivations, the details, the tracked calculation changes, and the
                    // invoice. In new mode the calculation row itself was already flushed inside
                    // the same transaction.
                    await context.SaveChangesAsync();

                    // Commit transaction
                    await transaction.CommitAsync();

                    // The message and the close run only after the commit has succeeded, so an OK
                    // result always means the data is stored.
                    CustomMessageBox.Show(_isNewMode ? InvoiceMaturityTexts.suNewMaturityCalculationSaved : InvoiceMaturityTexts.ssccChangesSaved, InvoiceMaturityTexts.caption_done);

                    // OK tells the caller that a calculation was saved.
                    DialogResult = DialogResult.OK;
                    Close();
                    return true;
                }
                catch (DbUpdateException ex)
                {
                    // Constraint violations are rolled back and reported through the rule table
                    // below. The form stays open, so the user can change the rows and try again.
                    await transaction.RollbackAsync();


                    // Database constraint names are mapped to user messages. The log line carries
                    // the invoice id, mode, calculation id, average and total.
                    DbExceptionHelper.Handle(
                        ex,
                        rules: new[]
                        {
                            DbConstraintRuleBuilder.For(
                                "AddColumn_InvMmCal",
                                InvoiceMaturityTexts.deCalculationOverlap,
                                InvoiceMaturityTexts.ddmInvoiceMaturityCalculationOverlap),
                            DbConstraintRuleBuilder.For(
                                "StartDate_UQ",
                                InvoiceMaturityTexts.deInvoiceIntervalDuplicate,
                                InvoiceMaturityTexts.ddInvoiceMaturityCalculationOverlap),
                            DbConstraintRuleBuilder.For(
                                "StartDate_Unique",
                                InvoiceMaturityTexts.deInvoiceIntervalDuplicate,
                                InvoiceMaturityTexts.ddInvoiceMaturityCalculationOverlap),
                            DbConstraintRuleBuilder.For(
                                "CO_AsInvMmCals_DocumentType_[DocumentNo]_[FiscalYearId]",
                                InvoiceMaturityTexts.deDocumentNumberDuplicate,
                                InvoiceMaturityTexts.ddInvoiceNumberDuplicate),
                            DbConstraintRuleBuilder.For(
                                "AsInvMmCals_DocumentType_[DocumentDate]",
                                InvoiceMaturityTexts.deDocumentDateDuplicate,
                                InvoiceMaturityTexts.ddMaximumDocumentDateInFiscalYear)
                        },
                        logContext: string.Format(
                            InvoiceMaturityTexts.ddmInvoiceMaturityCalculationSaveDatabaseLog,
                            _document.Id,
                            _isNewMode,
                            _existingCalculation?.Id,
                            txtTotalWeight.Text,
                            txtTotalAmount.Text));

                    return false;
                }
                catch (Exception ex)
                {
                    // Any other failure, including the not-found exceptions thrown by the helper
                    // methods, is rolled back and shown with its message.
                    if (transaction != null)
                        await transaction.RollbackAsync();

                    AppLogger.LogError(ex, string.Format(
                        InvoiceMaturityTexts.deInvoiceMaturityCalculationSaveDatabaseLog,
                        _document.Id,
                        _isNewMode));

                    CustomMessageBox.Show(
                        $"{InvoiceMaturityTexts.ddInvoiceMaturityCalculationConnectionIssue}{ex.Message}",
                        InvoiceMaturityTexts.caption_error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return false;
                }
                finally
                {
                    if (transaction != null)
                    {
                        // The transaction is disposed here, and the context is disposed by the
                        // surrounding using.
                        await transaction.DisposeAsync();
                    }
                }

            }
        }

        /// <summary>
        /// Leaves exactly one active calculation for the invoice: every active one is switched off,
        /// then the new row is added as active.
        /// </summary>
        private async Task CreateNewCalculationInTransactionAsync(DBContext context)
        {
            // Earlier active calculations for this invoice are switched off, so the one created
            // below is the only active one.
            var activeMaturity = await context.InvoiceMaturityCalculations
                .Where(m => m.InvoiceId == _document.Id && m.IsActive)
                .ToListAsync();

            foreach (var activeItem in activeMaturity)
            {
                activeItem.IsActive = false;
                activeItem.UpdateServerDateTime = DateTime.Now;
                activeItem.UpdatedBy = Session.Current.UserId;
            }

            // The total covers fixed rows and suggestion rows, matching the sum used for the
            // average in UpdateSummaryRow.
            var totalAmount = _settlementItems.Sum(x => x.Amount);

            // The maturity date and days come from the summary text boxes that RefreshCalculator
            // refreshed just before the save. DocDate records when the calculation was made, not
            // the invoice date.
            var maturity = new InvoiceMaturityCalculations
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
                InvoiceId = _document.Id,
                DocDate = DateTime.Now,
                MaturityDate = txtSuggestedDate.Text.ToGregorianDate(),
                MaturityDays = (int)Math.Floor(decimal.Parse(txtTotalWeight.Text)),
                TotalAmount = totalAmount,
                IsActive = true,
                InsertedBy = Session.Current.UserId
            };

            context.InvoiceMaturityCalculations.Add(maturity);

            // Saved inside the open transaction so the new calculation gets its generated Id
            // before the detail rows reference it. A rollback still undoes it.
            await context.SaveChangesAsync();

            // Every grid row becomes a detail row. Suggestion rows are stored with a null
            // settlement id, which is what marks them as suggestions again when they are loaded
            // for editing.
            foreach (var item in _settlementItems)
            {
                var detail = new InvoiceMaturityDetails
                {
                    InvoiceMaturityCalculationId = maturity.Id,
                    InvoiceSettlementId = item.IsNewSuggestion ? (long?)null : item.SettlementId,
                    SourceTypeId = ConvertPaymentTypeToId(item.PaymentType),
                    EffectiveDate = item.PaymentDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.Weight
                };

                context.Set<InvoiceMaturityDetails>().Add(detail);
            }
        }

        /// <summary>
        /// Mirrors the create path but rewrites the tracked calculation in place, keeping its Id,
        /// instead of inserting a new one.
        /// </summary>
        private async Task UpdateExistingCalculationInTransactionAsync(DBContext context)
        {
            // The calculation being edited is left out here because it is re-activated at 1092.
            var activeMaturity = await context.InvoiceMaturityCalculations
                .Where(m => m.InvoiceId == _document.Id
                    && m.IsActive
                    && m.Id != _existingCalculation.Id)
                .ToListAsync();

            foreach (var maturity in activeMaturity)
            {
                maturity.IsActive = false;
                maturity.UpdateServerDateTime = DateTime.Now;
                maturity.UpdatedBy = Session.Current.UserId;
            }

            // حالا آبجکت رو از Context ردیابی شده می‌خونیم
            var trackedCalculation = await context.InvoiceMaturityCalculations
                .FirstOrDefaultAsync(x => x.Id == _existingCalculation.Id);

            // Thrown inside the transaction, so the generic catch in ApplyToDatabaseAsync rolls it
            // back and shows the message.
            if (trackedCalculation == null)
                throw new Exception(InvoiceMaturityTexts.srcrInvoiceMaturityCalculationNotFound);

            // مستقیم روی آبجکت ردیابی شده اصلاح می‌کنیم
            var totalAmount = _settlementItems.Sum(x => x.Amount);

            // The same summary texts as in the create path, so a new calculation and an edited one
            // derive their dates and days the same way.
            trackedCalculation.MaturityDate = DateTimeHelper.ToGregorianDate(txtSuggestedDate.Text);
            trackedCalculation.MaturityDays = (int)Math.Floor(decimal.Parse(txtTotalWeight.Text));
            trackedCalculation.TotalAmount = totalAmount;
            trackedCalculation.UpdateServerDateTime = DateTime.Now;
            trackedCalculation.UpdatedBy = Session.Current.UserId;
            trackedCalculation.IsActive = true;

            // حذف جزئیات قبلی
            var existingDetails = context.InvoiceMaturityDetails
                .Where(d => d.InvoiceMaturityCalculationId == trackedCalculation.Id);
            // Old detail rows are deleted and every current grid row is inserted as a new entity,
            // so detail Ids change on each save of an edit.
            context.InvoiceMaturityDetails.RemoveRange(existingDetails);

            foreach (var item in _settlementItems)
            {
                var detail = new InvoiceMaturityDetails
                {
                    InvoiceMaturityCalculationId = trackedCalculation.Id,
                    InvoiceSettlementId = item.IsNewSuggestion ? (long?)null : item.SettlementId,
                    SourceTypeId = ConvertPaymentTypeToId(item.PaymentType),
                    EffectiveDate = item.PaymentDateValue,
                    Amount = item.Amount,
                    DaysDifference = item.DaysDiff,
                    WeightedDays = item.Weight
                };

                context.InvoiceMaturityDetails.Add(detail);
            }
        }

        private async Task UpdateInvoiceStatisticsInTransactionAsync(DBContext context)
        {
            // Loaded by Id into this transaction's context so that its changes are committed
            // together with the calculation.
            var invoice = await context.Invoices.FirstOrDefaultAsync(i => i.Id == _document.Id);

            if (invoice == null)
                throw new Exception(InvoiceMaturityTexts.asInvoiceRecordNotFoundInDB);

            // Example: the summary text "29.5" floors to 29 days.
            if (decimal.TryParse(txtTotalWeight.Text, out decimal value))
            {
                // Floors the same one-decimal average as the calculation row, so the invoice and
                // its active calculation store the same MaturityDays.
                invoice.MaturityDays = (int)Math.Floor(value);
            }
            else
            {
                throw new Exception(InvoiceMaturityTexts.aasnonValueForMaturityDays);
            }


            // The invoice takes its timestamp from the database server, while the calculation rows
            // above use the local DateTime.Now.
            invoice.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
            // The user comes from the current session, the same source used for InsertedBy and
            // UpdatedBy on the calculations.
            invoice.UpdatedBy = Session.Current.UserId;
        }

        /// <summary>
        /// An empty type, or one that matches no description, is stored as TaxMaturityCalculation.
        /// </summary>
        private long ConvertPaymentTypeToId(string paymentTypeString)
        {
            if (string.IsNullOrEmpty(paymentTypeString))
                return (long)InvoiceSettlementType.TaxMaturityCalculation;

            return (long)(AppEnumHelper.FromDescription<InvoiceSettlementType>(paymentTypeString) ?? InvoiceSettlementType.TaxMaturityCalculation);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the component container is disposed here. The controls added to the form are
            // disposed by the base class through its Controls collection.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. BeginInit/EndInit around the grid and
        /// SuspendLayout/ResumeLayout around the whole form keep the grid and the form from laying
        /// out repeatedly while their properties are set. The grid's columns are not defined here;
        /// InitializeGridView adds them at startup.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            txtDocDate = new TextBox();
            gridView = new DataGridViewTotals();
            txtTotalAmount = new TextBox();
            txtSuggestedDate = new TextBox();
            txtTotalWeight = new TextBox();
            btnCalculate = new Button();
            lblDocDate = new Label();
            lblTotalWeight = new Label();
            lblSuggestedDate = new Label();
            lblTotalAmount = new Label();
            txtTargetMaturity = new TextBox();
            txtTargetDiff = new TextBox();
            txtRemainingAmount = new TextBox();
            btnApplySuggestion = new Button();
            btnRefresh = new Button();
            lblRemainingAmount = new Label();
            txtSumAmount = new TextBox();
            lblSumAmount = new Label();
            lblTargetMaturity = new Label();
            lblTargetDiff = new Label();
            lblDocNo = new Label();
            txtDocNo = new TextBox();
            lblCalcInfo = new Label();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            SuspendLayout();

            txtDocDate.BackColor = SystemColors.Control;
            txtDocDate.BorderStyle = BorderStyle.None;
            txtDocDate.Font = new Font("Tahoma", 9.2F);
            txtDocDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtDocDate.Location = new Point(112, 15);
            txtDocDate.Name = "txtDocDate";
            txtDocDate.ReadOnly = true;
            txtDocDate.Size = new Size(74, 22);
            txtDocDate.TabIndex = 0;

            gridView.AllowUserToOrderColumns = true;
            gridView.BackgroundColor = Color.FromArgb(127, 179, 201);
            gridView.BorderStyle = BorderStyle.None;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeaderStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            columnHeaderStyle.ForeColor = Color.White;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            gridView.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            gridView.ColumnHeadersHeight = 32;
            gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = Color.FromArgb(232, 240, 242);
            cellStyle.Font = new Font("Tahoma", 9.2F);
            cellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            cellStyle.SelectionBackColor = Color.SteelBlue;
            cellStyle.SelectionForeColor = Color.White;
            cellStyle.WrapMode = DataGridViewTriState.False;
            gridView.DefaultCellStyle = cellStyle;
            gridView.EnableHeadersVisualStyles = false;
            gridView.Font = new Font("Tahoma", 9.2F);
            gridView.Location = new Point(34, 73);
            gridView.Name = "gridView";
            gridView.RightToLeft = RightToLeft.Yes;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeaderStyle.Font = new Font("Tahoma", 9.2F);
            rowHeaderStyle.ForeColor = Color.White;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            gridView.RowHeadersDefaultCellStyle = rowHeaderStyle;
            gridView.RowHeadersWidth = 20;
            gridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gridView.Size = new Size(734, 277);
            gridView.TabIndex = 5;
            gridView.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            gridView.TotalRowFont = new Font("Tahoma", 9.2F);
            gridView.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            gridView.TotalRowHeight = 25;

            txtTotalAmount.BackColor = SystemColors.Control;
            txtTotalAmount.BorderStyle = BorderStyle.None;
            txtTotalAmount.Font = new Font("Tahoma", 9.2F);
            txtTotalAmount.ForeColor = Color.FromArgb(26, 46, 53);
            txtTotalAmount.Location = new Point(112, 386);
            txtTotalAmount.Name = "txtTotalAmount";
            txtTotalAmount.ReadOnly = true;
            txtTotalAmount.Size = new Size(100, 22);
            txtTotalAmount.TabIndex = 8;

            txtSuggestedDate.BackColor = SystemColors.Control;
            txtSuggestedDate.BorderStyle = BorderStyle.None;
            txtSuggestedDate.Font = new Font("Tahoma", 9.2F);
            txtSuggestedDate.ForeColor = Color.FromArgb(26, 46, 53);
            txtSuggestedDate.Location = new Point(112, 356);
            txtSuggestedDate.Name = "txtSuggestedDate";
            txtSuggestedDate.ReadOnly = true;
            txtSuggestedDate.Size = new Size(100, 22);
            txtSuggestedDate.TabIndex = 6;

            txtTotalWeight.BackColor = SystemColors.Control;
            txtTotalWeight.BorderStyle = BorderStyle.None;
            txtTotalWeight.Font = new Font("Tahoma", 9.2F);
            txtTotalWeight.ForeColor = Color.FromArgb(26, 46, 53);
            txtTotalWeight.Location = new Point(311, 356);
            txtTotalWeight.Name = "txtTotalWeight";
            txtTotalWeight.ReadOnly = true;
            txtTotalWeight.Size = new Size(100, 22);
            txtTotalWeight.TabIndex = 14;

            btnCalculate.BackColor = Color.FromArgb(127, 179, 201);
            btnCalculate.FlatAppearance.BorderSize = 0;
            btnCalculate.FlatStyle = FlatStyle.Flat;
            btnCalculate.Font = new Font("Tahoma", 9.2F);
            btnCalculate.ForeColor = Color.FromArgb(26, 46, 53);
            btnCalculate.Location = new Point(647, 404);
            btnCalculate.Name = "btnCalculate";
            btnCalculate.Size = new Size(121, 27);
            btnCalculate.TabIndex = 15;
            btnCalculate.Text = "Calculate";
            btnCalculate.UseVisualStyleBackColor = false;

            lblDocDate.AutoSize = true;
            lblDocDate.BackColor = Color.Transparent;
            lblDocDate.Font = new Font("Tahoma", 9.2F);
            lblDocDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblDocDate.Location = new Point(38, 15);
            lblDocDate.Name = "lblDocDate";
            lblDocDate.Size = new Size(68, 16);
            lblDocDate.TabIndex = 16;
            lblDocDate.Text = "Date";
            lblDocDate.TextAlign = ContentAlignment.TopRight;

            lblTotalWeight.AutoSize = true;
            lblTotalWeight.BackColor = Color.Transparent;
            lblTotalWeight.Font = new Font("Tahoma", 9.2F);
            lblTotalWeight.ForeColor = Color.FromArgb(26, 46, 53);
            lblTotalWeight.Location = new Point(255, 356);
            lblTotalWeight.Name = "lblTotalWeight";
            lblTotalWeight.Size = new Size(50, 16);
            lblTotalWeight.TabIndex = 17;
            lblTotalWeight.Text = "Average";
            lblTotalWeight.TextAlign = ContentAlignment.TopRight;

            lblSuggestedDate.AutoSize = true;
            lblSuggestedDate.BackColor = Color.Transparent;
            lblSuggestedDate.Font = new Font("Tahoma", 9.2F);
            lblSuggestedDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblSuggestedDate.Location = new Point(45, 356);
            lblSuggestedDate.Name = "lblSuggestedDate";
            lblSuggestedDate.Size = new Size(61, 16);
            lblSuggestedDate.TabIndex = 19;
            lblSuggestedDate.Text = "Maturity";
            lblSuggestedDate.TextAlign = ContentAlignment.TopRight;

            lblTotalAmount.AutoSize = true;
            lblTotalAmount.BackColor = Color.Transparent;
            lblTotalAmount.Font = new Font("Tahoma", 9.2F);
            lblTotalAmount.ForeColor = Color.FromArgb(26, 46, 53);
            lblTotalAmount.Location = new Point(51, 386);
            lblTotalAmount.Name = "lblTotalAmount";
            lblTotalAmount.Size = new Size(55, 16);
            lblTotalAmount.TabIndex = 21;
            lblTotalAmount.Text = "Total";
            lblTotalAmount.TextAlign = ContentAlignment.TopRight;

            txtTargetMaturity.BackColor = SystemColors.Control;
            txtTargetMaturity.BorderStyle = BorderStyle.None;
            txtTargetMaturity.Font = new Font("Tahoma", 9.2F);
            txtTargetMaturity.ForeColor = Color.FromArgb(26, 46, 53);
            txtTargetMaturity.Location = new Point(694, 15);
            txtTargetMaturity.Name = "txtTargetMaturity";
            txtTargetMaturity.ReadOnly = true;
            txtTargetMaturity.Size = new Size(74, 22);
            txtTargetMaturity.TabIndex = 23;

            txtTargetDiff.BackColor = SystemColors.Control;
            txtTargetDiff.BorderStyle = BorderStyle.None;
            txtTargetDiff.Font = new Font("Tahoma", 9.2F);
            txtTargetDiff.ForeColor = Color.FromArgb(26, 46, 53);
            txtTargetDiff.Location = new Point(694, 45);
            txtTargetDiff.Name = "txtTargetDiff";
            txtTargetDiff.ReadOnly = true;
            txtTargetDiff.Size = new Size(74, 22);
            txtTargetDiff.TabIndex = 24;

            txtRemainingAmount.BackColor = SystemColors.Control;
            txtRemainingAmount.BorderStyle = BorderStyle.None;
            txtRemainingAmount.Font = new Font("Tahoma", 9.2F);
            txtRemainingAmount.ForeColor = Color.FromArgb(26, 46, 53);
            txtRemainingAmount.Location = new Point(388, 45);
            txtRemainingAmount.Name = "txtRemainingAmount";
            txtRemainingAmount.ReadOnly = true;
            txtRemainingAmount.Size = new Size(100, 22);
            txtRemainingAmount.TabIndex = 25;

            btnApplySuggestion.BackColor = Color.Transparent;
            btnApplySuggestion.BackgroundImage = Properties.Resources.Add24x24;
            btnApplySuggestion.BackgroundImageLayout = ImageLayout.None;
            btnApplySuggestion.FlatAppearance.BorderSize = 0;
            btnApplySuggestion.FlatStyle = FlatStyle.Flat;
            btnApplySuggestion.Font = new Font("Tahoma", 9.2F);
            btnApplySuggestion.ForeColor = Color.FromArgb(26, 46, 53);
            btnApplySuggestion.Location = new Point(500, 353);
            btnApplySuggestion.Name = "btnApplySuggestion";
            btnApplySuggestion.RightToLeft = RightToLeft.No;
            btnApplySuggestion.Size = new Size(160, 27);
            btnApplySuggestion.TabIndex = 27;
            btnApplySuggestion.Text = "Suggest";
            btnApplySuggestion.TextAlign = ContentAlignment.MiddleRight;
            btnApplySuggestion.UseVisualStyleBackColor = false;

            btnRefresh.BackColor = Color.Transparent;
            btnRefresh.BackgroundImage = Properties.Resources.Refresh24x24;
            btnRefresh.BackgroundImageLayout = ImageLayout.None;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font("Tahoma", 9.2F);
            btnRefresh.ForeColor = Color.FromArgb(26, 46, 53);
            btnRefresh.Location = new Point(666, 353);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.RightToLeft = RightToLeft.No;
            btnRefresh.Size = new Size(102, 27);
            btnRefresh.TabIndex = 28;
            btnRefresh.Text = "Refresh";
            btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            btnRefresh.UseVisualStyleBackColor = false;

            lblRemainingAmount.AutoSize = true;
            lblRemainingAmount.BackColor = Color.Transparent;
            lblRemainingAmount.Font = new Font("Tahoma", 9.2F);
            lblRemainingAmount.ForeColor = Color.FromArgb(26, 46, 53);
            lblRemainingAmount.Location = new Point(264, 45);
            lblRemainingAmount.Name = "lblRemainingAmount";
            lblRemainingAmount.Size = new Size(118, 16);
            lblRemainingAmount.TabIndex = 29;
            lblRemainingAmount.Text = "Remaining amount";
            lblRemainingAmount.TextAlign = ContentAlignment.TopRight;

            txtSumAmount.BackColor = SystemColors.Control;
            txtSumAmount.BorderStyle = BorderStyle.None;
            txtSumAmount.Font = new Font("Tahoma", 9.2F);
            txtSumAmount.ForeColor = Color.FromArgb(26, 46, 53);
            txtSumAmount.Location = new Point(388, 15);
            txtSumAmount.Name = "txtSumAmount";
            txtSumAmount.ReadOnly = true;
            txtSumAmount.Size = new Size(100, 22);
            txtSumAmount.TabIndex = 30;

            lblSumAmount.AutoSize = true;
            lblSumAmount.BackColor = Color.Transparent;
            lblSumAmount.Font = new Font("Tahoma", 9.2F);
            lblSumAmount.ForeColor = Color.FromArgb(26, 46, 53);
            lblSumAmount.Location = new Point(265, 15);
            lblSumAmount.Name = "lblSumAmount";
            lblSumAmount.Size = new Size(119, 16);
            lblSumAmount.TabIndex = 31;
            lblSumAmount.Text = "Settled amount";
            lblSumAmount.TextAlign = ContentAlignment.TopRight;

            lblTargetMaturity.AutoSize = true;
            lblTargetMaturity.BackColor = Color.Transparent;
            lblTargetMaturity.Font = new Font("Tahoma", 9.2F);
            lblTargetMaturity.ForeColor = Color.FromArgb(26, 46, 53);
            lblTargetMaturity.Location = new Point(578, 15);
            lblTargetMaturity.Name = "lblTargetMaturity";
            lblTargetMaturity.Size = new Size(110, 16);
            lblTargetMaturity.TabIndex = 32;
            lblTargetMaturity.Text = "Target maturity";
            lblTargetMaturity.TextAlign = ContentAlignment.TopRight;

            lblTargetDiff.AutoSize = true;
            lblTargetDiff.BackColor = Color.Transparent;
            lblTargetDiff.Font = new Font("Tahoma", 9.2F);
            lblTargetDiff.ForeColor = Color.FromArgb(26, 46, 53);
            lblTargetDiff.Location = new Point(568, 45);
            lblTargetDiff.Name = "lblTargetDiff";
            lblTargetDiff.Size = new Size(120, 16);
            lblTargetDiff.TabIndex = 33;
            lblTargetDiff.Text = "Target difference";
            lblTargetDiff.TextAlign = ContentAlignment.TopRight;

            lblDocNo.AutoSize = true;
            lblDocNo.BackColor = Color.Transparent;
            lblDocNo.Font = new Font("Tahoma", 9.2F);
            lblDocNo.ForeColor = Color.FromArgb(26, 46, 53);
            lblDocNo.Location = new Point(28, 45);
            lblDocNo.Name = "lblDocNo";
            lblDocNo.Size = new Size(78, 16);
            lblDocNo.TabIndex = 35;
            lblDocNo.Text = "Number";
            lblDocNo.TextAlign = ContentAlignment.TopRight;

            txtDocNo.BackColor = SystemColors.Control;
            txtDocNo.BorderStyle = BorderStyle.None;
            txtDocNo.Font = new Font("Tahoma", 9.2F);
            txtDocNo.ForeColor = Color.FromArgb(26, 46, 53);
            txtDocNo.Location = new Point(112, 45);
            txtDocNo.Name = "txtDocNo";
            txtDocNo.ReadOnly = true;
            txtDocNo.Size = new Size(74, 22);
            txtDocNo.TabIndex = 34;

            lblCalcInfo.AutoSize = true;
            lblCalcInfo.BackColor = Color.Transparent;
            lblCalcInfo.Font = new Font("Tahoma", 9.2F);
            lblCalcInfo.ForeColor = Color.FromArgb(26, 46, 53);
            lblCalcInfo.Location = new Point(51, 415);
            lblCalcInfo.Name = "lblCalcInfo";
            lblCalcInfo.Size = new Size(97, 16);
            lblCalcInfo.TabIndex = 36;
            lblCalcInfo.Text = "Calculation info";

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(800, 450);
            Controls.Add(lblCalcInfo);
            Controls.Add(lblDocNo);
            Controls.Add(txtDocNo);
            Controls.Add(lblTargetDiff);
            Controls.Add(lblTargetMaturity);
            Controls.Add(lblSumAmount);
            Controls.Add(txtSumAmount);
            Controls.Add(lblRemainingAmount);
            Controls.Add(btnRefresh);
            Controls.Add(btnApplySuggestion);
            Controls.Add(txtRemainingAmount);
            Controls.Add(txtTargetDiff);
            Controls.Add(txtTargetMaturity);
            Controls.Add(lblTotalAmount);
            Controls.Add(lblSuggestedDate);
            Controls.Add(lblTotalWeight);
            Controls.Add(lblDocDate);
            Controls.Add(btnCalculate);
            Controls.Add(txtTotalWeight);
            Controls.Add(txtTotalAmount);
            Controls.Add(txtSuggestedDate);
            Controls.Add(gridView);
            Controls.Add(txtDocDate);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = "FrmInvoiceMaturityCalculator";
            Text = "FrmInvoiceMaturityCalculator";
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }



        /// <summary>
        /// The instance created here is replaced in InitializeGridView before any row is bound.
        /// </summary>
        private BindingSource _bindingSource = new BindingSource();
        /// <summary>
        /// The only list behind the grid. Replacing or changing it needs the rebind used at 848.
        /// </summary>
        private List<SettlementDisplayModel> _settlementItems = new List<SettlementDisplayModel>();

        /// <summary>
        /// One grid row. PaymentDate is the displayed Persian date, and PaymentDateValue is the
        /// Gregorian date used in the arithmetic. Weight = Amount × DaysDiff.
        /// </summary>
        public class SettlementDisplayModel
        {
            public int RowNumber { get; set; }
            /// <summary>
            /// 0 for suggestion rows and for saved details that have no settlement. The save relies
            /// on IsNewSuggestion, not on this value, to decide between a null id and a real one.
            /// </summary>
            public long SettlementId { get; set; }
            public long? MaturityDetailId { get; set; } // For re-calculation tracking
            public string PaymentType { get; set; }
            public string PaymentDate { get; set; }
            public DateTime PaymentDateValue { get; set; }
            public decimal Amount { get; set; }
            /// <summary>
            /// Whole days from the invoice date. Negative when the payment date is earlier than the
            /// invoice.
            /// </summary>
            public int DaysDiff { get; set; }
            public decimal Weight { get; set; }
            /// <summary>
            /// Drives editability in the cell handlers, the row color, the edit cap, and whether
            /// the save stores a null settlement id.
            /// </summary>
            public bool IsNewSuggestion { get; set; }
            public string Status { get; set; } // Existing or New
            public bool IsFromExistingCalculation { get; set; }
        }

        /// <summary>
        /// Values taken from the suggestion dialog: count 1–20, interval 1–90 days, target 1–1825
        /// days.
        /// </summary>
        public class SuggestionParameters
        {
            public int NewDocumentCount { get; set; }
            public int IntervalDays { get; set; }
            public int TargetMaturityDays { get; set; }
            public decimal RemainingAmount { get; set; }
        }

        public class MaturitySuggestionResult
        {
            /// <summary>
            /// Starts as an empty list, so a result always has a list to read even before any rows
            /// are added.
            /// </summary>
            public List<NewSettlementSuggestion> NewSuggestedItems { get; set; } = new List<NewSettlementSuggestion>();
            /// <summary>
            /// The exact amount-weighted average over fixed rows and new rows, not rounded.
            /// </summary>
            public decimal FinalAverageDays { get; set; }
            /// <summary>
            /// The rounded gap between FinalAverageDays and the target. It is negative when the
            /// schedule falls short of the target.
            /// </summary>
            public int Difference { get; set; }
            public bool IsAchievable { get; set; }
        }

        /// <summary>
        /// One proposed instalment. Index starts at 1, and DaysDiff is counted from the invoice
        /// date.
        /// </summary>
        public class NewSettlementSuggestion
        {
            public int Index { get; set; }
            public DateTime PaymentDate { get; set; }
            public decimal Amount { get; set; }
            public int DaysDiff { get; set; }
            public decimal Weight { get; set; }
        }
    }
}
