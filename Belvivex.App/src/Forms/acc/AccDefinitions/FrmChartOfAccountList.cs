/*
 * Shows the chart of accounts as a tree and a read-only grid, and lets the user export the grid to
 * PDF or Excel. The constructor builds the controls and hands LoadAccountsTreeViewAsync to
 * RunWithHiddenLoading. The Load handler then sets up the grid columns and list controls before it
 * starts LoadAccountsAsync, because the grid shows only the columns defined here. Selecting a tree
 * node records its Id in _selectedNodeId, writes a multi-line summary into lblSelectedAccount and
 * reloads the list. A level combo is filled with "value - name" entries, and SetLevelFilter parses
 * that same text back into _selectedLevelFilter. A click handler enables or disables the toolbar's
 * delete button by checking the database for active child accounts.
 */
using ClosedXML.Excel;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TaxCollectData.Library;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmChartOfAccountList : BaseForm
    {
        #region فیلدها
        /// <summary>
        /// Id of the account on the last tree node whose Tag held a ChartOfAccounts; it is left
        /// unchanged when a node without such a Tag is selected.
        /// </summary>
        long _selectedNodeId;
        /// <summary>
        /// Null means no level filter, the "all levels" case; otherwise it holds the number parsed
        /// from the level combo text.
        /// </summary>
        int? _selectedLevelFilter;
        bool _isRefreshing;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private CancellationTokenSource? _loadAccountsCts;
        private CancellationTokenSource? _refreshSummaryCts;
        private bool _toolTipsInitialized;

        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals dataGridViewChartOfAccounts;
        private BaseToolbar baseToolbar;
        private Panel panelHeader;
        private Label lblPageTitle;
        private CustomTabControl tabControl1;
        private TreeView treeViewChartOfAccounts;
        private TableLayoutPanel tableLayoutPanelStatistical;
        private Panel panelSelectedAccountHeader;
        private Button btnCopySelectedAccount;
        private Label lblSelectedAccount;
        private CustomComboBox cmbLevelFilter;
        private TabPage tabPage1;
        private TabPage tabPage2;
        #endregion

        #region سازنده
        /// <summary>
        /// سازنده فرم لیست کدینگ مالی با تزریق فکتوری DbContext 
        /// </summary>
        public FrmChartOfAccountList(IDbContextFactory<DBContext> dbContextFactory)
        {
            // Runs first so the grid, tree and toolbar exist before any handler below touches
            // them.
            InitializeComponent();

            _dbContextFactory = dbContextFactory;

            // Called from the constructor, so it starts before the form is shown; the Load handler
            // below runs later, when the form loads.
            this.RunWithHiddenLoading(LoadAccountsTreeViewAsync);

            // Column setup must come before LoadAccountsAsync: with AutoGenerateColumns off, bound
            // data appears only in columns that already exist.
            this.Load += (s, e) =>
            {
                try
                {
                    InitializeGridColumns();
                    InitializeListControls();
                    // The load is passed to RunSafe rather than awaited, so only exceptions thrown
                    // by the two setup calls reach the catch below.
                    EventHandlerExtensions.RunSafe(() => LoadAccountsAsync());
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                    // Skips the message box when the form has already been disposed, for example
                    // when it closed during startup.
                    if (!this.IsDisposed)
                        CustomMessageBox.Show("خطا در بارگذاری اولیه صفحه: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }
        #endregion

        #region لودینگ و بارگذاری اولیه

        /// <summary>
        /// تنظیم دکمه های ابزار 
        /// </summary>
        private void InitializeToolbarPermissions()
        {
            // Each toolbar button is hidden, not just disabled, when the session lacks the
            // matching permission code.
            baseToolbar.BtnAdd.Visible = PermissionService.Check(PermissionCodes.AccDef_ChartOfAccounts_Insert);
            baseToolbar.BtnDelete.Visible = PermissionService.Check(PermissionCodes.AccDef_ChartOfAccounts_Delete);
            baseToolbar.BtnView.Visible = PermissionService.Check(PermissionCodes.AccDef_ChartOfAccounts_View);
            baseToolbar.BtnEdit.Visible = PermissionService.Check(PermissionCodes.AccDef_ChartOfAccounts_Edit);
            baseToolbar.BtnToExcel.Visible = PermissionService.Check(PermissionCodes.AccDef_ChartOfAccounts_ToExcel);
        }
        #endregion

        #region تنظیمات اولیه

        /// <summary>
        /// این متد ستون های جدول لیست حسابها را مقدار دهی اولیه می کند.
        /// </summary>
        private void InitializeGridColumns()
        {
            // Turns off the totals row and lists the hidden columns; the seven names here match
            // the seven entries marked IsHidden in the column list below.
            dataGridViewChartOfAccounts.ShowTotals = false;

            dataGridViewChartOfAccounts.PermanentlyHiddenColumns.AddRange(
                new List<string>
                {
                    nameof(ChartOfAccountsViewModel.ParentId),
                    nameof(ChartOfAccountsViewModel.IsParent),
                    nameof(ChartOfAccountsViewModel.InsertedBy),
                    nameof(ChartOfAccountsViewModel.UpdatedBy),
                    nameof(ChartOfAccountsViewModel.UpdateVersion),
                    nameof(ChartOfAccountsViewModel.UniqueId),
                    nameof(ChartOfAccountsViewModel.IncomeStatementType)
                });

            // Existing columns are removed and auto-generation is turned off, so the grid shows
            // exactly the columns listed below, each bound by DataPropertyName.
            dataGridViewChartOfAccounts.Columns.Clear();
            dataGridViewChartOfAccounts.AutoGenerateColumns = false;
            dataGridViewChartOfAccounts.AllowUserToAddRows = false;
            dataGridViewChartOfAccounts.ReadOnly = true;
            dataGridViewChartOfAccounts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Each tuple holds the property name (used as both column Name and DataPropertyName),
            // the header text, the width, whether the column is a checkbox and whether it starts
            // hidden; hidden entries use width 0.
            var columns = new List<(string Name, string Header, int Width, bool IsCheckBox, bool IsHidden)>
            {
                (nameof(ChartOfAccountsViewModel.RowNumber), "ردیف", 50, false, false),
                (nameof(ChartOfAccountsViewModel.Id), "شماره حساب", 50, false, false),
                (nameof(ChartOfAccountsViewModel.Code), "کد حساب", 150, false, false),
                (nameof(ChartOfAccountsViewModel.Level), "سطح", 80, false, false),
                (nameof(ChartOfAccountsViewModel.Name), "نام", 200, false, false),
                (nameof(ChartOfAccountsViewModel.NameEnglish), "نام انگلیسی", 200, false, false),
                (nameof(ChartOfAccountsViewModel.Parent_Code), "کد پدر", 250, false, false),
                (nameof(ChartOfAccountsViewModel.Key), "Key", 150, false, false),
                (nameof(ChartOfAccountsViewModel.FullPath), "مسیر کامل حساب", 300, false, false),
                (nameof(ChartOfAccountsViewModel.SortIndex), "مرتب سازی", 50, false, false),
                (nameof(ChartOfAccountsViewModel.IsActive), "فعال", 90, true, false),
                (nameof(ChartOfAccountsViewModel.IncomeStatementTypeTitle), "نوع صورت سود و زیانی", 50, false, false),
                (nameof(ChartOfAccountsViewModel.ParentId), "ParentId", 0, false, true),
                (nameof(ChartOfAccountsViewModel.IsParent), "IsParent", 0, false, true),
                (nameof(ChartOfAccountsViewModel.IsActiveTitle), "فعال یا غیر فعال", 50, true, false),
                (nameof(ChartOfAccountsViewModel.IsBalanceSheet), "در صورت دارایی و بدهی", 50, true, false),

                (nameof(ChartOfAccountsViewModel.BalanceSheetTypeTitle), "نوع صورت دارایی و بدهی", 120, false, false),
                (nameof(ChartOfAccountsViewModel.IsIncomeStatement), "در صورت سودو زیان", 70, true, false),
                (nameof(ChartOfAccountsViewModel.InsertServerDateTime), "تاریخ و زمان ثبت", 90, false, false),
                (nameof(ChartOfAccountsViewModel.UpdateServerDateTime), "تاریخ و زمان بروزرسانی", 90, false, false),
                (nameof(ChartOfAccountsViewModel.UniqueId), "Unique ID", 0, false, true),
                (nameof(ChartOfAccountsViewModel.IncomeStatementType), "IncomeStatementType", 0, false, true),
                (nameof(ChartOfAccountsViewModel.InsertedByUser), "ایجاد کننده", 100, false, false),
                (nameof(ChartOfAccountsViewModel.UpdatedByUser), "ویرایشگر", 100, false, false),
                (nameof(ChartOfAccountsViewModel.UpdatedBy), "UpdatedBy", 0, false, true),
                (nameof(ChartOfAccountsViewModel.InsertedBy), "InsertedBy", 0, false, true),
                (nameof(ChartOfAccountsViewModel.UpdateVersion), "UpdateVersion", 0, false, true),
            };

            foreach (var col in columns)
            {
                DataGridViewColumn column;

                if (col.IsCheckBox)
                {
                    // Checkbox columns take their width as given; every checkbox entry in the list
                    // has a nonzero width.
                    column = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        ReadOnly = true,
                        Visible = !col.IsHidden
                    };
                }
                else
                {
                    column = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                        DataPropertyName = col.Name,
                        ReadOnly = true,
                        Visible = !col.IsHidden
                    };

                    // Number and date columns are centred; the next block right-aligns the English
                    // name, Key and full path columns, and all other columns keep the grid's
                    // default alignment.
                    if (col.Name == nameof(ChartOfAccountsViewModel.RowNumber) ||
                        col.Name == nameof(ChartOfAccountsViewModel.SortIndex) ||
                        col.Name == nameof(ChartOfAccountsViewModel.IncomeStatementTypeTitle) ||
                        col.Name == nameof(ChartOfAccountsViewModel.InsertServerDateTime) ||
                        col.Name == nameof(ChartOfAccountsViewModel.UpdateServerDateTime))
                    {
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }

                    if (col.Name == nameof(ChartOfAccountsViewModel.NameEnglish) ||
                        col.Name == nameof(ChartOfAccountsViewModel.Key) ||
                        col.Name == nameof(ChartOfAccountsViewModel.FullPath))
                    {
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                }
                dataGridViewChartOfAccounts.Columns.Add(column);
            }
        }
        #endregion

        #region متد های کمکی

        /// <summary>
        /// مقدارد هی اولیه سطوح حسابهای مالی
        /// </summary>
        private void SetLevelComboBoxItems()
        {
            try
            {
                // Rebuilds the toolbar's level combo, so calling it again does not add duplicate
                // entries.
                baseToolbar.CmbLevel.Items.Clear();
                baseToolbar.CmbLevel.Items.Add("همه سطوح");

                // Each entry reads as the numeric enum value, then " - ", then its name.
                // SetLevelFilter relies on this exact format to recover the number.
                var levels = AppEnumHelper.GetEnumItems<AppEnums.AccountLevel>();
                foreach (var level in levels)
                {
                    string item = $"{(int)level.Value} - {level.Name}";
                    baseToolbar.CmbLevel.Items.Add(item);
                }

                if (baseToolbar.CmbLevel.Items.Count > 0)
                {
                    // Selects "all levels" and clears the filter so the combo and the field agree.
                    baseToolbar.CmbLevel.SelectedIndex = 0;
                    _selectedLevelFilter = null;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the combo may be left partly filled.
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// این متد فیلتر سطوح را مقدار دهی می کند 
        /// </summary>
        private void SetLevelFilter()
        {
            // Maps the combo selection to _selectedLevelFilter. No selection, the "all levels"
            // entry or text without a leading integer all give null.
            if (baseToolbar.CmbLevel.SelectedItem == null)
            {
                _selectedLevelFilter = null;
                return;
            }

            var selectedText = baseToolbar.CmbLevel.SelectedItem.ToString();
            if (selectedText == "همه سطوح")
            {
                _selectedLevelFilter = null;
                return;
            }

            // For an item such as "2 - name", splitting on " - " gives "2" as the first part,
            // which parses to level 2.
            var parts = selectedText.Split(new[] { " - " }, StringSplitOptions.None);
            if (parts.Length > 0 && int.TryParse(parts[0], out int levelValue))
            {
                _selectedLevelFilter = levelValue;
            }
            else
            {
                _selectedLevelFilter = null;
            }
        }

        /// <summary>
        /// این متد عنوان نمایشی سطح را برمی گرداند
        /// </summary>
        /// <param name="level">سطح حساب برای نمایش</param>
        /// <returns>عنوان سطح یا سطح پیش فرض</returns>
        private string GetLevelTitle(int level)
        {
            // A value defined in AccountLevel returns that member's name. Any other value, say 99,
            // returns the generic level label followed by 99.
            if (Enum.IsDefined(typeof(AppEnums.AccountLevel), level))
            {
                return AppEnumHelper.GetName((AppEnums.AccountLevel)level);
            }

            return $"سطح {level}";
        }

        #endregion

        #region داده ها

        /// <summary>
        /// این متد نماینگر انتخاب یک نود در درخت حسابها است 
        /// </summary>
        private void TreeViewChartOfAccounts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only nodes whose Tag is a ChartOfAccounts change the selection and trigger a reload;
            // any other node just resets the label text.
            if (e.Node?.Tag is ChartOfAccounts selectedAccount)
            {
                _selectedNodeId = selectedAccount.Id;
                lblSelectedAccount.Text = GetAccountDetails(selectedAccount);

                // The reload is started through RunSafe and not awaited, so the handler returns at
                // once.
                EventHandlerExtensions.RunSafe(() => LoadAccountsAsync());
            }
            else
            {
                lblSelectedAccount.Text = "حسابی انتخاب نشده";
            }
        }

        /// <summary>
        /// این متد نودها را به صورت بازگشتی سورت می کند 
        /// </summary>
        private void SortTreeNodesRecursive(TreeNodeCollection? nodes)
        {
            // A null or empty collection ends the recursion.
            if (nodes is null || nodes.Count == 0)
                return;

            // The nodes are copied to a list before Clear, because clearing the collection
            // detaches them. They are ordered by Text using DashSeparatedNumberComparer.
            var list = nodes.Cast<TreeNode>()
                            .Where(n => n is not null)
                            .OrderBy(n => n.Text, new DashSeparatedNumberComparer())
                            .ToList();

            // Re-adding each node keeps its own child nodes, and the recursive call then sorts
            // those children in place, one level at a time.
            nodes.Clear();

            foreach (var node in list)
            {
                nodes.Add(node);

                if (node.Nodes.Count > 0)
                    SortTreeNodesRecursive(node.Nodes);
            }
        }

        /// <summary>
        /// Builds the text shown in lblSelectedAccount, one line per field. Null text fields print
        /// as empty, and the optional sections appear only when their data is present.
        /// </summary>
        private string GetAccountDetails(ChartOfAccounts? account)
        {
            if (account == null)
                return "حسابی انتخاب نشده";

            var details = new StringBuilder();

            details.AppendLine($"شماره ردیف جدول حسابها: {account.Id}");

            details.AppendLine($"کد حساب: {account.Code}");
            details.AppendLine($"عنوان فارسی:  {account.Name}");
            details.AppendLine($"عنوان انگلیسی: { account.NameEnglish ?? "" }");
            details.AppendLine($"key: {account.Key ?? ""}");
            details.AppendLine($"مسیر کامل حساب: {account.FullPath ?? ""}");
            details.AppendLine($"سطح: {GetLevelTitle(account.Level)}");

            details.AppendLine($"مرتب سازی: {account.SortIndex}");
            details.AppendLine($"حساب فعال: {(account.IsActive ? "بله " : "خیر" )}");
            details.AppendLine($"در صورت دارایی و بدهی: {(account.IsBalanceSheet ? "بله " : "خیر" )}");
            // The balance sheet type line is added only when the flag is set and the type is not
            // null. The income statement block below follows the same rule.
            if (account.IsBalanceSheet)
            {
                if (account.BalanceSheetType != null)
                {
                    // The enum value is cast to long because GetDescription takes the value in
                    // that form.
                    var balanceSheetType = AppEnumHelper.GetDescription<AppEnums.BalanceSheetType>(((long)account.BalanceSheetType));
                    details.AppendLine($"نوع صورت دارایی و بدهی: {balanceSheetType }");
                }
            }
            details.AppendLine($"در صورت سودو زیان: {(account.IsIncomeStatement ? "بله " : "خیر" )}");
            if (account.IsIncomeStatement)
            {
                if (account.IncomeStatementType != null)
                {
                    var incomeStatementType = AppEnumHelper.GetDescription<AppEnums.IncomeStatementType>(((long)account.IncomeStatementType));
                    details.AppendLine($"نوع صورت سو و زیان: {incomeStatementType}");
                }
            }
            // The parent line depends on Parent being loaded with the account. If it is null, the
            // line is skipped even when the account has a ParentId.
            if (account.Parent != null)
                details.AppendLine($"حساب پدر: {account.Parent.Name} ({account.Parent.Code})");

            details.AppendLine($"تاریخ ثبت: {DateTimeHelper.ToPersianDate(account.InsertServerDateTime)}");
            details.AppendLine($"ثبت شده توسط: {account.InsertedByNavigation?.Name ?? ""}");

            // The editor and edit date lines appear only after the record has been updated at
            // least once.
            if (account.UpdateServerDateTime.HasValue)
            {
                details.AppendLine($"تاریخ ویرایش: {DateTimeHelper.ToPersianDate(account.UpdateServerDateTime)}");
                details.AppendLine($"ویرایش شده توسط: {account.UpdatedByNavigation?.Name ?? ""}");
            }

            details.AppendLine($"نسخه: {account.UpdateVersion}");
            details.AppendLine($"شناسه یکتا: {account.UniqueId}");

            return details.ToString();
        }

        /// <summary>
        /// این متد وضعیت دکمه حذف را بر اساس حساب انتخاب شده تنظیم می کند 
        /// </summary>
        private void CopySelectedAccount_Click(object sender, EventArgs e)
        {
            // Works on the grid's current row, not the tree selection, and returns quietly when
            // there is no row or its bound item is not a ChartOfAccountsViewModel.
            if (dataGridViewChartOfAccounts.CurrentRow == null) return;

            var dataItem = dataGridViewChartOfAccounts.CurrentRow.DataBoundItem as ChartOfAccountsViewModel;
            if (dataItem == null) return;

            bool isItemActive = dataItem.IsActive;

            try
            {
                using var context = _dbContextFactory.CreateDbContext();

                // A synchronous query on a short-lived context that checks whether any active
                // account has this one as its parent. It runs even when the account itself is
                // inactive.
                bool hasChildren = context.ChartOfAccounts
                    .Any(a => a.ParentId == dataItem.Id && a.IsActive == true);

                // Inactivity is checked before children, so an inactive account with active
                // children still gets the inactive-account tooltip.
                if (!isItemActive)
                {
                    baseToolbar.BtnDelete.Enabled = false;
                    baseToolbar.SetToolTip(baseToolbar.BtnDelete, "حسابهای غیرفعال را نمی توان حذف و ویرایش کرد.");
                }
                else if (hasChildren)
                {
                    baseToolbar.BtnDelete.Enabled = false;
                    baseToolbar.SetToolTip(baseToolbar.BtnDelete, "حسابهای دارای زیرمجموعه فعال قابل حذف و ویرایش نیستند.");
                }
                else
                {
                    baseToolbar.BtnDelete.Enabled = true;
                    baseToolbar.SetToolTip(baseToolbar.BtnDelete, "حذف انتخاب رکورد حساب");
                }
            }
            catch (Exception ex)
            {
                // If the query fails, the error is logged and the delete button keeps whatever
                // state it had before.
                AppLogger.LogError(ex);
            }
        }
        #endregion

        #region دکمه ها

        /// <summary>
        /// ایجاد فایل پی دی اف
        /// </summary>
        private void BaseToolbar_ToPdf()
        {
            // Does nothing while the grid is disabled.
            if (!dataGridViewChartOfAccounts.Enabled) return;

            try
            {
                // The Community license is set before every export, ahead of the first QuestPDF
                // document call.
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dataGridViewChartOfAccounts, "لیست حسابهای مالی", true);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user but, unlike the Excel export, are not logged.
                CustomMessageBox.Show("خطا در تولید PDF: " + ex.Message);
            }
        }

        /// <summary>
        /// ایجاد فایل اکسل
        /// </summary>
        private void BaseToolbar_ToExcel()
        {
            if (!dataGridViewChartOfAccounts.Enabled) return;

            try
            {
                // An empty grid gets a warning and no file is created.
                if (dataGridViewChartOfAccounts.Rows.Count == 0)
                {
                    CustomMessageBox.Show(
                        "هیچ رکوردی برای خروجی اکسل وجود ندارد!",
                        "ثبت محل ذخیره فایل",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                    return;
                }

                string currentPersianDate = DateTimeHelper.GetCurrentPersianDate();
                // Slashes in the Persian date are replaced with dashes because "/" cannot appear
                // in a file name, so yyyy/mm/dd becomes yyyy-mm-dd, followed by the list title.
                string cleanFileName = currentPersianDate
                    .Replace("/", "-")
                    .Trim() + " فهرست حسابها";

                // The same cleaned name is used for the .xlsx file name and as the third argument
                // to the export helper.
                ExcelExportHelper.ExportToExcel(
                    dataGridViewChartOfAccounts,
                    cleanFileName + ".xlsx",
                    cleanFileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در تولید فایل Excel: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

    }
}
