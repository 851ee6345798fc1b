/*
 * Shows the settlement panel for one invoice. The constructor stores an invoice id and a person
 * float-account id and starts an initial load. On Load the form builds the settlements grid, then
 * fills the invoice details, conditions and settlements through one shared database context. Menu
 * handlers check a permission, validate the two ids and open child forms: settlement allocation,
 * received checks, payment or receipt settlement, maturity selection and the person profile
 * report. Most of these child forms get a FormClosed handler that reloads the panel, so changes
 * made in them appear once they close. Two helpers turn a paid amount into a payment condition
 * code and a settlement type into an accounting document type id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.chk.CheckRec;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Forms.sp.InvoicePaymentMaturity;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.chk;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using static Belvivex.Core.Constants.AppEnums;
using Strings = Belvivex.App.Properties.Strings;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    public partial class FrmInvoiceSettlementPanel : BaseForm
    {
        #region Fields
        private readonly ICheckRecService _checkRecService;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        private readonly IAccountingDocumentService _accountingDocumentService;
        /// <summary>
        /// Invoice being settled, supplied by the constructor. Comparisons on it are lifted, so a
        /// null id makes any `&gt; 0` or `&lt;= 0` test false rather than throwing.
        /// </summary>
        private readonly long? _currentInvoiceId;
        /// <summary>
        /// Person's float-account id. The allocation, received-check and profile actions each need
        /// it to be positive before they open their forms.
        /// </summary>
        private readonly long? _currentPersonFloatAccountId;
        private decimal _totalSettled = 0;
        /// <summary>
        /// Remaining balance used to gate the maturity selector. It starts at 0, so the selector
        /// stays blocked unless a positive value is assigned.
        /// </summary>
        private decimal _remainingBalance = 0;
        private CancellationTokenSource? _reloadCts;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem فاکتورىToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ذخیرهToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem receiveCheckToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem چاپToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem واریزبهبانکToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem برگشتازبانکToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem پرداختToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem چاپسندتسویهToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem حذفسندتسویهToolStripMenuItem;
        private TextBox txtPersonName;
        private TextBox txtInvoiceNo;
        private Label label2;
        private Label label4;
        private Label label1;
        private TextBox txtInvoiceDate;
        private Label label5;
        private TextBox txtDueDate;
        private Label label7;
        private Label label11;
        private TextBox txtRemainingBalance;
        private Label label13;
        private TextBox txt2;
        private Label label14;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private TextBox txtPersonCode;
        private TextBox txtInvoiceAmount;
        private Label label16;
        private Label label17;
        private Label label18;
        private TextBox txt3;
        private DataGridViewTotals datagridviewInvec;
        private System.Windows.Forms.ToolStripMenuItem dashboardToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem گردش40ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem گردش20ToolStripMenuItem;
        private TextBox txtPaidAmount;
        private Label label19;
        #endregion
        #region Constructor و بارگیری اولیه
        public FrmInvoiceSettlementPanel(IDbContextFactory<DBContext> dbContextFactory,
            ICheckRecService checkRecService, IReportService reportService, IAccountingDocumentService accountingDocumentService, long? invoiceId = null, long? personFloatAccountId = null)
        {
            InitializeComponent();
            _checkRecService = checkRecService;
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _accountingDocumentService = accountingDocumentService;
            _currentInvoiceId = invoiceId;
            _currentPersonFloatAccountId = personFloatAccountId;
            // Starts the initial load inside the constructor, before the Load handler is attached.
            // Grid setup and the receivables load happen later, in OnFormLoad.
            this.RunWithHiddenLoading(LoadDataAsync, AppOperationNames.Initialize);
            this.Load += OnFormLoad;
        }
        /// <summary>
        /// رویداد بارگیری اولیه فرم
        /// </summary>
        private void OnFormLoad(object? sender, EventArgs e)
        {
            try
            {
                // The columns must exist before the receivables load, because AutoGenerateColumns
                // is turned off and the grid shows only the columns defined in
                // ConfigureDataGridView.
                ConfigureDataGridView();

                // The call is not awaited, so the catch below covers only what is thrown before
                // RunSafe returns.
                this.RunSafe(LoadReceivablesDataAsync, AppOperationNames.LoadData);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // The form may already be closed when the error surfaces; the message box is
                // skipped in that case.
                if (IsDisposed) return;
                CustomMessageBox.Show(Strings.ErrorLoadingCheckPayment + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// بارگیری داده های فاکتور و تسویه ها
        /// </summary>
        private async Task LoadReceivablesDataAsync()
        {
            // Opens one context and hands it to the three loaders in order, so they all read
            // through the same context. The context is disposed when this method exits, after the
            // last loader finishes or throws.
            try
            {
                ToggleLoading(true);

                await using var db = await _dbContextFactory.CreateDbContextAsync();

                // بارگیری اطلاعات اضافی
                await LoadAdditionalInformationAsync(db);

                // بارگیری شرایط فاکتور
                await LoadInvoiceConditionsAsync(db);

                // بارگیری تسویه ها
                await LoadUnifiedSettlementsAsync(db);
            }
            finally
            {
                // The finally runs even when a loader throws, so the loading state is always
                // cleared. The call is skipped if the form was disposed meanwhile.
                if (!IsDisposed)
                {
                    ToggleLoading(false);
                }
            }
        }
        /// <summary>
        /// Maps permissions to menu visibility. Four items, including receiveCheckToolStripMenuItem
        /// and dashboardToolStripMenuItem1, follow ReceiveCheckFromPerson. Two follow Statement,
        /// two follow PaymentRefund, one follows InvoicePaymentMaturity and one follows
        /// PersonsProfile. Items not set here keep their designer visibility.
        /// </summary>
        private void ApplyPermissions()
        {
            PermissionService.Check(AppOperations.InvoiceSettlementPanel);
            var canPaymentCheck = PermissionService.Check(AppOperations.ReceiveCheckFromPerson);
            var canPersonStatement = PermissionService.Check(AppOperations.Statement);
            PermissionService.Check(AppOperations.ReceivePayChecks);
            var canPaymentRefund = PermissionService.Check(AppOperations.PaymentRefund);
            var canPaymentMaturity = PermissionService.Check(AppOperations.InvoicePaymentMaturity);
            PermissionService.Check(AppOperations.CheckRecPrintOrigin);
            PermissionService.Check(AppOperations.InvoicesPrint);
            PermissionService.Check(AppOperations.CheckExpertise);
            PermissionService.Check(AppOperations.ReapprovalCheck);
            var canPersonProfile = PermissionService.Check(AppOperations.PersonsProfile);

            ذخیرهToolStripMenuItem.Visible = canPaymentCheck;
            چاپToolStripMenuItem.Visible = canPaymentCheck;
            receiveCheckToolStripMenuItem.Visible = canPaymentCheck;
            dashboardToolStripMenuItem1.Visible = canPaymentCheck;

            گردش40ToolStripMenuItem.Visible = canPersonStatement;
            گردش20ToolStripMenuItem.Visible = canPersonStatement;

            واریزبهبانکToolStripMenuItem.Visible = canPaymentRefund;
            برگشتازبانکToolStripMenuItem.Visible = canPaymentRefund;

            پرداختToolStripMenuItem.Visible = canPaymentMaturity;
            چاپسندتسویهToolStripMenuItem.Visible = canPersonProfile;
        }
        #endregion Constructor و بارگیری اولیه

        #region متدهای بارگیری داده
        /// <summary>
        /// پیکربندی جدول تسویه‌های دریافت
        /// </summary>
        private void ConfigureDataGridView()
        {
            // Clears the columns, hidden-column list and sum list first, so rebuilding the grid
            // starts from an empty definition.
            datagridviewInvec.Columns.Clear();
            datagridviewInvec.PermanentlyHiddenColumns.Clear();
            datagridviewInvec.ColumnsToSum.Clear();

            // Id is hidden twice: through PermanentlyHiddenColumns and through Visible = false on
            // its column. Amount is the only column summed in the totals row.
            datagridviewInvec.PermanentlyHiddenColumns.AddRange(new[] { nameof(CustomerSettlement.Id) });
            datagridviewInvec.ShowTotals = true;
            datagridviewInvec.ColumnsToSum.Add(nameof(CustomerSettlement.Amount));
            datagridviewInvec.AutoGenerateColumns = false;
            datagridviewInvec.AllowUserToAddRows = false;
            datagridviewInvec.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            datagridviewInvec.MultiSelect = false;

            // Each Name and DataPropertyName comes from nameof on CustomerSettlement. Renaming a
            // property therefore renames the column and keeps its binding in step.
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.Id), DataPropertyName = nameof(CustomerSettlement.Id), HeaderText = Strings.Id, Width = 5, Visible = false });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.RowNumber), DataPropertyName = nameof(CustomerSettlement.RowNumber), HeaderText = Strings.Row, Width = 60, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter } });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.SettlementDate), DataPropertyName = nameof(CustomerSettlement.SettlementDate), HeaderText = Strings.Date, Width = 80, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter } });
            // SettlementTypeId is bound but hidden; SettlementTypeName carries the visible text
            // for the same type.
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.SettlementTypeId), DataPropertyName = nameof(CustomerSettlement.SettlementTypeId), HeaderText = Strings.SettlementType, Width = 5, Visible = false });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.SettlementTypeName), DataPropertyName = nameof(CustomerSettlement.SettlementTypeName), HeaderText = Strings.TypeSettlement, Width = 110, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter } });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.Amount), DataPropertyName = nameof(CustomerSettlement.Amount), HeaderText = Strings.Amount, Width = 100, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft, Format = Strings.AmountFormat } });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.PaymentResourceName), DataPropertyName = nameof(CustomerSettlement.PaymentResourceName), HeaderText = Strings.PaymentResource, Width = 200, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft } });
            datagridviewInvec.Columns.Add(new DataGridViewTextBoxColumn { Name = nameof(CustomerSettlement.Description), DataPropertyName = nameof(CustomerSettlement.Description), HeaderText = Strings.Description, Width = 200, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft } });
            // The two button columns have no DataPropertyName. UseColumnTextForButtonValue shows
            // the fixed Text on every row, and the column Names tell the two buttons apart.
            datagridviewInvec.Columns.Add(new DataGridViewButtonColumn { Name = nameof(CustomerSettlement.PrintButtonColumn), HeaderText = Strings.Print, Text = Strings.PrintDocument, UseColumnTextForButtonValue = true, Width = 80, FlatStyle = FlatStyle.Flat, DefaultCellStyle = { Padding = new Padding(1, 1, 1, 1) } });
            datagridviewInvec.Columns.Add(new DataGridViewButtonColumn { Name = nameof(CustomerSettlement.Edit), HeaderText = Strings.Print, Text = Strings.Edit, UseColumnTextForButtonValue = true, Width = 80, FlatStyle = FlatStyle.Flat, DefaultCellStyle = { Padding = new Padding(1, 1, 1, 1) } });

            // These are async lambdas on void events, so the grid does not wait for the awaited
            // work before it carries on with its own event processing.
            datagridviewInvec.CellContentClick += async (sender, e) => await OnSettlementDataGridViewCellContentClick(e);
            datagridviewInvec.CellFormatting += async (sender, e) => await OnInvoiceDataGridViewCellFormatting(e);
        }
        #endregion متدهای بارگیری داده

        #region رویدادهای خارجی
        /// <summary>
        /// Runs when the allocation form closes, so allocations made there show up in the grid and
        /// totals.
        /// </summary>
        private void onFormRecPayment_FormClosed(object? sender, FormClosedEventArgs e)
        {
            this.RunSafe(async () =>
            {
                await ReloadAllDataAsync();
            }, AppOperationNames.RefreshData);
        }

        /// <summary>
        /// Runs when the received-check form closes; it reloads the panel the same way as the other
        /// close handlers.
        /// </summary>
        private void OnFormRecCheckFrmCheckRec_FormClosed(object? sender, FormClosedEventArgs e)
        {
            this.RunSafe(async () =>
            {
                await ReloadAllDataAsync();
            }, AppOperationNames.LoadData);
        }
        /// <summary>
        /// Runs when the receipt settlement form closes; only the operation name passed to RunSafe
        /// differs from the allocation close handler.
        /// </summary>
        private void OnFormFrmInvoiceSettlement_FormClosed(object? sender, FormClosedEventArgs e)
        {
            this.RunSafe(async () =>
            {
                await ReloadAllDataAsync();
            }, AppOperationNames.LoadData);
        }

        /// <summary>
        /// Runs when the payment settlement form closes; its body is identical to the receipt
        /// handler.
        /// </summary>
        private void OnFormFrmInvoiceSettlement2_FormClosed(object? sender, FormClosedEventArgs e)
        {
            this.RunSafe(async () =>
            {
                await ReloadAllDataAsync();
            }, AppOperationNames.LoadData);
        }
        /// <summary>
        /// Wraps a full reload in the loading state. LoadReceivablesDataAsync opens its own context
        /// and clears the loading state in its own finally, so this method's finally clears it a
        /// second time.
        /// </summary>
        private async Task ReloadAllDataAsync()
        {
            ToggleLoading(true);
            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                await LoadReceivablesDataAsync();
            }
            finally
            {
                ToggleLoading(false);
            }
        }
        #endregion رویدادهای خارجی

        #region رویدادهای دکمه‌ها
        private void OnAssignSettlementClick(object? sender, EventArgs e)
        {
            // RunSafe takes a Task-returning delegate. For that reason the opener methods below
            // return Task.CompletedTask even though they do no async work.
            this.RunSafe(() => ShowAssignSettlementForm(), AppOperationNames.AssignSettlement);
        }

        /// <summary>
        /// باز کردن فرم اختصاص تسویه به فاکتور
        /// </summary>
        private Task ShowAssignSettlementForm()
        {
            // Permission is checked again at click time, independently of whether the menu item is
            // visible.
            if (!PermissionService.Check(AppOperations.ReceiveCheckFromPerson))
            {
                CustomMessageBox.Show(Strings.NoPermissionAssignSettlement, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Task.CompletedTask;
            }

            // A null or non-positive person id stops here. A null invoice id makes `<= 0` false,
            // so it passes on to the factory unchanged.
            if (_currentPersonFloatAccountId == null || _currentPersonFloatAccountId <= 0 ||
                _currentInvoiceId <= 0)
            {
                CustomMessageBox.Show(Strings.NoInvoiceOrPersonSelected, Strings.Error);
                return Task.CompletedTask;
            }

            // Only the person id is unwrapped; the invoice id goes to the factory as the nullable
            // field.
            var form = FormFactory.CreateSettlementAllocationManager(
                _currentPersonFloatAccountId.Value,
                _currentInvoiceId
            );
            // The handler is attached before ShowForm, so the panel reloads whenever the
            // allocation form closes.
            form.FormClosed += onFormRecPayment_FormClosed;
            ShowForm(form);
            return Task.CompletedTask;
        }

        private void OnReceiveCheckClick(object? sender, EventArgs e)
        {
            this.RunSafe(() => ShowRecChackForm(), AppOperationNames.ReceiveCheck);
        }

        /// <summary>
        /// باز کردن فرم چک‌های دریافتی
        /// </summary>
        private Task ShowRecChackForm()
        {
            // Checks the same ReceiveCheckFromPerson permission that gates allocation and both
            // settlement forms.
            if (!PermissionService.Check(AppOperations.ReceiveCheckFromPerson))
            {
                CustomMessageBox.Show(Strings.NoPermissionManageCheckRec, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Task.CompletedTask;
            }

            try
            {
                // Both ids must be positive. If either is null or not positive, the method returns
                // without opening a form and without showing a message.
                if (_currentInvoiceId > 0 && _currentPersonFloatAccountId > 0)
                {
                    var form = FormFactory.CreateCheckRecForm(0, true, false, _currentInvoiceId!.Value);
                    form.FormClosed += OnFormRecCheckFrmCheckRec_FormClosed;
                    ShowForm(form);
                }
            }
            catch (Exception ex)
            {
                // The log message includes the invoice and person ids, so a failed open can be
                // traced to the record involved.
                var message = $"{Strings.ErrorOpeningCheckRecForm}" +
                              $"{_currentInvoiceId}" +
                              $" - FltrPersonId={_currentPersonFloatAccountId}";
                AppLogger.LogError(ex, message);
                if (IsDisposed) return Task.CompletedTask;
                CustomMessageBox.Show(Strings.ErrorOccurred + ex.Message, Strings.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Task.CompletedTask;
        }

        private void OnPaymentSettlementClick(object? sender, EventArgs e)
        {
            this.RunSafe(() => ShowInvoiceSettlementForm2(), AppOperationNames.SettlementPayment);
        }

        /// <summary>
        /// باز کردن فرم بستانکاران
        /// </summary>
        private Task ShowInvoiceSettlementForm2()
        {
            // Payment settlement is gated by ReceiveCheckFromPerson, not by
            // InvoicePaymentMaturity, which controls the visibility of the payment menu item.
            if (!PermissionService.Check(AppOperations.ReceiveCheckFromPerson))
            {
                CustomMessageBox.Show(Strings.NoPermissionSettlementPayment, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Task.CompletedTask;
            }

            try
            {
                // Only the invoice id is validated here; the person id plays no part in opening
                // the settlement form.
                if (_currentInvoiceId == null || _currentInvoiceId <= 0)
                {
                    CustomMessageBox.Show(Strings.NoInvoiceSelected, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Task.CompletedTask;
                }

                // Payment and receipt share FrmInvoiceSettlement. They differ only in the
                // InvoiceSettlementType passed and in which close handler reloads the panel.
                var form = new FrmInvoiceSettlement(_dbContextFactory, _accountingDocumentService, _currentInvoiceId!.Value, InvoiceSettlementType.Payment);
                form.FormClosed += OnFormFrmInvoiceSettlement2_FormClosed;
                ShowForm(form);
            }
            catch (Exception ex)
            {
                var message = $"{Strings.ErrorOpeningReceivableForm}" +
                              $"{_currentInvoiceId}";
                AppLogger.LogError(ex, message);
                if (IsDisposed) return Task.CompletedTask;
                CustomMessageBox.Show(Strings.ErrorOpeningForm + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Task.CompletedTask;
        }

        private void OnReceiptSettlementClick(object? sender, EventArgs e)
        {
            this.RunSafe(() => ShowInvoiceSettlementForm1(), AppOperationNames.SettlementReceipt);
        }

        /// <summary>
        /// باز کردن فرم بدهکاران
        /// </summary>
        private Task ShowInvoiceSettlementForm1()
        {
            if (!PermissionService.Check(AppOperations.ReceiveCheckFromPerson))
            {
                CustomMessageBox.Show(Strings.NoPermissionSettlementReceipt, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Task.CompletedTask;
            }

            try
            {
                // Same invoice check as the payment path: a null or non-positive id shows an error
                // and opens nothing.
                if (_currentInvoiceId == null || _currentInvoiceId <= 0)
                {
                    CustomMessageBox.Show(Strings.NoInvoiceSelected, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return Task.CompletedTask;
                }

                // Receipt mode of the shared settlement form; its close handler is
                // OnFormFrmInvoiceSettlement_FormClosed.
                var form = new FrmInvoiceSettlement(_dbContextFactory, _accountingDocumentService, _currentInvoiceId!.Value, InvoiceSettlementType.Receipt);
                form.FormClosed += OnFormFrmInvoiceSettlement_FormClosed;
                ShowForm(form);
            }
            catch (Exception ex)
            {
                var message = $"{Strings.ErrorOpeningDebtorForm}" +
                              $"{_currentInvoiceId}";
                AppLogger.LogError(ex, message);
                if (IsDisposed) return Task.CompletedTask;
                CustomMessageBox.Show(Strings.ErrorOpeningForm + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Task.CompletedTask;
        }

        private void OnPrintInvoiceClick(object? sender, EventArgs e)
        {
            // The print handlers delegate to async methods and pass a distinct operation name to
            // RunSafe, which receives any failures.
            this.RunSafe(() => PrintInvoiceAsync(), AppOperationNames.PrintInvoice);
        }

        private void OnPrintSettlementsClick(object? sender, EventArgs e)
        {
            this.RunSafe(() => PrintSettlementsAsync(), AppOperationNames.PrintSettlements);
        }

        private void OnDeleteSettlementClick(object? sender, EventArgs e)
        {
            this.RunSafe(() => DeleteSettlementAsync(), AppOperationNames.DeleteSettlement);
        }

        /// <summary>
        /// باز کردن فرم انتخاب سررسید پرداخت فاکتور
        /// </summary>
        private void OnPaymentMaturityClick(object? sender, EventArgs e)
        {
            // Unlike the other openers, this handler runs directly without RunSafe and checks
            // InvoicePaymentMaturity.
            if (!PermissionService.Check(AppOperations.InvoicePaymentMaturity))
            {
                CustomMessageBox.Show(Strings.NoPermissionPaymentMaturity, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // A zero or negative _remainingBalance blocks the selector before any form is
                // created.
                if (_remainingBalance <= 0)
                {
                    CustomMessageBox.Show(Strings.NoRemainingBalance, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // GetValueOrDefault passes 0 for a null invoice id. No FormClosed handler is
                // attached, so closing the selector does not reload this panel.
                var form = new FrmInvoiceMaturitySelector(_dbContextFactory, _reportService, _currentInvoiceId.GetValueOrDefault());
                ShowForm(form);
            }
            catch (Exception ex)
            {
                var message = $"{Strings.ErrorOpeningMaturitySelector}" +
                              $"{_currentInvoiceId}";
                AppLogger.LogError(ex, message);
                if (IsDisposed) return;
                CustomMessageBox.Show(Strings.ErrorOpeningForm + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// باز کردن گزارش کارت مشتری
        /// </summary>
        private void OpenPersonProfileReport(object? sender, EventArgs e)
        {
            // Checks PersonsProfile, the same permission that sets the visibility of the
            // settlement-print menu item in ApplyPermissions.
            if (!PermissionService.Check(AppOperations.PersonsProfile))
            {
                CustomMessageBox.Show(Strings.NoPermissionCreateInvoice, Strings.AccessDenied,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // A null person id makes `> 0` false, so it falls through to the error message.
                if (_currentPersonFloatAccountId > 0)
                {
                    // Narrows the long id to int for the report form's constructor.
                    var form = new FrmPersonProfileReport(_dbContextFactory, (int)_currentPersonFloatAccountId.Value);
                    ShowForm(form);
                }
                else
                {
                    CustomMessageBox.Show(Strings.ErrorPersonProfile, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                var message = $"{Strings.ErrorOpeningPersonProfile}" +
                              $"{_currentPersonFloatAccountId}";
                AppLogger.LogError(ex, message);
                if (IsDisposed) return;
                CustomMessageBox.Show(Strings.ErrorOpeningForm + ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnRefreshClick(object? sender, EventArgs e)
        {
            // Manual refresh goes through the same ReloadAllDataAsync path as the child-form close
            // handlers.
            this.RunSafe(() => ReloadAllDataAsync(), AppOperationNames.RefreshData);
        }

        private void OnCloseClick(object? sender, EventArgs e)
        {
            // Guards against calling Close on a form that has already been disposed.
            if (!IsDisposed)
            {
                Close();
            }
        }
        #endregion رویدادهای دکمه‌ها

        #region متدهای کمکی
        /// <summary>
        /// تعیین شرایط پرداخت
        /// </summary>
        private long DeterminePaymentCondition(decimal invoiceAmount, decimal paidAmount)
        {
            // Returns 1 when nothing is paid, 3 when the paid amount covers the invoice, and 2
            // otherwise. For an invoice of 1000: paid 0 gives 1, paid 400 gives 2, and paid 1000
            // or 1200 gives 3. The zero test comes first, so an invoice of 0 with nothing paid
            // gives 1, not 3.
            if (paidAmount <= 0)
                return 1;
            if (paidAmount >= invoiceAmount)
                return 3;

            return 2;
        }

        private long GetAutoTypeIdFromTransaction(InvoiceSettlementType settlementType)
        {
            // Maps Receipt, Payment and Refund to the id AccDocTypeCache returns for the matching
            // SystemDocType. Discount and any other value throw, each with a different message.
            return settlementType switch
            {
                InvoiceSettlementType.Receipt => AccDocTypeCache.TryGetId(SystemDocType.InvoiceSettlementReceipt),
                InvoiceSettlementType.Payment => AccDocTypeCache.TryGetId(SystemDocType.InvoiceSettlementPayment),
                InvoiceSettlementType.Refund => AccDocTypeCache.TryGetId(SystemDocType.InvoiceSettlementRefund),
                InvoiceSettlementType.Discount => throw new Exception(Strings.UnsupportedSettlementType),
                _ => throw new Exception(Strings.UnexpectedGeneratingAutoID)
            };
        }

        #endregion متدهای کمکی
    }
}
