/*
 * Lists accounting document configuration rules in two tabs: a grid and a tree that groups them by
 * document type. A toolbar combo of document types and a checkbox for system items filter both
 * views. The constructor wires the toolbar, fills the combo, hooks events and applies permissions.
 * Loading the form builds the grid columns and starts the first load. Every load cancels the
 * previous one through a shared token source, then fills the grid and the tree in turn, each from
 * its own query. The view, edit, delete and toggle actions read the selected grid row. Changes
 * that succeed trigger a reload.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using QuestPDF.Infrastructure;
using System.Data;

namespace Belvivex.App.Forms.acc.AccDocConfig
{
    public class FrmAccDocConfigList : BaseForm
    {

        #region متغیرهای فرم

        /// <summary>
        /// Document type filter that both queries read. 0 means all types and matches the "All" row
        /// the combo gets first. CmbSelectTypeChangedAsync sets it and RefreshAsync resets it to 0.
        /// A value above 0 also makes the tree open fully expanded.
        /// </summary>
        private long _selectedAccDocTypeId;
        /// <summary>
        /// Every query and every save opens and disposes its own context from this factory, so the
        /// grid load, tree load, delete and toggle never share tracked entities.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Token source of the load now running. Each LoadDataAsync call cancels and replaces it,
        /// so only the newest load reaches the controls. OnFormClosing cancels it too.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        private CancellationTokenSource? _viewCts;
        /// <summary>
        /// Set only by RefreshAsync while it moves the combo back to "All". The combo and checkbox
        /// handlers return early while it is set, which leaves RefreshAsync's own call as the
        /// single reload.
        /// </summary>
        private bool _isLoading = false;

        /// <summary>
        /// Owns the two context menus created with it and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel pnlTop;
        /// <summary>
        /// The grid whose selected row supplies the Id and IsSystem values for every row action,
        /// including those started from the tree.
        /// </summary>
        private DataGridViewTotals dgvItems;
        private ContextMenuStrip cmsGrid;
        private ToolStripMenuItem tsmiEdit;
        private ToolStripMenuItem tsmiToggleActive;
        private ToolStripSeparator tsmiSeparator;
        private ToolStripMenuItem tsmiDelete;
        private BaseToolbar baseToolbar;
        private Panel pnlBottom;
        private CustomTabControl tcvItems;
        private TabPage tpGrid;
        private TabPage tpItems;
        private TreeView tvItems;
        private ContextMenuStrip cmsTree;
        private ToolStripMenuItem tsbtnExpandAll;
        private ToolStripMenuItem tsbtnCollapseAll;
        private ToolStripMenuItem tsbtnExpandSelected;
        private ToolStripMenuItem tsbtnCollapseSelected;
        private ToolStripSeparator tsSeparatorTree;
        private ToolStripMenuItem tsbtnRefreshTree;
        private TableLayoutPanel tlpTree;
        private Label lblItemInfo;

        #endregion

        #region سازنده

        /// <summary>
        /// Controls are created first because both the async setup and the Load handler use them.
        /// The data load waits for the Load event, after the grid columns exist.
        /// </summary>
        public FrmAccDocConfigList(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;

            this.RunWithHiddenLoading(() => InitializeFormAsync(),
            AppEnums.MessageType.Info.ToArray());
            this.Load += OnFormLoad;
        }

        /// <summary>
        /// The toolbar events are wired before the combo is filled. Permissions are applied last,
        /// after the toolbar has hidden its unused buttons, so the permission-based visibility is
        /// the final setting.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            await ConfigureButtonsAsync();
            await LoadAccDocTypesComboAsync();
            ConfigureEvents();
            ConfigureAccess();
        }

        /// <summary>
        /// Columns must be built before LoadDataAsync binds any rows. AutoGenerateColumns is off,
        /// so rows bound to a grid with no columns would show nothing. Only exceptions thrown
        /// synchronously here are caught and logged. The load itself goes through RunSafe and
        /// handles its own errors.
        /// </summary>
        private void OnFormLoad(object? sender, EventArgs e)
        {
            try
            {
                ConfigureGridView();

                EventHandlerExtensions.RunSafe(LoadDataAsync, AppEnums.MessageType.Error.ToArray());
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری فرم:\n" + ex.Message, "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region تنظیمات رویدادها

        private void ConfigureEvents()
        {
            // رویداد دابل‌کلیک روی جدول
            dgvItems.CellDoubleClick += (_, e) =>
            {
                // RowIndex is -1 for the column header, so a double-click on the header does not
                // open a rule.
                if (e.RowIndex >= 0)
                {
                    EventHandlerExtensions.RunSafe(BtnViewClick, AppEnums.MessageType.Edit.ToArray());
                }
            };

            // رویداد انتخاب درخت
            tvItems.ShowNodeToolTips = true;
            // The node's Tag tells the node kinds apart. A DocConfigTreeItem marks a rule leaf, a
            // string holding the document type name marks a group node, and anything else clears
            // the info label.
            tvItems.AfterSelect += (sender, e) =>
            {
                var item = e.Node?.Tag as DocConfigTreeItem;
                if (item != null)
                {
                    // همگام‌سازی با grid
                    foreach (DataGridViewRow row in dgvItems.Rows)
                    {
                        // Selects and scrolls to the grid row whose hidden Id cell equals the
                        // leaf's Id. The tree's Enter and double-click actions call BtnViewClick,
                        // which reads the grid selection, so they act on the rule picked here. If
                        // no row matches, the grid selection is left as it was.
                        if (row.Cells[AppEnums.eFieldName.Id.ToString()].Value != null &&
                            Convert.ToInt64(row.Cells[AppEnums.eFieldName.Id.ToString()].Value) == item.Id)
                        {
                            dgvItems.ClearSelection();
                            row.Selected = true;
                            dgvItems.FirstDisplayedScrollingRowIndex = row.Index;
                            break;
                        }
                    }

                    // نمایش اطلاعات در پنل
                    string info = $"نوع سند: {item.DocType}\n" +
                                  $"کد فنی: {item.ConfigKey}\n" +
                                  $"نام: {item.ConfigName}\n" +
                                  $"سمت حسابداری: {item.SideType}\n" +
                                  $"ردیف: {item.SortIndex}\n" +
                                  $"اختیاری: {(item.IsOptional ? "بله" : "خیر")}\n" +
                                  $"سیستمی: {(item.IsSystem ? "بله" : "خیر")}\n" +
                                  $"فیلد مبلغ: {item.AmountField}\n" +
                                  $"حساب تفصیلی: {(item.UseFloatAccount ? "بله" : "خیر")}\n" +
                                  $"فیلد ارزی: {item.FloatAccountFieldDisplayName ?? string.Empty}";
                    // FloatAccountFieldDisplayName holds "---" when the rule does not use a float
                    // account, and a resolved name otherwise. Both values are set in
                    // LoadTreeViewAsync.
                    lblItemInfo.Text = info;
                }
                else
                {
                    var docType = e.Node?.Tag as string;
                    if (docType != null)
                    {
                        // The count is the number of child rule nodes, the same number the group
                        // node shows in its text.
                        int itemCount = e.Node?.Nodes.Count ?? 0;
                        lblItemInfo.Text = $"نوع سند: {docType}\nتعداد آیتم‌ها: {itemCount}";
                    }
                    else
                    {
                        lblItemInfo.Text = string.Empty;
                    }
                }
            };

            // The keypad +, - and * keys expand, collapse and fully expand the selected node. F5
            // reloads. Setting Handled stops the TreeView's own handling of these keys. Enter is
            // marked handled even on a group node, where it does nothing.
            tvItems.KeyDown += (sender, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Add: // باز کردن آیتم انتخاب شده
                        tvItems.SelectedNode?.Expand();
                        e.Handled = true;
                        break;
                    case Keys.Subtract: // بستن آیتم انتخاب شده
                        tvItems.SelectedNode?.Collapse();
                        e.Handled = true;
                        break;
                    case Keys.Multiply: // باز کردن تمام زیرآیتم‌های آیتم انتخاب شده
                        tvItems.SelectedNode?.ExpandAll();
                        e.Handled = true;
                        break;
                    case Keys.F5:
                        EventHandlerExtensions.RunSafe(LoadDataAsync, AppEnums.MessageType.Info.ToArray());
                        e.Handled = true;
                        break;

                    case Keys.Enter:
                        // Only rule leaves open the view dialog. The grid row was already selected
                        // by AfterSelect.
                        if (tvItems.SelectedNode?.Tag is DocConfigTreeItem)
                        {
                            EventHandlerExtensions.RunSafe(BtnViewClick, AppEnums.MessageType.Edit.ToArray());
                        }
                        e.Handled = true;
                        break;
                }
            };

            tvItems.NodeMouseDoubleClick += (_, e) =>
            {
                if (e.Node?.Tag is DocConfigTreeItem)
                {
                    EventHandlerExtensions.RunSafe(BtnViewClick, AppEnums.MessageType.Edit.ToArray());
                }
            };

            // Switching to the tree tab reloads only while the tree has no nodes. LoadDataAsync
            // reloads the grid as well. If the filters match no rules, the tree stays empty and
            // every switch to the tab reloads again.
            tcvItems.SelectedIndexChanged += (_, _) =>
            {
                if (tcvItems.SelectedTab == tpItems && tvItems.Nodes.Count == 0)
                {
                    EventHandlerExtensions.RunSafe(LoadDataAsync, AppEnums.MessageType.Info.ToArray());
                }
            };
            // منوی زمینه جدول
            tsmiEdit.Click += (s, ev) => EventHandlerExtensions.RunSafe(BtnEditClick, AppEnums.MessageType.Update.ToArray());
            // Toggling needs Update permission to be visible (see ConfigureAccess). It uses the
            // same grid-row checks as edit and delete.
            tsmiToggleActive.Click += (s, ev) => EventHandlerExtensions.RunSafe(ToggleActiveAsync, AppEnums.MessageType.Warning.ToArray());
            // The context-menu delete calls DeleteAsync directly. The toolbar reaches the same
            // method through BtnDeleteClick.
            tsmiDelete.Click += (s, ev) => EventHandlerExtensions.RunSafe(DeleteAsync, AppEnums.MessageType.Delete.ToArray());
            // منوی زمینه درخت
            tsbtnExpandAll.Click += (s, ev) =>
            {
                // BeginUpdate and EndUpdate stop the tree repainting once per node while every
                // node changes state.
                tvItems.BeginUpdate();
                tvItems.ExpandAll();
                tvItems.EndUpdate();
            };
            tsbtnCollapseAll.Click += (s, ev) =>
            {
                tvItems.BeginUpdate();
                tvItems.CollapseAll();
                tvItems.EndUpdate();
            };
            tsbtnExpandSelected.Click += (s, ev) => tvItems.SelectedNode?.Expand();
            tsbtnCollapseSelected.Click += (s, ev) => tvItems.SelectedNode?.Collapse();
            // The tree's refresh reloads the grid too, because LoadDataAsync always fills both
            // views.
            tsbtnRefreshTree.Click += (s, ev) => EventHandlerExtensions.RunSafe(LoadDataAsync, AppEnums.MessageType.Info.ToArray());
        }

        /// <summary>
        /// Every toolbar action except PDF export and exit runs through RunSafe with a message
        /// type. The combo is widened to 230 so longer document type names fit.
        /// </summary>
        private async Task ConfigureButtonsAsync()
        {
            baseToolbar.CmbSelectTypeIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(CmbSelectTypeChangedAsync, AppEnums.MessageType.Info.ToArray());
            baseToolbar.CmbSelectType.Width = 230;
            baseToolbar.ShowItemChanged += (s, e) => EventHandlerExtensions.RunSafe(ShowItemChangedAsync, AppEnums.MessageType.Info.ToArray());
            baseToolbar.ChkShowItem.Text = "نمایش آیتم‌های سیستمی";
            baseToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnAddClick, AppEnums.MessageType.Add.ToArray());
            baseToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnViewClick, AppEnums.MessageType.Edit.ToArray());
            baseToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnDeleteClick, AppEnums.MessageType.Delete.ToArray());
            baseToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(BtnEditClick, AppEnums.MessageType.Update.ToArray());
            baseToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(RefreshAsync, AppEnums.MessageType.Info.ToArray());
            // PDF export runs synchronously and outside RunSafe, so its own try/catch is its only
            // error handling.
            baseToolbar.ToPDFClicked += (s, e) => ExportToPdf();
            baseToolbar.ToExcelClicked += (s, e) => EventHandlerExtensions.RunSafe(ExportToExcelAsync, AppEnums.MessageType.Info.ToArray());
            baseToolbar.ExitClicked += (s, e) => Close();

            // Runs after every handler is attached. The toolbar decides which buttons to hide from
            // this wiring.
            await baseToolbar.AutoHideUnusedButtonsAsync();
        }

        #endregion

        #region متدهای کمکی

        /// <summary>
        /// PermissionService.Check takes the CRUD type as a byte. These checks only set Visible on
        /// buttons and menu items. The handler methods do not check permissions themselves, and the
        /// View action is not gated here.
        /// </summary>
        private void ConfigureAccess()
        {
            // بارگذاری دسترسی کاربر برای دکمه‌ها
            baseToolbar.BtnAdd.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Create);
            baseToolbar.BtnDelete.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Delete);
            baseToolbar.BtnEdit.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Update);

            // دسترسی منوی زمینه جدول
            tsmiEdit.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Update);
            tsmiToggleActive.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Update);
            tsmiDelete.Visible = PermissionService.Check((byte)AppEnums.eCrudType.Delete);
        }

        /// <summary>
        /// Runs on each Load. It clears any existing columns and adds them again from the table
        /// below. Id and ChartOfAccountId are both added to PermanentlyHiddenColumns and created
        /// with Visible set to false.
        /// </summary>
        private void ConfigureGridView()
        {
            // مخفی کردن ستون‌های غیرضروری
            dgvItems.PermanentlyHiddenColumns.AddRange(new[] {
                                                                AppEnums.eFieldName.Id.ToString(),
                                                                 nameof(AccDocConfigs.ChartOfAccountId)
                                });
            // The rule list has no numeric columns to total, so the totals row of
            // DataGridViewTotals is turned off.
            dgvItems.ShowTotals = false;

            // تنظیمات دیتاگرید
            dgvItems.Columns.Clear();
            // Only the declared columns appear. Each column's DataPropertyName equals its Name, so
            // it binds to the property of the same name in the anonymous rows built in
            // LoadGridAsync. Renaming a projected property without renaming its column leaves that
            // column blank.
            dgvItems.AutoGenerateColumns = false;
            dgvItems.AllowUserToAddRows = false;
            dgvItems.ReadOnly = true;
            dgvItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvItems.MultiSelect = false;
            dgvItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // تعریف ستون‌ها
            var columns = new[]
            {
                new { Name = "RowNumber", Header = DataGridViewHelper.ColumnName.RowId, Width = 45, Visible = true, DataType = typeof(long), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.ConfigKey), Header = DataGridViewHelper.ColumnName.TecCode, Width = 150, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.ConfigName), Header = DataGridViewHelper.ColumnName.ItemName, Width = 200, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = "DocTypeName", Header = "نوع سند", Width = 250, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.SideType), Header = DataGridViewHelper.ColumnName.SideType, Width = 80, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.SortIndex), Header = DataGridViewHelper.ColumnName.SortIndex, Width = 60, Visible = true, DataType = typeof(int), Format = "N0", ReadOnly = true },
                new { Name = nameof(AccDocConfigs.IsOptional), Header = DataGridViewHelper.ColumnName.IsOptional, Width = 70, Visible = true, DataType = typeof(bool), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.IsSystem), Header = DataGridViewHelper.ColumnName.IsSystem, Width = 70, Visible = true, DataType = typeof(bool), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.IsActive), Header = DataGridViewHelper.ColumnName.IsActive, Width = 60, Visible = true, DataType = typeof(bool), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.AmountSourceField), Header = DataGridViewHelper.ColumnName.AmountField, Width = 140, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.UseFloatAccount), Header = DataGridViewHelper.ColumnName.UseFloatAccount, Width = 70, Visible = true, DataType = typeof(bool), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.FloatAccountSourceField), Header = DataGridViewHelper.ColumnName.FloatAccountSourceField, Width = 170, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.Description), Header = "توضیحات", Width = 200, Visible = true, DataType = typeof(string), Format = string.Empty, ReadOnly = true },
                // ستون های مخفی
                new { Name = AppEnums.eFieldName.Id.ToString(), Header = DataGridViewHelper.ColumnName.AccDocTypeId, Width = 50, Visible = false, DataType = typeof(long), Format = string.Empty, ReadOnly = true },
                new { Name = nameof(AccDocConfigs.ChartOfAccountId), Header = DataGridViewHelper.ColumnName.ChartOfAccountId, Width = 50, Visible = false, DataType = typeof(long), Format = string.Empty, ReadOnly = true }
                        };
            // The four boolean fields become checkbox columns and all others become text columns.
            // Each column keeps its declared data type in Tag.
            columns.ToList().ForEach(col =>
            {
                if (col.Name == nameof(AccDocConfigs.IsOptional) ||
                    col.Name == nameof(AccDocConfigs.IsSystem) ||
                    col.Name == nameof(AccDocConfigs.IsActive) ||
                    col.Name == nameof(AccDocConfigs.UseFloatAccount))
                {
                    var checkColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Visible,
                        ReadOnly = col.ReadOnly,
                        Tag = col.DataType
                        
                    };
                    dgvItems.Columns.Add(checkColumn);
                }
                else
                {
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        HeaderText = col.Header,
                        Width = col.Width,
                        DataPropertyName = col.Name,
                        Visible = col.Visible,
                        ReadOnly = col.ReadOnly,
                        Tag = col.DataType
                    };

                    // Only SortIndex carries a format (N0). All other entries have an empty format
                    // and keep the default.
                    if (!string.IsNullOrEmpty(col.Format))
                        column.DefaultCellStyle.Format = col.Format;

                    // تراز بندی برای ستون های خاص
                    if (col.Name == "RowNumber" || col.Name == nameof(AccDocConfigs.SortIndex))
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    // The name and the two source-field columns are aligned right, which suits the
                    // right-to-left grid text.
                    if (col.Name == nameof(AccDocConfigs.ConfigName) || col.Name == nameof(AccDocConfigs.AmountSourceField) ||
                        col.Name == nameof(AccDocConfigs.FloatAccountSourceField))
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                    dgvItems.Columns.Add(column);

                }

            });
        }

        /// <summary>
        /// Builds a DataTable with a long Id column and a Name column. Row 0 has Id 0L and the
        /// "All" name, and the real document types follow, ordered by SortIndex. The Id column is
        /// typed long so SelectedValue arrives as a boxed long, which CmbSelectTypeChangedAsync
        /// matches with "is long". On failure the error is shown but not logged, and the combo
        /// stays unbound.
        /// </summary>
        private async Task LoadAccDocTypesComboAsync()
        {
            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var accDocTypes = await db.AccDocTypes.OrderBy(x => x.SortIndex).ToListAsync();

                var nameLabels = new DataTable();
                nameLabels.Columns.Add(AppEnums.eFieldName.Id.ToString(), typeof(long));
                nameLabels.Columns.Add(AppEnums.eFieldName.Name.ToString(), typeof(string));

                nameLabels.Rows.Add(0L, AppEnumHelper.GetName(AppEnums.eCrudType.All));
                foreach (var item in accDocTypes)
                {
                    nameLabels.Rows.Add(item.Id, item.Name);
                }

                baseToolbar.CmbSelectType.DataSource = nameLabels;
                baseToolbar.CmbSelectType.DisplayMember = AppEnums.eFieldName.Name.ToString();
                baseToolbar.CmbSelectType.ValueMember = AppEnums.eFieldName.Id.ToString();
                // Starts on "All", which matches the initial filter value of 0.
                baseToolbar.CmbSelectType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در بارگذاری انواع سند: " + ex.Message, "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cancels and replaces the previous token, then copies the new token into a local.
        /// Replacing _loadCts later does not change which token this run checks. The grid runs
        /// before the tree, and a cancellation between them skips the tree.
        /// OperationCanceledException is swallowed because a newer load or the closing form caused
        /// it.
        /// </summary>
        private async Task LoadDataAsync()
        {
            _loadCts?.Cancel();
            _loadCts?.Dispose();
            _loadCts = new CancellationTokenSource();

            var token = _loadCts.Token;

            try
            {
                if (!IsDisposed)
                {
                    // Clearing DataSource removes the old rows while the new ones load. The export
                    // methods check Enabled and refuse to run during this time.
                    dgvItems.Enabled = false;
                    dgvItems.DataSource = null;
                    tvItems.Enabled = false;
                }
                await LoadGridAsync(token);
                token.ThrowIfCancellationRequested();
                await LoadTreeViewAsync(token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در بارگذاری: " + ex.Message, "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
            finally
            {
                // Re-enables both views whether the load finished, was cancelled or failed.
                if (!IsDisposed)
                {
                    dgvItems.Enabled = true;
                    tvItems.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Binds the filtered rules to the grid. It needs ConfigureGridView to have created the
        /// columns. Rows are ordered by document type id, then by SortIndex.
        /// </summary>
        private async Task LoadGridAsync(CancellationToken token)
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);

            // Active and inactive rules are both read, so a rule switched off by the toggle stays
            // listed and can be switched back on. The filters below must stay the same as in LoadTreeViewAsync
            // so both views list the same rules.
            var docConfigs = db.AccDocConfigs
                                .Include(x => x.AccDocType)
                                .Include(x => x.ChartOfAccount)
                                .AsQueryable();

            // Filter value 0, the "All" row, adds no type filter.
            if (_selectedAccDocTypeId > 0)
                docConfigs = docConfigs.Where(x => x.AccDocTypeId == _selectedAccDocTypeId);
            // With the checkbox unchecked, system rules are left out of the list.
            if (!baseToolbar.ChkShowItem.Checked)
                docConfigs = docConfigs.Where(x => !x.IsSystem);

            token.ThrowIfCancellationRequested();

            // A SideType of Debit shows as debit, and every other value, null included, shows as the
            // credit label. A rule with no AccDocType gets the DynamicJournal enum name as its
            // type name.
            var result = await docConfigs
                .OrderBy(x => x.AccDocTypeId)
                .ThenBy(x => x.SortIndex)
                .Select(x => new
                {
                    x.Id,
                    DocTypeName = x.AccDocType != null ? x.AccDocType.Name : AppEnums.DocType.DynamicJournal.ToString(),
                    x.ConfigKey,
                    x.ConfigName,
                    SideType = x.SideType == AppEnums.ChartOfAccountSide.Debit ? "بد" : "بستانکار",
                    x.SortIndex,
                    x.IsOptional,
                    x.IsSystem,
                    x.IsActive,
                    x.AmountSourceField,
                    x.UseFloatAccount,
                    x.FloatAccountSourceField,
                    x.Description,
                    x.ChartOfAccountId
                })
                .ToListAsync(token);


            token.ThrowIfCancellationRequested();

            // The form may have closed during the query. In that case nothing is bound.
            if (IsDisposed) return;

            // RowNumber is each row's 1-based position after the database ordering, assigned in
            // memory. For example, the third rule returned gets RowNumber 3, whatever its
            // SortIndex.
            var converted = result.Select((x, index) => new
            {
                RowNumber = index + 1,
                x.Id,
                x.DocTypeName,
                x.ConfigKey,
                x.ConfigName,
                x.SideType,
                x.SortIndex,
                x.IsOptional,
                x.IsSystem,
                x.IsActive,
                x.AmountSourceField,
                x.UseFloatAccount,
                x.FloatAccountSourceField,
                x.Description,
                x.ChartOfAccountId
            }).ToList();

            dgvItems.DataSource = converted;
            // Alternating row colours are applied again after each bind, because binding replaces
            // every row.
            ThemeManager.SetupAlternatingRows(dgvItems, CurrentTheme);
            // Binding selects the first row by default. Clearing that means row actions ask for a
            // selection until the user picks a row.
            dgvItems.ClearSelection();
        }

        /// <summary>
        /// Uses the same filters and ordering as LoadGridAsync. The projection also carries
        /// AccDocTypeId for grouping and ChartOfAccountName. A rule with no chart of account gets
        /// the DynamicJournal enum name as its account name.
        /// </summary>
        private async Task LoadTreeViewAsync(CancellationToken token)
        {
            await using var db = await _dbContextFactory.CreateDbContextAsync(token);

            var docConfigs = db.AccDocConfigs
                                .Include(x => x.AccDocType)
                                .Include(x => x.ChartOfAccount)
                                .AsQueryable();

            if (_selectedAccDocTypeId > 0)
                docConfigs = docConfigs.Where(x => x.AccDocTypeId == _selectedAccDocTypeId);
            if (!baseToolbar.ChkShowItem.Checked)
                docConfigs = docConfigs.Where(x => !x.IsSystem);

            token.ThrowIfCancellationRequested();

            var result = await docConfigs
                  .OrderBy(x => x.AccDocTypeId)
                  .ThenBy(x => x.SortIndex)
                  .Select(x => new
                  {
                      x.Id,
                      x.AccDocTypeId,
                      DocTypeName = x.AccDocType != null ? x.AccDocType.Name : AppEnums.DocType.DynamicJournal.ToString(),
                      x.ConfigKey,
                      x.ConfigName,
                      SideType = x.SideType == AppEnums.ChartOfAccountSide.Debit ? "بد" : "بستانکار",
                      x.SortIndex,
                      x.IsOptional,
                      x.IsSystem,
                      x.IsActive,
                      x.AmountSourceField,
                      x.UseFloatAccount,
                      x.FloatAccountSourceField,
                      x.Description,
                      x.ChartOfAccountId,
                      ChartOfAccountName = x.ChartOfAccount != null ? x.ChartOfAccount.Name : AppEnums.DocType.DynamicJournal.ToString()
                  })
                  .ToListAsync(token);

            token.ThrowIfCancellationRequested();

            if (IsDisposed) return;

            // Groups by type id and name, in order of type id, so the groups follow the same order
            // as the grid. Inside each group, rules keep the SortIndex order from the query. For
            // example, rules with type ids 2, 2 and 5 give two group nodes, holding two rules and
            // one rule.
            var grouped = result
                          .GroupBy(x => new { x.AccDocTypeId, x.DocTypeName })
                          .OrderBy(x => x.Key.AccDocTypeId)
                          .Select(x => new
                          {
                              x.Key.AccDocTypeId,
                              x.Key.DocTypeName,
                              Items = x.ToList()
                          })
                          .ToList();

            // Clearing and rebuilding happen between BeginUpdate and EndUpdate. The finally block
            // makes sure EndUpdate runs even if building a node throws.
            tvItems.BeginUpdate();

            try
            {
                tvItems.Nodes.Clear();

                foreach (var docType in grouped)
                {
                    // Group node text is the type name followed by its rule count. Its Tag is the
                    // type name string, which AfterSelect uses to recognise group nodes.
                    var docTypeNode = new TreeNode($"{docType.DocTypeName} ({docType.Items.Count} آیتم)")
                    {
                        Tag = docType.DocTypeName,
                        BackColor = Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor,
                        NodeFont = new Font(tvItems.Font, FontStyle.Bold),
                    };

                    foreach (var item in docType.Items)
                    {
                        // Leaf text puts SortIndex first: a rule with SortIndex 3 starts with "3]
                        // ". The Tag holds a snapshot of the row for the info label. The snapshot
                        // is only refreshed when the tree is rebuilt.
                        var itemNode = new TreeNode($"{item.SortIndex}] {item.ConfigName} ({item.SideType})")
                        {
                            Tag = new DocConfigTreeItem
                            {
                                Id = item.Id,
                                DocType = item.DocTypeName,
                                ConfigKey = item.ConfigKey,
                                ConfigName = item.ConfigName,
                                SideType = item.SideType,
                                SortIndex = item.SortIndex,
                                IsOptional = item.IsOptional,
                                IsSystem = item.IsSystem,
                                IsActive = item.IsActive,
                                AmountField = item.AmountSourceField,
                                UseFloatAccount = item.UseFloatAccount,
                                FloatAccountField = item.FloatAccountSourceField,
                                FloatAccountFieldDisplayName = item.UseFloatAccount ? GetFloatAccountFieldDisplayName(item.FloatAccountSourceField) : "---",
                                Description = item.Description,
                                ChartOfAccountId = item.ChartOfAccountId,
                                ChartOfAccountName = item.ChartOfAccountName
                            }
                        };

                        docTypeNode.Nodes.Add(itemNode);
                    }

                    tvItems.Nodes.Add(docTypeNode);
                }

                // With a single type chosen, its rules show expanded. With "All", only the group
                // nodes show.
                if (_selectedAccDocTypeId > 0)
                    tvItems.ExpandAll();
                else
                    tvItems.CollapseAll();
            }
            finally
            {
                tvItems.EndUpdate();
            }
        }

        /// <summary>
        /// Turns a stored float-account source field into a display name. Null or empty returns the
        /// automatic label. A value that parses as a FloatAccountField enum name returns
        /// AppEnumHelper's name for it. Enum.TryParse also accepts numeric strings, so "5" parses
        /// as well. Anything else is returned unchanged.
        /// </summary>
        private string GetFloatAccountFieldDisplayName(string? fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
                return "اتوماتیک"; // پیش‌فرض

            try
            {
                if (Enum.TryParse<AppEnums.FloatAccountField>(fieldName, out var enumValue))
                {
                    return AppEnumHelper.GetName(enumValue);
                }
            }
            catch
            {
                // ignore
            }

            return fieldName; // اگر تبدیل ناموفق بود، خود رشته را برگردان
        }

        #endregion

        #region عملیات

        /// <summary>
        /// Skips while RefreshAsync is resetting the combo, and when nothing is selected (index
        /// -1). The value comes from the long Id column of the combo table, so choosing "All" sets
        /// 0 and clears the type filter.
        /// </summary>
        private async Task CmbSelectTypeChangedAsync()
        {
            if (_isLoading)
                return;
            if (baseToolbar.CmbSelectType.SelectedIndex < 0)
                return;

            if (baseToolbar.CmbSelectType.SelectedValue is long selectedId)
            {
                _selectedAccDocTypeId = selectedId;
                await LoadDataAsync();
            }
        }

        /// <summary>
        /// The checkbox state is read inside both queries, so a reload is all that is needed.
        /// </summary>
        private async Task ShowItemChangedAsync()
        {
            if (_isLoading)
                return;

            await LoadDataAsync();
        }

        /// <summary>
        /// Moves the combo to "All" with _isLoading set, so the index-change handler does not start
        /// its own load. It then clears the filter and reloads once. The system-items checkbox
        /// keeps its state.
        /// </summary>
        private async Task RefreshAsync()
        {
            _isLoading = true;
            try
            {
                baseToolbar.CmbSelectType.SelectedIndex = 0;
                _selectedAccDocTypeId = 0;
            }
            finally
            {
                _isLoading = false;
            }

            await LoadDataAsync();
        }

        /// <summary>
        /// Opens the editor with no id. The list reloads only when the dialog returns OK and this
        /// form is still open. The using statement disposes the dialog afterwards.
        /// </summary>
        private async Task BtnAddClick()
        {
            using var frm = new FrmAccDocConfig(_dbContextFactory, null, true, false);
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK && !IsDisposed)
                await LoadDataAsync();
        }

        /// <summary>
        /// Grid double-click, tree Enter or double-click, and the toolbar View all come here, and
        /// each uses the grid's first selected row. A null Id cell returns with no message. The
        /// list is not reloaded after the form is shown.
        /// </summary>
        private async Task BtnViewClick()
        {
            if (dgvItems.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک ردیف را انتخاب کنید.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var row = dgvItems.SelectedRows[0];
            if (row.Cells[AppEnums.eFieldName.Id.ToString()].Value == null)
                return;

            long id = Convert.ToInt64(row.Cells[AppEnums.eFieldName.Id.ToString()].Value);
            if (IsDisposed)
                return;

            using var frm = new FrmAccDocConfig(_dbContextFactory, id, false, true);
            await frm.ShowAsync(this);
        }

        /// <summary>
        /// A row marked IsSystem is refused before the dialog opens. The check reads the grid cell,
        /// not the database. A successful save (OK) reloads the list.
        /// </summary>
        private async Task BtnEditClick()
        {
            if (dgvItems.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک ردیف را انتخاب کنید.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var row = dgvItems.SelectedRows[0];
            if (row.Cells[AppEnums.eFieldName.Id.ToString()].Value == null)
                return;

            long id = Convert.ToInt64(row.Cells[AppEnums.eFieldName.Id.ToString()].Value);
            // IsSystem is bound to a bool checkbox column, so Convert.ToBoolean reads the bound
            // value directly.
            if (Convert.ToBoolean(row.Cells[nameof(AccDocConfigs.IsSystem)].Value))
            {
                CustomMessageBox.Show("آیتم‌های سیستمی قابل ویرایش نیستند.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using var frm = new FrmAccDocConfig(_dbContextFactory, id, false, false);
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK && !IsDisposed)
                await LoadDataAsync();
        }

        private async Task BtnDeleteClick()
        {
            await DeleteAsync();
        }

        /// <summary>
        /// Runs the same checks as edit: a row must be selected, its Id cell must be present, and
        /// it must not be a system rule. A Yes/No confirmation follows. The entity is then loaded
        /// by id in a fresh context and removed. Any exception from the database, such as a failed
        /// save, is shown and logged.
        /// </summary>
        private async Task DeleteAsync()
        {
            if (dgvItems.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک ردیف را انتخاب کنید.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var row = dgvItems.SelectedRows[0];
            if (row.Cells[AppEnums.eFieldName.Id.ToString()].Value == null)
                return;

            long id = Convert.ToInt64(row.Cells[AppEnums.eFieldName.Id.ToString()].Value);
            if (Convert.ToBoolean(row.Cells[nameof(AccDocConfigs.IsSystem)].Value))
            {
                CustomMessageBox.Show("آیتم‌های سیستمی قابل حذف نیستند.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show("آیا از حذف این آیتم اطمینان دارید؟", "تأیید حذف",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var entity = await db.AccDocConfigs.FindAsync(id);
                // If the rule is already gone from the database, nothing is removed and no message
                // appears.
                if (entity != null)
                {
                    db.AccDocConfigs.Remove(entity);
                    await db.SaveChangesAsync();

                    if (!IsDisposed)
                    {
                        // The reload runs before the success message, so the grid already shows
                        // the deletion when the message appears.
                        await LoadDataAsync();
                        CustomMessageBox.Show("آیتم با موفقیت حذف شد.", "موفقیت",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در حذف: " + ex.Message, "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        private async Task ToggleActiveAsync()
        {
            if (dgvItems.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("لطفاً یک ردیف را انتخاب کنید.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var row = dgvItems.SelectedRows[0];
            if (row.Cells[AppEnums.eFieldName.Id.ToString()].Value == null)
                return;

            long id = Convert.ToInt64(row.Cells[AppEnums.eFieldName.Id.ToString()].Value);
            if (Convert.ToBoolean(row.Cells[nameof(AccDocConfigs.IsSystem)].Value))
            {
                CustomMessageBox.Show("وضعیت آیتم‌های سیستمی قابل تغییر نیست.", "توجه",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The new state is the opposite of the row's IsActive cell. The prompt text follows
            // from that.
            bool newState = !Convert.ToBoolean(row.Cells[nameof(AccDocConfigs.IsActive)].Value);
            // For example, a row with IsActive checked gives newState false, and the prompt and
            // success message use the "inactive" wording.
            string stateText = newState ? "فعال" : "غیرفعال";

            if (MessageBox.Show("آیا می‌خواهید این آیتم " + stateText + " شود؟", "تأیید",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                var entity = await db.AccDocConfigs.FindAsync(id);
                if (entity != null)
                {
                    // Writes the state computed from the grid row, not the opposite of the value
                    // stored in the database. The row can be older than the database.
                    entity.IsActive = newState;
                    await db.SaveChangesAsync();

                    if (!IsDisposed)
                    {
                        await LoadDataAsync();
                        CustomMessageBox.Show("آیتم با موفقیت " + stateText + " شد.", "موفقیت",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    CustomMessageBox.Show("خطا در تغییر وضعیت: " + ex.Message, "خطا",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                AppLogger.LogError(ex);
            }
        }

        /// <summary>
        /// Refuses while a load has the grid disabled. The QuestPDF Community license is set on
        /// each call before the export.
        /// </summary>
        private void ExportToPdf()
        {
            if (!dgvItems.Enabled)
                return;

            try
            {
                QuestPDF.Settings.License = LicenseType.Community;
                QuestPdfExportHelper.ExportToPdf(dgvItems, "لیست تنظیمات اسناد حسابداری", true);
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("خطا در ایجاد فایل PDF: " + ex.Message);
            }
        }

        /// <summary>
        /// Refuses while a load has the grid disabled, and warns when there are no rows. Failures
        /// are logged and shown.
        /// </summary>
        private async Task ExportToExcelAsync()
        {
            if (!dgvItems.Enabled)
                return;

            try
            {
                if (dgvItems.Rows.Count == 0)
                {
                    CustomMessageBox.Show("داده‌ای برای خروجی وجود ندارد.", "هشدار",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The current Persian date has its slashes turned into dashes, because "/" is not
                // allowed in file names. The same text is used for the file name and passed as the
                // second name argument.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_تنظیمات_اسناد";
                await ExcelExportHelper.ExportToExcelAsync(dgvItems, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در ایجاد فایل اکسل: " + ex.Message, "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion


        /// <summary>
        /// Snapshot of one rule stored in a tree leaf's Tag. AfterSelect reads it to fill the info
        /// label and matches Id against the grid's hidden Id cell.
        /// </summary>
        class DocConfigTreeItem
        {
            public long Id { get; set; }
            public string DocType { get; set; }
            public string ConfigKey { get; set; }
            public string ConfigName { get; set; }
            public string SideType { get; set; }
            public int SortIndex { get; set; }
            public bool IsOptional { get; set; }
            public bool IsSystem { get; set; }
            public bool IsActive { get; set; }
            public string AmountField { get; set; }
            public bool UseFloatAccount { get; set; }
            public string FloatAccountField { get; set; }
            /// <summary>
            /// "---" when UseFloatAccount is false. Otherwise the result of
            /// GetFloatAccountFieldDisplayName.
            /// </summary>
            public string FloatAccountFieldDisplayName { get; set; }
            public string? Description { get; set; }
            public long ChartOfAccountId { get; set; }
            public string? ChartOfAccountName { get; set; }
            public List<DocConfigTreeItem> Items { get; set; } = new List<DocConfigTreeItem>();
        }
        /// <summary>
        /// Cancelling makes any awaiting query throw OperationCanceledException, which
        /// LoadDataAsync swallows. The fields are set to null, so a later Cancel call finds nothing
        /// to act on. Exceptions here are ignored so closing always reaches the base class.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // لغو کارهای در حال اجرا و آزادسازی منابع قبل از بسته شدن فرم
            try
            {
                _loadCts?.Cancel();
                _loadCts?.Dispose();
                _loadCts = null;

                _viewCts?.Cancel();
                _viewCts?.Dispose();
                _viewCts = null;
            }
            catch
            {
                // نادیده گرفتن خطاهای هنگام بسته شدن
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Disposes the designer container, and with it the two context menus, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region طراحی فرم

        /// <summary>
        /// Builds the layout: toolbar panel on top, a thin panel at the bottom, and a tab control
        /// filling the rest. The grid sits in the first tab. The second tab holds a two-column
        /// 50/50 table with the tree in column 0 and the info label in column 1. The fill control
        /// is added before the docked panels, so it only takes the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            pnlTop = new Panel();
            baseToolbar = new BaseToolbar();
            dgvItems = new DataGridViewTotals();
            cmsGrid = new ContextMenuStrip(components);
            tsmiEdit = new ToolStripMenuItem();
            tsmiToggleActive = new ToolStripMenuItem();
            tsmiSeparator = new ToolStripSeparator();
            tsmiDelete = new ToolStripMenuItem();
            pnlBottom = new Panel();
            tcvItems = new CustomTabControl();
            tpGrid = new TabPage();
            tpItems = new TabPage();
            tlpTree = new TableLayoutPanel();
            tvItems = new TreeView();
            cmsTree = new ContextMenuStrip(components);
            tsbtnExpandAll = new ToolStripMenuItem();
            tsbtnCollapseAll = new ToolStripMenuItem();
            tsbtnExpandSelected = new ToolStripMenuItem();
            tsbtnCollapseSelected = new ToolStripMenuItem();
            tsSeparatorTree = new ToolStripSeparator();
            tsbtnRefreshTree = new ToolStripMenuItem();
            lblItemInfo = new Label();
            pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvItems).BeginInit();
            cmsGrid.SuspendLayout();
            tcvItems.SuspendLayout();
            tpGrid.SuspendLayout();
            tpItems.SuspendLayout();
            tlpTree.SuspendLayout();
            cmsTree.SuspendLayout();
            SuspendLayout();
            // 
            // pnlTop
            // 
            pnlTop.BackColor = Color.FromArgb(232, 240, 242);
            pnlTop.Controls.Add(baseToolbar);
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Font = new Font("Tahoma", 9.5F);
            pnlTop.ForeColor = Color.FromArgb(26, 46, 53);
            pnlTop.Location = new Point(0, 0);
            pnlTop.Name = "pnlTop";
            pnlTop.Padding = new Padding(10, 9, 10, 9);
            pnlTop.Size = new Size(884, 35);
            pnlTop.TabIndex = 1;
            // 
            // baseToolbar
            // 
            baseToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            baseToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            baseToolbar.BackColor = Color.FromArgb(232, 240, 242);
            baseToolbar.Font = new Font("Tahoma", 9.5F);
            baseToolbar.ForeColor = Color.FromArgb(26, 46, 53);
            baseToolbar.Location = new Point(5, 5);
            baseToolbar.Margin = new Padding(0);
            baseToolbar.MinimumSize = new Size(310, 24);
            baseToolbar.Name = "baseToolbar";
            baseToolbar.RightToLeft = RightToLeft.Yes;
            baseToolbar.Size = new Size(873, 24);
            baseToolbar.TabIndex = 3;
            // 
            // dgvItems
            // 
            dgvItems.AllowUserToAddRows = false;
            dgvItems.AllowUserToDeleteRows = false;
            dgvItems.AllowUserToOrderColumns = true;
            dgvItems.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvItems.BorderStyle = BorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            headerCellStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            headerCellStyle.ForeColor = Color.White;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            dgvItems.ColumnHeadersDefaultCellStyle = headerCellStyle;
            dgvItems.ColumnHeadersHeight = 32;
            dgvItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvItems.ContextMenuStrip = cmsGrid;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Tahoma", 9.5F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvItems.DefaultCellStyle = defaultCellStyle;
            dgvItems.Dock = DockStyle.Fill;
            dgvItems.EnableHeadersVisualStyles = false;
            dgvItems.Font = new Font("Tahoma", 9.5F);
            dgvItems.Location = new Point(3, 3);
            dgvItems.Name = "dgvItems";
            dgvItems.ReadOnly = true;
            dgvItems.RightToLeft = RightToLeft.Yes;
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeaderCellStyle.Font = new Font("Tahoma", 9.5F);
            rowHeaderCellStyle.ForeColor = Color.White;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            dgvItems.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            dgvItems.RowHeadersWidth = 20;
            dgvItems.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvItems.RowTemplate.Height = 24;
            dgvItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvItems.Size = new Size(878, 378);
            dgvItems.TabIndex = 2;
            dgvItems.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            dgvItems.TotalRowFont = new Font("Tahoma", 9.5F);
            dgvItems.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            dgvItems.TotalRowHeight = 25;
            // 
            // cmsGrid
            // 
            cmsGrid.ImageScalingSize = new Size(20, 20);
            cmsGrid.Items.AddRange(new ToolStripItem[] { tsmiEdit, tsmiToggleActive, tsmiSeparator, tsmiDelete });
            cmsGrid.Name = "cmsGrid";
            cmsGrid.Size = new Size(143, 76);
            // 
            // tsmiEdit
            // 
            tsmiEdit.Name = "tsmiEdit";
            tsmiEdit.Size = new Size(142, 22);
            tsmiEdit.Text = "ویرایش";
            // 
            // tsmiToggleActive
            // 
            tsmiToggleActive.Name = "tsmiToggleActive";
            tsmiToggleActive.Size = new Size(142, 22);
            tsmiToggleActive.Text = "فعال / غیرفعال";
            // 
            // tsmiSeparator
            // 
            tsmiSeparator.Name = "tsmiSeparator";
            tsmiSeparator.Size = new Size(139, 6);
            // 
            // tsmiDelete
            // 
            tsmiDelete.Name = "tsmiDelete";
            tsmiDelete.Size = new Size(142, 22);
            tsmiDelete.Text = "حذف";
            // 
            // pnlBottom
            // 
            pnlBottom.BackColor = Color.FromArgb(232, 240, 242);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Font = new Font("Tahoma", 9.5F);
            pnlBottom.ForeColor = Color.FromArgb(26, 46, 53);
            pnlBottom.Location = new Point(0, 451);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Padding = new Padding(10, 9, 10, 9);
            pnlBottom.Size = new Size(884, 10);
            pnlBottom.TabIndex = 3;
            // 
            // tcvItems
            // 
            tcvItems.Controls.Add(tpGrid);
            tcvItems.Controls.Add(tpItems);
            tcvItems.Dock = DockStyle.Fill;
            tcvItems.DrawMode = TabDrawMode.OwnerDrawFixed;
            tcvItems.Font = new Font("Tahoma", 9.5F);
            tcvItems.ForeColor = Color.FromArgb(26, 46, 53);
            tcvItems.ItemSize = new Size(80, 32);
            tcvItems.Location = new Point(0, 35);
            tcvItems.MaxTabWidth = 160;
            tcvItems.Name = "tcvItems";
            tcvItems.Padding = new Point(0, 0);
            tcvItems.RightToLeftLayout = true;
            tcvItems.SelectedIndex = 0;
            tcvItems.Size = new Size(884, 416);
            tcvItems.SizeMode = TabSizeMode.Fixed;
            tcvItems.TabIndex = 4;
            // 
            // tpGrid
            // 
            tpGrid.BackColor = Color.FromArgb(232, 240, 242);
            tpGrid.Controls.Add(dgvItems);
            tpGrid.Font = new Font("Tahoma", 9.5F);
            tpGrid.ForeColor = Color.FromArgb(26, 46, 53);
            tpGrid.Location = new Point(0, 32);
            tpGrid.Name = "tpGrid";
            tpGrid.Padding = new Padding(3);
            tpGrid.Size = new Size(884, 384);
            tpGrid.TabIndex = 0;
            tpGrid.Text = "لیست";
            // 
            // tpItems
            // 
            tpItems.BackColor = Color.FromArgb(232, 240, 242);
            tpItems.Controls.Add(tlpTree);
            tpItems.Font = new Font("Tahoma", 9.5F);
            tpItems.ForeColor = Color.FromArgb(26, 46, 53);
            tpItems.Location = new Point(0, 32);
            tpItems.Name = "tpItems";
            tpItems.Padding = new Padding(3);
            tpItems.Size = new Size(884, 384);
            tpItems.TabIndex = 1;
            tpItems.Text = "نمای درختی";
            // 
            // tlpTree
            // 
            tlpTree.BackColor = Color.FromArgb(232, 240, 242);
            tlpTree.ColumnCount = 2;
            tlpTree.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpTree.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpTree.Controls.Add(tvItems, 0, 0);
            tlpTree.Controls.Add(lblItemInfo, 1, 0);
            tlpTree.Dock = DockStyle.Fill;
            tlpTree.Font = new Font("Tahoma", 9.5F);
            tlpTree.ForeColor = Color.FromArgb(26, 46, 53);
            tlpTree.Location = new Point(3, 3);
            tlpTree.Name = "tlpTree";
            tlpTree.RowCount = 1;
            tlpTree.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpTree.Size = new Size(878, 378);
            tlpTree.TabIndex = 1;
            // 
            // tvItems
            // 
            tvItems.BackColor = Color.FromArgb(232, 240, 242);
            tvItems.ContextMenuStrip = cmsTree;
            tvItems.Dock = DockStyle.Fill;
            tvItems.Font = new Font("Tahoma", 9.5F);
            tvItems.ForeColor = Color.FromArgb(26, 46, 53);
            tvItems.Location = new Point(442, 3);
            tvItems.Name = "tvItems";
            tvItems.RightToLeftLayout = true;
            tvItems.Size = new Size(433, 372);
            tvItems.TabIndex = 0;
            // 
            // cmsTree
            // 
            cmsTree.Items.AddRange(new ToolStripItem[] { tsbtnExpandAll, tsbtnCollapseAll, tsbtnExpandSelected, tsbtnCollapseSelected, tsSeparatorTree, tsbtnRefreshTree });
            cmsTree.Name = "cmsTree";
            cmsTree.RightToLeft = RightToLeft.Yes;
            cmsTree.Size = new Size(143, 120);
            // 
            // tsbtnExpandAll
            // 
            tsbtnExpandAll.Name = "tsbtnExpandAll";
            tsbtnExpandAll.Size = new Size(142, 22);
            tsbtnExpandAll.Text = "باز کردن همه";
            // 
            // tsbtnCollapseAll
            // 
            tsbtnCollapseAll.Name = "tsbtnCollapseAll";
            tsbtnCollapseAll.Size = new Size(142, 22);
            tsbtnCollapseAll.Text = "بستن همه";
            // 
            // tsbtnExpandSelected
            // 
            tsbtnExpandSelected.Name = "tsbtnExpandSelected";
            tsbtnExpandSelected.Size = new Size(142, 22);
            tsbtnExpandSelected.Text = "باز کردن انتخاب شده";
            // 
            // tsbtnCollapseSelected
            // 
            tsbtnCollapseSelected.Name = "tsbtnCollapseSelected";
            tsbtnCollapseSelected.Size = new Size(142, 22);
            tsbtnCollapseSelected.Text = "بستن انتخاب شده";
            // 
            // tsSeparatorTree
            // 
            tsSeparatorTree.Name = "tsSeparatorTree";
            tsSeparatorTree.Size = new Size(139, 6);
            // 
            // tsbtnRefreshTree
            // 
            tsbtnRefreshTree.Name = "tsbtnRefreshTree";
            tsbtnRefreshTree.Size = new Size(142, 22);
            tsbtnRefreshTree.Text = "بروزرسانی";
            // 
            // lblItemInfo
            // 
            lblItemInfo.AutoSize = true;
            lblItemInfo.BackColor = Color.Transparent;
            lblItemInfo.Dock = DockStyle.Fill;
            lblItemInfo.Font = new Font("Tahoma", 9.5F);
            lblItemInfo.ForeColor = Color.FromArgb(26, 46, 53);
            lblItemInfo.Location = new Point(3, 0);
            lblItemInfo.Name = "lblItemInfo";
            lblItemInfo.Size = new Size(433, 378);
            lblItemInfo.TabIndex = 1;
            lblItemInfo.Text = "---";
            // 
            // FrmAccDocConfigList
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(tcvItems);
            Controls.Add(pnlBottom);
            Controls.Add(pnlTop);
            MinimumFormSize = new Size(900, 500);
            this.MinimumSize = new Size(900, 500);
            Name = "FrmAccDocConfigList";
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "تنظیمات اسناد حسابداری";
            pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvItems).EndInit();
            cmsGrid.ResumeLayout(false);
            tcvItems.ResumeLayout(false);
            tpGrid.ResumeLayout(false);
            tpItems.ResumeLayout(false);
            tlpTree.ResumeLayout(false);
            tlpTree.PerformLayout();
            cmsTree.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
