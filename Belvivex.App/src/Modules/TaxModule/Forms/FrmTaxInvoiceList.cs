/*
 * Presents tax invoices in a master grid alongside a second grid of invoice lines, and holds the
 * filter state that drives reloading. The constructor builds the controls, keeps the injected
 * services and starts preparation; the Load handler then defines both grids' columns and starts
 * the filtered load. Toolbar handlers copy combo, checkbox and date values into the filter fields,
 * and each one then starts a reload. BuildFilter packs those fields, plus the toolbar's date and
 * search text, into one TaxInvoiceFilterDto. Permission checks decide which buttons are visible
 * and whether an action may run, and cell formatting colours approved invoices.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// WinForms View for Tax Invoice List.
    /// </summary>
    public partial class FrmTaxInvoiceList : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Supplied by the constructor and readonly, so the same service instance serves the form
        /// for its whole life.
        /// </summary>
        private readonly ITaxInvoiceService _taxInvoiceService;
        /// <summary>
        /// Second injected service, stored the same way as the invoice service and never
        /// reassigned.
        /// </summary>
        private readonly ITaxService _taxService;

        /// <summary>
        /// Nullable and not created by the constructor, so any code that reads it must allow for
        /// null.
        /// </summary>
        private CancellationTokenSource? _loadCts;

        /// <summary>
        /// Nullable like _loadCts and likewise not created in the constructor; code that cancels or
        /// reads it must handle null.
        /// </summary>
        private System.Threading.CancellationTokenSource? _selectionCts;

        /// <summary>
        /// Created once in the constructor and readonly, so the list instance is never swapped. Its
        /// element type is the one OnInvoiceCellFormatting expects to find as each invoice row's
        /// DataBoundItem.
        /// </summary>
        private readonly SortableBindingList<TaxInvoiceListViewModel> _invoices;

        // Filter state
        // SendStatusId filter
        private int? _sendStatusFilter;

        // ApprovalStatus filter
        private string? _approvalStatusFilter;

        // Revoked filter
        private bool? _revokedFilter;

        // Show Latest Version Only toggle
        private bool _showLatestVersionOnly = true;
        #endregion

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the combo boxes, checkboxes, date text boxes and live search box that the filter
        /// handlers and BuildFilter read.
        /// </summary>
        private BaseToolbar toolbar;
        private ToolStrip toolStrip;
        private ToolStripButton btnNewInvoice;
        private ToolStripButton btnEditDraft;
        private ToolStripButton btnSendToTax;
        private ToolStripButton btnRefreshTaxStatus;
        private ToolStripButton btnRevokeWithNew;
        private ToolStripButton btnRowOperations;
        private ToolStripButton btnRevokeByTaxId;
        /// <summary>
        /// Its Panel2 starts collapsed in the constructor and is flipped by OnToggleMasterClick.
        /// </summary>
        private SplitContainer splitContainer;
        /// <summary>
        /// Invoice grid; its column Names double as the keys for ColumnsToSum and for the
        /// approval-status check in cell formatting.
        /// </summary>
        private DataGridViewTotals dgvInvoices;
        /// <summary>
        /// Line grid; it is the one grid where ConfigureGrids turns on the totals row.
        /// </summary>
        private DataGridViewTotals dgvItems;
        private ToolStripButton btnServiceInfo;
        private ToolStripButton btnApproveDirectCopy;
        private ToolStripButton btnApproveUseNew;
        private ToolStripLabel lblStatus;
        /// <summary>
        /// Its text is rewritten on every toggle so that it names the action the next click will
        /// perform.
        /// </summary>
        private ToolStripButton btnToggleMaster;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the controls first, then stores the services and the invoice list, collapses
        /// Panel2, starts preparation and finally attaches the Load handler.
        /// </summary>
        public FrmTaxInvoiceList(ITaxInvoiceService taxInvoiceService, ITaxService taxService)
        {
            // InitializeControls() must run first: splitContainer and the other designer fields used below are not
            // set until it does.
            InitializeControls();

            // These are assigned only after InitializeControls, so they are still null while the
            // control setup runs.
            _taxInvoiceService = taxInvoiceService;
            _taxService = taxService;
            // Created before the preparation below is started, so the preparation work can already
            // find the list in place.
            _invoices = new SortableBindingList<TaxInvoiceListViewModel>();

            // Close master panel initially
            splitContainer.Panel2Collapsed = true;
            // The preparation is started from the constructor under UiStrings.InitialLoadContext,
            // before OnFormLoad is attached on the following line.
            this.RunWithHiddenLoading(async () =>
            {
                await PrepareFormAsync();
            }, UiStrings.InitialLoadContext());
            // Grid configuration and the first data load wait for Load and do not run in the
            // constructor.
            Load += OnFormLoad;
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Runs on Load. It defines the grid columns, then starts the filtered invoice load; any
        /// exception thrown synchronously in those steps is logged and reported.
        /// </summary>
        private void OnFormLoad(object? sender, EventArgs args)
        {
            try
            {
                // Must come before the load. With AutoGenerateColumns off, bound data appears only
                // in columns that already exist, and the selection and formatting handlers are
                // attached here.
                ConfigureGrids();
                // The load is passed to RunSafe as a lambda together with a context string, so
                // failures inside the awaited work are left to RunSafe.
                EventHandlerExtensions.RunSafe(async () => { await LoadFilteredInvoicesAsync(); }, UiStrings.LoadDataContext());
            }
            catch (Exception ex)
            {
                // The error is logged first so that it is recorded even when no message box can be
                // shown.
                AppLogger.LogError(ex);
                // The message box is skipped once the form is disposed; otherwise it shows the
                // load error prefix followed by the exception text.
                if (!IsDisposed)
                    CustomMessageBox.Show(UiStrings.LoadErrorPrefix() + ex.Message, UiStrings.ErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Check View permission on form open.
        /// If no permission, show message and close.
        /// </summary>
        private bool CheckViewPermission()
        {
            IPermissionService permissions = Session.PermissionService;
            // The screen opens for a user holding any one of these action permissions, not only
            // View. Export permissions alone do not count. On refusal the form is not closed here:
            // OnPermissionDeniedShown is attached to Shown and false is returned.
            if (permissions.Check(UiStrings.PermissionView()) || permissions.Check(UiStrings.PermissionEdit())
                || permissions.Check(UiStrings.PermissionSendToTax()) || permissions.Check(UiStrings.PermissionApprove()) || permissions.Check(UiStrings.PermissionRowOperations()) || permissions.Check(UiStrings.PermissionRevoke()) || permissions.Check(UiStrings.PermissionNewInvoice()))
                return true;

            Shown += OnPermissionDeniedShown;
            return false;
        }

        /// <summary>
        /// Enable/disable toolbar buttons based on user permissions.
        /// </summary>
        private void ApplyPermissions()
        {
            // Sets Visible, not Enabled, so a button the user may not use is hidden. Each
            // permission is checked separately for each button.
            IPermissionService permissions = Session.PermissionService;

            // Main toolbar buttons
            toolbar.BtnView.Visible = permissions.Check(UiStrings.PermissionView());
            // The export buttons follow their own permissions, even though CheckViewPermission
            // does not count those permissions as access to the screen.
            toolbar.BtnEdit.Visible = permissions.Check(UiStrings.PermissionEdit());
            toolbar.BtnToExcel.Visible = permissions.Check(UiStrings.PermissionExportExcel());
            toolbar.BtnToPDF.Visible = permissions.Check(UiStrings.PermissionExportPdf());

            // Split Panel Toggle Button
            btnToggleMaster.Visible = permissions.Check(UiStrings.PermissionView());

            // Internal action buttons
            btnNewInvoice.Visible = permissions.Check(UiStrings.PermissionNewInvoice());                    // New Invoice
            btnEditDraft.Visible = permissions.Check(UiStrings.PermissionEdit());                    // Edit Draft
            btnSendToTax.Visible = permissions.Check(UiStrings.PermissionSendToTax());                    // Send To TAX
            // Refreshing tax status shares the Send To TAX permission; there is no separate
            // permission for it.
            btnRefreshTaxStatus.Visible = permissions.Check(UiStrings.PermissionSendToTax());                    // Refresh Tax Status
            btnServiceInfo.Visible = permissions.Check(UiStrings.PermissionView());                    // Service info

            // Both approve buttons, the direct-copy one and the use-new one, depend on the same
            // single Approve permission.
            btnApproveDirectCopy.Visible = permissions.Check(UiStrings.PermissionApprove());                    // Approve with old TAX (Direct_Copy)

            btnApproveUseNew.Visible = permissions.Check(UiStrings.PermissionApprove());                    // Approve with new TAX (USENEW)

            btnRowOperations.Visible = permissions.Check(UiStrings.PermissionRowOperations());                    // Row Operations

            // Revoke-with-new follows the Edit permission, while the Revoke permission governs
            // only btnRevokeByTaxId.
            btnRevokeWithNew.Visible = permissions.Check(UiStrings.PermissionEdit());                   // RevokeWithNew
            btnRevokeByTaxId.Visible = permissions.Check(UiStrings.PermissionRevoke());                    // RevokeByIrtaxId
        }

        /// <summary>
        /// Checks if the user has the specified permission.
        /// If not, shows a message and returns false.
        /// </summary>
        private static bool HasPermission(string permission, string actionName)
        {
            // Static, so it reads the session's permission service directly and needs no instance.
            // It returns true at once when the permission holds.
            if (Session.PermissionService.Check(permission))
                return true;
            // On refusal the warning is built as the denied prefix, then actionName, then the
            // suffix, and false is returned so the caller can stop.
            CustomMessageBox.Show(UiStrings.PermissionDeniedPrefix() + actionName + UiStrings.PermissionDeniedSuffix(), UiStrings.WarningTitle(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        #endregion
        #region Column Definitions

        /// <summary>
        /// Defines every column of both grids by hand, sets which columns are totalled and attaches
        /// the invoice grid's event handlers.
        /// </summary>
        private void ConfigureGrids()
        {
            // Stops the grid from adding a column for every bound property, so only the columns
            // defined below appear.
            dgvInvoices.AutoGenerateColumns = false;
            // Clearing first means the column set is rebuilt from scratch and the added columns do
            // not pile up on top of existing ones.
            dgvInvoices.Columns.Clear();
            // Each invoice column uses the same string for Name and DataPropertyName, so the name
            // that selects a column is also the bound property. All invoice columns are read-only.
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn01(),
                HeaderText = UiStrings.InvoiceHeader01(),
                Width = 50,
                DataPropertyName = UiStrings.InvoiceColumn01(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn02(),
                HeaderText = UiStrings.InvoiceHeader02(),
                Width = 70,
                DataPropertyName = UiStrings.InvoiceColumn02(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn03(),
                HeaderText = UiStrings.InvoiceHeader03(),
                Width = 80,
                DataPropertyName = UiStrings.InvoiceColumn03(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn04(),
                HeaderText = UiStrings.InvoiceHeader04(),
                Width = 180,
                DataPropertyName = UiStrings.InvoiceColumn04(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn05(),
                HeaderText = UiStrings.InvoiceHeader05(),
                Width = 180,
                DataPropertyName = UiStrings.InvoiceColumn05(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn06(),
                HeaderText = UiStrings.InvoiceHeader06(),
                Width = 110,
                DataPropertyName = UiStrings.InvoiceColumn06(),
                ReadOnly = true
            });
            // This column's Name is the exact string that OnInvoiceCellFormatting compares against
            // before it applies any colouring.
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceApprovalStatusColumn(),
                HeaderText = UiStrings.InvoiceHeader07(),
                Width = 110,
                DataPropertyName = UiStrings.InvoiceApprovalStatusColumn(),
                ReadOnly = true
            });
            // A check box column bound like the others and read-only, so clicking it does not
            // change the bound value.
            dgvInvoices.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = UiStrings.InvoiceColumn08(),
                HeaderText = UiStrings.InvoiceHeader08(),
                Width = 80,
                DataPropertyName = UiStrings.InvoiceColumn08(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn09(),
                HeaderText = UiStrings.InvoiceHeader09(),
                Width = 110,
                DataPropertyName = UiStrings.InvoiceColumn09(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn10(),
                HeaderText = UiStrings.InvoiceHeader10(),
                Width = 110,
                DataPropertyName = UiStrings.InvoiceColumn10(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn11(),
                HeaderText = UiStrings.InvoiceHeader11(),
                Width = 120,
                DataPropertyName = UiStrings.InvoiceColumn11(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn12(),
                HeaderText = UiStrings.InvoiceHeader12(),
                Width = 90,
                DataPropertyName = UiStrings.InvoiceColumn12(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn13(),
                HeaderText = UiStrings.InvoiceHeader13(),
                Width = 100,
                DataPropertyName = UiStrings.InvoiceColumn13(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn14(),
                HeaderText = UiStrings.InvoiceHeader14(),
                Width = 100,
                DataPropertyName = UiStrings.InvoiceColumn14(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn15(),
                HeaderText = UiStrings.InvoiceHeader15(),
                Width = 120,
                DataPropertyName = UiStrings.InvoiceColumn15(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn16(),
                HeaderText = UiStrings.InvoiceHeader16(),
                Width = 100,
                DataPropertyName = UiStrings.InvoiceColumn16(),
                ReadOnly = true
            });
            // The five amount columns, 17 through 21, share UiStrings.AmountFormat and left
            // alignment; these same five are the ones summed below.
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn17(),
                HeaderText = UiStrings.AmountHeader1(),
                Width = 100,
                DataPropertyName = UiStrings.InvoiceColumn17(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn18(),
                HeaderText = UiStrings.AmountHeader2(),
                Width = 90,
                DataPropertyName = UiStrings.InvoiceColumn18(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn19(),
                HeaderText = UiStrings.AmountHeader3(),
                Width = 100,
                DataPropertyName = UiStrings.InvoiceColumn19(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn20(),
                HeaderText = UiStrings.AmountHeader4(),
                Width = 90,
                DataPropertyName = UiStrings.InvoiceColumn20(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn21(),
                HeaderText = UiStrings.AmountHeader5(),
                Width = 110,
                DataPropertyName = UiStrings.InvoiceColumn21(),
                ReadOnly = true,
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn22(),
                HeaderText = UiStrings.DescriptionHeader(),
                Width = 200,
                DataPropertyName = UiStrings.InvoiceColumn22(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn23(),
                HeaderText = UiStrings.InvoiceHeader23(),
                Width = 180,
                DataPropertyName = UiStrings.InvoiceColumn23(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn24(),
                HeaderText = UiStrings.InvoiceHeader24(),
                Width = 240,
                DataPropertyName = UiStrings.InvoiceColumn24(),
                ReadOnly = true
            });
            dgvInvoices.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.InvoiceColumn25(),
                HeaderText = UiStrings.InvoiceHeader25(),
                Width = 240,
                DataPropertyName = UiStrings.InvoiceColumn25(),
                ReadOnly = true
            });

            // ColumnsToSum matches by column Name, so each string here must equal a Name set
            // above. Clearing it first avoids listing a column twice.
            dgvInvoices.ColumnsToSum.Clear();
            dgvInvoices.ColumnsToSum.AddRange(new[] { UiStrings.InvoiceColumn17(), UiStrings.InvoiceColumn18(), UiStrings.InvoiceColumn19(), UiStrings.InvoiceColumn20(), UiStrings.InvoiceColumn21() });

            // These handlers are attached every time this method runs; the column setup above, by
            // contrast, is cleared first.
            dgvInvoices.SelectionChanged += OnInvoiceSelectionChanged;
            dgvInvoices.CellFormatting += OnInvoiceCellFormatting;

            // Set up like the invoice grid, but no ReadOnly flag is set on these columns. Most of
            // them bind to an ItemPropertyNN string that differs from their ItemColumnNN Name.
            dgvItems.AutoGenerateColumns = false;
            dgvItems.Columns.Clear();
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn01(),
                HeaderText = UiStrings.ItemHeader01(),
                Width = 110,
                DataPropertyName = UiStrings.ItemProperty01()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn02(),
                HeaderText = UiStrings.ItemHeader02(),
                Width = 175,
                DataPropertyName = UiStrings.ItemProperty02()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn03(),
                HeaderText = UiStrings.ItemHeader03(),
                Width = 60,
                DataPropertyName = UiStrings.ItemProperty03()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn04(),
                HeaderText = UiStrings.ItemHeader04(),
                Width = 60,
                DataPropertyName = UiStrings.ItemProperty04()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn05(),
                HeaderText = UiStrings.ItemHeader05(),
                Width = 100,
                DataPropertyName = UiStrings.ItemProperty05()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn06(),
                HeaderText = UiStrings.ItemHeader06(),
                Width = 100,
                DataPropertyName = UiStrings.ItemProperty06(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn07(),
                HeaderText = UiStrings.AmountHeader1(),
                Width = 100,
                DataPropertyName = UiStrings.ItemProperty07(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn08(),
                HeaderText = UiStrings.AmountHeader2(),
                Width = 90,
                DataPropertyName = UiStrings.ItemProperty08(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn09(),
                HeaderText = UiStrings.AmountHeader3(),
                Width = 100,
                DataPropertyName = UiStrings.ItemProperty09(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn10(),
                HeaderText = UiStrings.ItemHeader10(),
                Width = 80,
                DataPropertyName = UiStrings.ItemProperty10()
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn11(),
                HeaderText = UiStrings.AmountHeader4(),
                Width = 90,
                DataPropertyName = UiStrings.ItemProperty11(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            // Here, and in the description column further down, DataPropertyName uses the
            // ItemColumn string, so Name and bound property are the same value.
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn12(),
                HeaderText = UiStrings.ItemHeader12(),
                Width = 110,
                DataPropertyName = UiStrings.ItemColumn12(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn13(),
                HeaderText = UiStrings.ItemHeader13(),
                Width = 110,
                DataPropertyName = UiStrings.ItemProperty13(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn14(),
                HeaderText = UiStrings.AmountHeader5(),
                Width = 110,
                DataPropertyName = UiStrings.ItemProperty14(),
                DefaultCellStyle = new DataGridViewCellStyle { Format = UiStrings.AmountFormat(), Alignment = DataGridViewContentAlignment.MiddleLeft }
            });
            dgvItems.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = UiStrings.ItemColumn15(),
                HeaderText = UiStrings.DescriptionHeader(),
                Width = 180,
                DataPropertyName = UiStrings.ItemColumn15()
            });

            // Show totals row
            dgvItems.ShowTotals = true;

            // Configure summable columns for totals row
            dgvItems.ColumnsToSum.Clear();
            // Eight columns are summed. They include ItemColumn03, which carries no amount format,
            // alongside the seven amount-formatted columns.
            dgvItems.ColumnsToSum.AddRange(new[] { UiStrings.ItemColumn03(), UiStrings.ItemColumn07(), UiStrings.ItemColumn08(), UiStrings.ItemColumn09(), UiStrings.ItemColumn11(), UiStrings.ItemColumn12(), UiStrings.ItemColumn13(), UiStrings.ItemColumn14() });
        }
        #endregion
        #region Filter Setup

        /// <summary>
        /// Load filter combo options using localized enum names
        /// </summary>
        private void LoadFilterOptions()
        {
            // Status filter options
            toolbar.CmbSelectType.Items.Clear();
            // Index 0 is always the All entry, which the filter handlers turn into a null filter.
            toolbar.CmbSelectType.Items.Add(UiStrings.AllItems());
            // Enum.GetValues lists the members in order of numeric value. The combo shows
            // localized names, so the handlers map the choice back by index, not by text.
            foreach (var status in Enum.GetValues<TaxEnums.SendStatus>())
            {
                toolbar.CmbSelectType.Items.Add(AppEnumHelper.GetName(status));
            }
            // Starts on All; OnSendStatusFilterChanged treats index 0 as no send-status filter.
            toolbar.CmbSelectType.SelectedIndex = 0;

            // ApprovalStatus filter options
            toolbar.CmbSelectType2.Items.Clear();
            toolbar.CmbSelectType2.Items.Add(UiStrings.AllItems());
            foreach (var status in Enum.GetValues<TaxEnums.ApprovalStatus>())
            {
                toolbar.CmbSelectType2.Items.Add(AppEnumHelper.GetName(status));
            }
            // Also starts on All, which OnApprovalStatusFilterChanged maps to a null approval
            // filter.
            toolbar.CmbSelectType2.SelectedIndex = 0;
        }
        #endregion

        #region Action Methods

        /// <summary>
        /// Snapshot of the current filter: the four filter fields plus the raw text of both date
        /// boxes and the search box, all read at the moment of the call.
        /// </summary>
        private TaxInvoiceFilterDto BuildFilter()
        {
            return new TaxInvoiceFilterDto
            {
                SendStatusId = _sendStatusFilter,
                ApprovalStatus = _approvalStatusFilter,
                IsRevoked = _revokedFilter,
                ShowLatestVersionOnly = _showLatestVersionOnly,
                FromDate = toolbar.TxtFromDate.Text,
                ToDate = toolbar.TxtToDate.Text,
                SearchText = toolbar.TxtLiveSearch.Text,
            };
        }

        /// <summary>
        /// Handle selection change - refresh detail panel with selected invoice(s).
        /// Triggered when user selects different rows in grid.
        /// </summary>
        private void OnInvoiceSelectionChanged(object? sender, EventArgs args)
        {
            // Every selection change hands off to ShowSelectedInvoiceLines, which refreshes the
            // line grid for the rows now selected.
            ShowSelectedInvoiceLines();
        }

        /// <summary>
        /// Colours the approval-status cell of approved invoices. Cells in every other column, and
        /// rows with other statuses, keep the grid's default style.
        /// </summary>
        private void OnInvoiceCellFormatting(object? sender, DataGridViewCellFormattingEventArgs args)
        {
            // Header cells arrive with index -1, and they have no bound row to read.
            if (args.RowIndex < 0 || args.ColumnIndex < 0)
                return;

            if (dgvInvoices.Columns[args.ColumnIndex].Name != UiStrings.InvoiceApprovalStatusColumn())
                return;

            // The as cast yields null for any row not bound to a TaxInvoiceListViewModel, and such
            // rows are skipped.
            var invoice = dgvInvoices.Rows[args.RowIndex].DataBoundItem as TaxInvoiceListViewModel;
            if (invoice == null)
                return;

            // A null status becomes an empty string, so it matches neither approved name and the
            // row stays uncoloured.
            string approvalStatus = invoice.ApprovalStatus ?? string.Empty;
            // Compares against the enum member names from ToString, the same form that
            // OnApprovalStatusFilterChanged stores in _approvalStatusFilter.
            if (approvalStatus == TaxEnums.ApprovalStatus.APPROVED.ToString() || approvalStatus == TaxEnums.ApprovalStatus.SYSTEMIC_APPROVED.ToString())
            {
                // Uses the current theme's success colour, so the highlight follows whatever theme
                // is active.
                args.CellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
            }
        }
        #endregion

        #region Event Handlers - Filter Changes

        /// <summary>
        /// Refresh data on Enter key press.
        /// </summary>
        private void OnSearchEnter()
        {
            // The reload runs through RunSafe with the refresh context, the same pattern the other
            // filter handlers use.
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnSearchAsync(); }, UiStrings.RefreshContext());
        }
        #endregion

        #region Event Handlers - Toolbar Buttons

        /// <summary>
        /// Clear the live search text.
        /// </summary>
        private void ClearSearch()
        {
            // The text is emptied before the reload starts, so BuildFilter then sends an empty
            // SearchText.
            toolbar.TxtLiveSearch.Text = "";
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnSearchClearedAsync(); }, UiStrings.RefreshContext());
        }

        /// <summary>
        /// Handle status type filter change.
        /// </summary>
        private void OnSendStatusFilterChanged()
        {
            // The combo index itself becomes SendStatusId, with no enum cast. For example, picking
            // index 2 filters on SendStatusId 2, while index 0 (All) gives null.
            _sendStatusFilter = toolbar.CmbSelectType.SelectedIndex is not 0 ? toolbar.CmbSelectType.SelectedIndex : null;
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnSendStatusFilterAsync(); }, UiStrings.RefreshContext());
        }

        /// <summary>
        /// Handle status type 2 filter change.
        /// </summary>
        private void OnApprovalStatusFilterChanged()
        {
            // Index 0 gives null. Any other index minus 1 is cast to ApprovalStatus and stored by
            // name; for example, index 1 stores the name of the member whose value is 0. This
            // lines up with combo order only while the enum's values run 0, 1, 2 and so on.
            _approvalStatusFilter = (toolbar.CmbSelectType2.SelectedIndex is 0) ? null : ((TaxEnums.ApprovalStatus)(toolbar.CmbSelectType2.SelectedIndex - 1)).ToString();
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnApprovalStatusFilterAsync(); }, UiStrings.RefreshContext());
        }

        private void OnRevokedFilterChanged()
        {
            // Checked gives true, but unchecked gives null rather than false, so clearing the box
            // drops the revoked condition altogether.
            _revokedFilter = toolbar.ChkShowItem.Checked ? true : null;
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnRevokedFilterAsync(); }, UiStrings.RefreshContext());
        }

        private void OnLatestVersionFilterChanged()
        {
            // A plain bool with no null state; it starts true from the field initializer until the
            // checkbox changes it.
            _showLatestVersionOnly = toolbar.ChkShowItem2.Checked;
            EventHandlerExtensions.RunSafe(async () => { await ReloadOnLatestVersionFilterAsync(); }, UiStrings.RefreshContext());
        }

        private void PickFromDate()
        {
            // Opens the picker for the from-date box with OnFromDatePicked as the callback and
            // this form as the owner.
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtFromDate, OnFromDatePicked, this, false, 10, null, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void PickToDate()
        {
            // Same call as PickFromDate, but aimed at the to-date box and using the OnToDatePicked
            // callback.
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtToDate, OnToDatePicked, this, false, 10, null, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        #endregion

        #region Event Handlers - Split Panel & New Buttons

        /// <summary>
        /// Toggle the master panel visibility.
        /// </summary>
        private void OnToggleMasterClick(object? sender, EventArgs args)
        {
            // Flips the collapsed state of Panel2. Because the constructor starts it collapsed,
            // the first click shows it.
            splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
            // When Panel2 is collapsed the button offers Show, and when it is visible the button
            // offers Hide.
            btnToggleMaster.Text = splitContainer.Panel2Collapsed ? UiStrings.ShowMasterText() : UiStrings.HideMasterText();
        }

        private void OnServicesInfoClick(object? sender, EventArgs args)
        {
            // The services-info display runs through RunSafe under its own context string.
            EventHandlerExtensions.RunSafe(async () => { await ShowServicesInfoAsync(); }, UiStrings.ServicesInfoContext());
        }

        /// <summary>
        /// Handle "New Invoice" button click.
        /// </summary>
        private void OnNewInvoiceClick(object? sender, EventArgs args)
        {
            // Opening new invoices runs through RunSafe under the new-invoice context.
            // HasPermission is not called here.
            EventHandlerExtensions.RunSafe(async () => { await OpenNewInvoicesAsync(); }, UiStrings.NewInvoiceContext());
        }

        #endregion
    }
}
