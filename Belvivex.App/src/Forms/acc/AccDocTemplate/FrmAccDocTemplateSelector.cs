/*
 * Shows a modal picker for accounting document templates and hands the chosen one back through
 * SelectedId, SelectedName and SelectedTemplate. The constructor builds the controls, sets up both
 * grids, wires the events and starts a one-time list load, which first checks permission and may
 * close the form at once. The loaded list is cached in _CachedTemplates, and the search box
 * filters that cache without querying again. Picking a row records _SelectedId and starts a
 * details load that cancels the previous one and also fetches the template entity. Double-click,
 * Enter or the select button close with OK, and FrmClosing cancels any pending query.
 */
using System.ComponentModel;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDocTemplate;

/// <summary>
/// Callers should read SelectedId, SelectedName and SelectedTemplate only after the dialog returns
/// OK, because they can hold a row the user looked at and then left.
/// </summary>
public class FrmAccDocTemplateSelector : BaseForm
{
  /// <summary>
  /// Every load creates and disposes its own context, so the list, details and select queries never
  /// share one.
  /// </summary>
  private readonly IDbContextFactory<DBContext> _DbContextFactory;
  /// <summary>
  /// Applied once, right after the list binds, and only when it is above zero and found in the
  /// loaded list.
  /// </summary>
  private readonly long? _PreselectedTemplateId;
  private readonly bool _ShowInactive;
  /// <summary>
  /// Single-slot semaphore used only by LoadTemplateListAsync, which tries it with a zero timeout.
  /// </summary>
  private readonly SemaphoreSlim _LoadLock = new(1, 1);
  /// <summary>
  /// Cancelled when the form closes. Every details load links to it, so closing cancels them all.
  /// </summary>
  private readonly CancellationTokenSource _DisposeCts = new();
  /// <summary>
  /// Source for the most recent details load only.
  /// </summary>
  private CancellationTokenSource? _LoadCts;
  /// <summary>
  /// True only while the template list query runs. Together with _IsReady it blocks a second list
  /// load.
  /// </summary>
  private bool _IsLoading;
  private bool _IsReady;
  private bool _IsClosing;
  /// <summary>
  /// Set while this code changes the grid's selection itself, so DgvTemplates_SelectionChanged
  /// ignores the events it raises during those changes.
  /// </summary>
  private bool _IsUpdatingUi;
  /// <summary>
  /// Zero means nothing selected. HandleSelectAsync refuses to close while it is zero.
  /// </summary>
  private long _SelectedId = 0;
  /// <summary>
  /// Stays 0 until a row is chosen. It is not reset when the selection is cleared later.
  /// </summary>
  public long SelectedId => _SelectedId;
  public string SelectedName => _SelectedName;
  /// <summary>
  /// Untracked entity filled by the details load or by HandleSelectAsync. It can lag behind
  /// _SelectedId, so every reader compares its Id with _SelectedId first.
  /// </summary>
  private AccDocTemplates? _SelectedTemplate;
  public AccDocTemplates? SelectedTemplate => _SelectedTemplate;

  // ── Cached data ────────────────────────────────────────
  private List<AccDocTemplateViewModel> _CachedTemplates = [];
  /// <summary>
  /// Last details list applied to the lower grid. The grid is bound to a copy of it.
  /// </summary>
  private List<AccDocTemplateDetailViewModel> _CachedDetails = [];

  /// <summary>
  /// Empty until a row is chosen. It is set alongside _SelectedId.
  /// </summary>
  private string _SelectedName = string.Empty;

  // ── Designer ───────────────────────────────────────────
  private IContainer? _Container;
  private SplitContainer _SplitMain = null!;
  private GroupBox _GroupTemplates = null!;
  private DataGridViewTotals _DgvTemplates = null!;
  private GroupBox _GroupDetails = null!;
  private DataGridViewTotals _DgvDetails = null!;
  private Panel _PanelSearch = null!;
  private TextBox _TxtSearch = null!;
  private Label _LblSearch = null!;
  private Panel _PanelBottom = null!;
  private Button _BtnCancel = null!;
  private Button _BtnSelect = null!;
  private Label _LblRecordCount = null!;
  /// <summary>
  /// Owned by _Container, with a 500 ms interval set in InitializeComponent.
  /// </summary>
  private System.Windows.Forms.Timer _Debounce = null!;

  // ── Constructor ────────────────────────────────────────
  public FrmAccDocTemplateSelector(
    IDbContextFactory<DBContext> dbContextFactory,
    long? preselectedTemplateId = null,
    bool showInactive = false)
  {
    // Must run first, because every control field used below is created there.
    InitializeComponent();
    _DbContextFactory = dbContextFactory;
    _PreselectedTemplateId = preselectedTemplateId;
    _ShowInactive = showInactive;
    // Columns are declared before any data source is set, so binding fills only these columns.
    ConfigureTemplatesGrid();
    ConfigureDetailsGrid();
    WireEvents();
    // The list load starts from the constructor. LoadTemplatesAsync checks permission before it
    // queries anything.
    this.RunWithHiddenLoading(LoadTemplatesAsync);
  }

  // ── Grid configuration ─────────────────────────────────
  private void ConfigureTemplatesGrid()
  {
    // AutoGenerateColumns is off, so each DataPropertyName must match a property of
    // AccDocTemplateViewModel exactly. Otherwise that column stays empty.
    _DgvTemplates.Columns.Clear();
    _DgvTemplates.AutoGenerateColumns = false;

    // RowNumber is the position in the bound list, not a stored value, and it starts from 1 on
    // every bind.
    _DgvTemplates.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "RowNumber",
      DataPropertyName = "RowNumber",
      HeaderText = "ردیف",
      Width = 50,
      ReadOnly = true,
      DefaultCellStyle =
      {
        Alignment = DataGridViewContentAlignment.MiddleCenter
      }
    });

    _DgvTemplates.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "Name",
      DataPropertyName = "Name",
      HeaderText = "نام الگو",
      Width = 210,
      ReadOnly = true
    });

    _DgvTemplates.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "AccDocTypeName",
      DataPropertyName = "AccDocTypeName",
      HeaderText = "نوع سند",
      Width = 180,
      ReadOnly = true
    });

    // DetailCount is counted by the list query, so the number shows before any details are loaded.
    _DgvTemplates.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "DetailCount",
      DataPropertyName = "DetailCount",
      HeaderText = "تعداد ردیف",
      Width = 70,
      ReadOnly = true,
      DefaultCellStyle =
      {
        Alignment = DataGridViewContentAlignment.MiddleCenter
      }
    });

    _DgvTemplates.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "Description",
      DataPropertyName = "Description",
      HeaderText = "توضیحات",
      Width = 350,
      ReadOnly = true
    });
  }

  /// <summary>
  /// Mirrors the template grid for AccDocTemplateDetailViewModel. The name columns are filled from
  /// the lookup dictionaries in LoadTemplateDetailsAsync.
  /// </summary>
  private void ConfigureDetailsGrid()
  {
    _DgvDetails.Columns.Clear();
    _DgvDetails.AutoGenerateColumns = false;

    // Shows the stored SortIndex of each line, not a renumbered position, so gaps in the stored
    // values stay visible.
    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "SortIndex",
      DataPropertyName = "SortIndex",
      HeaderText = "ردیف",
      Width = 50,
      ReadOnly = true,
      DefaultCellStyle =
      {
        Alignment = DataGridViewContentAlignment.MiddleCenter
      }
    });

    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "ChartOfAccountName",
      DataPropertyName = "ChartOfAccountName",
      HeaderText = "حساب",
      Width = 200,
      ReadOnly = true
    });

    // The floating, department and project columns show blank when a line has no id or the id is
    // not found.
    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "FloatAccountName",
      DataPropertyName = "FloatAccountName",
      HeaderText = "شناور",
      Width = 160,
      ReadOnly = true
    });

    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "DepartmentAccountName",
      DataPropertyName = "DepartmentAccountName",
      HeaderText = "واحد سازمانی",
      Width = 120,
      ReadOnly = true
    });

    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "ProjectAccountName",
      DataPropertyName = "ProjectAccountName",
      HeaderText = "پروژه",
      Width = 120,
      ReadOnly = true
    });

    _DgvDetails.Columns.Add(new DataGridViewTextBoxColumn
    {
      Name = "Description",
      DataPropertyName = "Description",
      HeaderText = "توضیحات",
      Width = 220,
      ReadOnly = true
    });
  }

  // ── Event wiring ───────────────────────────────────────
  private void WireEvents()
  {
    // جابجایی سطر → بارگیری فوری جزئیات
    _DgvTemplates.SelectionChanged += DgvTemplates_SelectionChanged;

    // دابل کلیک → انتخاب مستقیم
    _DgvTemplates.CellDoubleClick += DgvTemplates_CellDoubleClick;

    // Enter در گرید → انتخاب
    _DgvTemplates.KeyDown += DgvTemplates_KeyDown;

    // جستجوی سریع با debounce
    _TxtSearch.TextChanged += TxtSearch_TextChanged;
    // The tick runs the filter only after the user has stopped typing for one interval.
    _Debounce.Tick += Debounce_Tick;

    // The task is discarded, so HandleSelectAsync handles its own errors.
    _BtnSelect.Click += (_, _) => { _ = HandleSelectAsync(); };
    // Cancel is set before Close so the caller sees Cancel even if a row was chosen earlier.
    _BtnCancel.Click += (_, _) =>
    {
      DialogResult = DialogResult.Cancel;
      Close();
    };
    // The closing handler must run before the controls are disposed so that pending loads see the
    // cancelled token.
    FormClosing += FrmClosing;
  }

  // ── Data loading ───────────────────────────────────────
  private async Task LoadTemplatesAsync()
  {
    // Without permission the form closes with Cancel before any query runs.
    if (Session.PermissionService?.Check(MenuCodes.DocumentTemplate) != true)
    {
      // Shown before Close, so the user sees why the dialog disappears.
      CustomMessageBox.Show(
        Resources.Messages.DoNotAccess,
        "عدم دسترسی",
        MessageBoxButtons.OK,
        MessageBoxIcon.Warning);

      // The caller gets Cancel, and SelectedId stays 0.
      DialogResult = DialogResult.Cancel;
      Close();

      return;
    }

    // Reached only when the permission check passes.
    await LoadTemplateListAsync();
  }

  private async Task LoadTemplateListAsync()
  {
    // _IsReady is set only after a successful load, so the template list loads once per form. A
    // failed load leaves it false.
    if (_IsLoading || _IsReady || _IsClosing)
    {
      return;
    }

    // A zero timeout makes a second caller return at once instead of waiting behind a running
    // load.
    if (!await _LoadLock.WaitAsync(0))
    {
      return;
    }

    try
    {
      // Set inside the try so the finally block always clears it, even if a step below throws.
      _IsLoading = true;
      Cursor = Cursors.WaitCursor;

      if (_LblRecordCount != null)
      {
        _LblRecordCount.Text = "در حال بارگیری الگوها...";
      }

      // The list load uses the form-wide token directly. Only closing the form stops it, and a row
      // selection does not.
      CancellationToken ct = _DisposeCts.Token;

      // await using disposes the context when the method leaves the try, on success, cancellation
      // or error.
      await using var ctx = await _DbContextFactory.CreateDbContextAsync(ct);

      // Session values are read once into locals, and EF Core sends them to the query as
      // parameters.
      var currentCompanyId = Session.Current.CompanyId;
      var currentBranchId = Session.Current.BranchId;

      // Only templates of the current session's company and branch are listed.
      var query = ctx.AccDocTemplates
        .AsNoTracking()
        .Where(x => x.CompanyId == currentCompanyId &&
                    x.BranchId == currentBranchId);

      // Inactive templates are hidden unless the caller passed showInactive.
      if (!_ShowInactive)
      {
        // Applied before ordering and projection, so DetailCount and the row numbers count only
        // active templates.
        query = query.Where(x => x.IsActive);
      }

      // Ordered by SortIndex, then Name. DetailCount is counted in the database rather than by
      // loading the lines.
      var records = await query
        .OrderBy(x => x.SortIndex)
        .ThenBy(x => x.Name)
        .Select(x => new
        {
          x.Id,
          x.Name,
          x.AccDocTypeId,
          x.Description,
          x.IsActive,
          x.SortIndex,

          DetailCount = x.AccDocTemplateDetails.Count
        })
        .ToListAsync(ct);

      // The token is cancelled when the form closes, so results arriving after that do not touch
      // the disposed controls.
      if (!ct.IsCancellationRequested)
      {
        // RowNumber is 1-based, and the type name falls back to "نامشخص" when the type id is not
        // in AccDocTypeCache.
        _CachedTemplates = records.Select((x, i) => new AccDocTemplateViewModel
        {
          Id = x.Id,

          Name = x.Name,

          AccDocTypeName =
            AccDocTypeCache.GetById(x.AccDocTypeId)?.Name ?? "نامشخص",

          DetailCount = x.DetailCount,

          Description = x.Description,

          IsActive = x.IsActive,

          SortIndex = x.SortIndex,

          RowNumber =
            i + 1
        }).ToList();

        // PopulateTemplatesGrid clears the selection, so the preselection below has to run after
        // it.
        PopulateTemplatesGrid(_CachedTemplates);

        // به‌روزرسانی شمارنده
        if (_LblRecordCount != null)
        {
          // Shows the total count, or the empty-list text when the query returned no rows.
          _LblRecordCount.Text =
            _CachedTemplates.Count > 0
              ? $"تعداد: {_CachedTemplates.Count}"
              : "موردی یافت نشد";
        }

        // The preselection applies only to an id above zero that is present in the loaded list.
        // Otherwise no row is selected.
        if (_PreselectedTemplateId.HasValue &&
            _PreselectedTemplateId.Value > 0)
        {
          // Searches the cache rather than the grid rows, so a missing id costs no grid scan.
          var selectedTemplate =
            _CachedTemplates.FirstOrDefault(x =>
              x.Id == _PreselectedTemplateId.Value);

          if (selectedTemplate != null)
          {
            // SelectTemplateRow selects the row, sets _SelectedId and starts the details load for
            // it.
            SelectTemplateRow(selectedTemplate.Id);
          }
        }

        // Stays false when the token was cancelled, so a list that was never bound is not marked
        // ready.
        _IsReady = true;
      }
    }
    catch (OperationCanceledException)
    {
    }
    catch (Exception ex)
    {
      // The error is shown in both the status label and a message box. The grid keeps whatever it
      // had.
      if (_LblRecordCount != null)
      {
        // The exception message replaces the count text, so the label shows the failure.
        _LblRecordCount.Text =
          $"خطا: {ex.Message}";
      }

      CustomMessageBox.Show(
        $"خطا در بارگذاری:\n{ex.Message}",
        "خطا",
        MessageBoxButtons.OK,
        MessageBoxIcon.Error);
    }
    finally
    {
      // Cleared on every exit path, including cancellation and errors.
      _IsLoading = false;

      // The cursor is restored even when the load failed or was cancelled.
      Cursor = Cursors.Default;
    }
  }

  // ── Bind templates ─────────────────────────────────────
  private void PopulateTemplatesGrid(List<AccDocTemplateViewModel> lst)
  {
    // Suppresses SelectionChanged while the grid is rebound. ClearSelection then leaves no row
    // chosen, so the select button is disabled until the user picks again.
    _IsUpdatingUi = true;

    // The finally block guarantees _IsUpdatingUi is reset even if binding throws. Otherwise every
    // later selection change would be ignored.
    try
    {
      // Rows are renumbered on every bind, so filtered results count from 1. A filter keeping the
      // 2nd and 5th templates shows them as 1 and 2.
      var items = lst.Select((x, i) => new AccDocTemplateViewModel
      {
        Id = x.Id,
        Name = x.Name,
        AccDocTypeName = x.AccDocTypeName,
        DetailCount = x.DetailCount,
        Description = x.Description,
        IsActive = x.IsActive,
        SortIndex = x.SortIndex,
        RowNumber = i + 1
      }).ToList();

      // Clearing DataSource first detaches the previous list before the new copy is bound.
      _DgvTemplates.DataSource = null;
      _DgvTemplates.DataSource = items;
      // A new binding can leave the first row selected. Clearing it means no template counts as
      // chosen until the user acts.
      _DgvTemplates.ClearSelection();
      // Matches the empty selection. Note that _SelectedId keeps whatever value it had.
      _BtnSelect.Enabled = false;
    }
    finally
    {
      _IsUpdatingUi = false;
    }
  }

  /// <summary>
  /// Scans the bound rows in order. It does nothing when the id is not among them, for example when
  /// it has been filtered out.
  /// </summary>
  private void SelectTemplateRow(long templateId)
  {
    foreach (DataGridViewRow row in _DgvTemplates.Rows)
    {
      // Skips rows with no AccDocTemplateViewModel behind them.
      if (row.DataBoundItem is not AccDocTemplateViewModel item)
      {
        continue;
      }

      if (item.Id != templateId)
      {
        continue;
      }

      // The flag mutes SelectionChanged, so the steps after this block repeat what that handler
      // would do for this row.
      _IsUpdatingUi = true;

      try
      {
        _DgvTemplates.ClearSelection();
        // The grid allows a single selection, so this row becomes the only selected one.
        row.Selected = true;
        // Moves the current cell too, so keyboard navigation starts from the preselected row.
        _DgvTemplates.CurrentCell = row.Cells[0];
      }
      finally
      {
        _IsUpdatingUi = false;
      }

      // Set after the guarded block because the muted SelectionChanged handler will not set it.
      _SelectedId = item.Id;
      _SelectedName = item.Name;

      _BtnSelect.Enabled = true;

      if (_LblRecordCount != null)
      {
        _LblRecordCount.Text = $"الگو {item.Name} - {item.DetailCount} ردیف";
      }

      // The details load runs without being awaited. It catches its own errors and cancels any
      // earlier load.
      _ = LoadTemplateDetailsAsync(item.Id);
      // Only the first matching row is selected.
      break;
    }
  }

  // ── Event handlers ─────────────────────────────────────
  private void DgvTemplates_SelectionChanged(object? sender, EventArgs e)
  {
    // Ignores selection changes made by code and any events raised during shutdown.
    if (_IsUpdatingUi || _IsClosing)
    {
      return;
    }

    // Returns null when nothing is selected.
    var item = GetSelectedTemplate();
    if (item == null)
    {
      // _SelectedId and _SelectedName keep their previous values here. Only the button reflects
      // the empty selection.
      _BtnSelect.Enabled = false;

      return;
    }

    // Set before the details load starts, because that load applies its result only while
    // _SelectedId still equals its templateId.
    _SelectedId = item.Id;
    _SelectedName = item.Name;
    _BtnSelect.Enabled = true;

    // بارگیری فوری جزئیات
    if (_LblRecordCount != null)
    {
      _LblRecordCount.Text = $"الگو {item.Name} - {item.DetailCount} ردیف";
    }

    // Each row change starts a new details load, and the new load cancels the one started for the
    // previous row.
    _ = LoadTemplateDetailsAsync(item.Id);
  }

  /// <summary>
  /// Double-click closes the dialog only when the details load for that row has already filled
  /// _SelectedTemplate. Otherwise it just records the id and enables the select button.
  /// </summary>
  private void DgvTemplates_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
  {
    // A double-click on the column header has RowIndex -1.
    if (e.RowIndex < 0)
    {
      return;
    }

    var item = _DgvTemplates.Rows[e.RowIndex].DataBoundItem as AccDocTemplateViewModel;
    if (item == null)
    {
      return;
    }

    // Recorded even when the dialog stays open, so a later Enter or button press acts on this row.
    _SelectedId = item.Id;
    _SelectedName = item.Name;

    // دابل‌کلیک: انتخاب الگو و بستن
    if (_SelectedTemplate != null && _SelectedTemplate.Id == item.Id)
    {
      DialogResult = DialogResult.OK;
      Close();

      return;
    }

    // Reached when the entity for this row has not arrived yet. The user can then confirm with the
    // button.
    _BtnSelect.Enabled = true;
  }

  private void DgvTemplates_KeyDown(object? sender, KeyEventArgs e)
  {
    // Marking the key handled stops the grid from moving to the next row on Enter.
    if (e.KeyCode == Keys.Enter && GetSelectedTemplate() != null)
    {
      // The task is not awaited. HandleSelectAsync catches its own query errors.
      _ = HandleSelectAsync();
      e.Handled = true;
    }
  }

  // ── Async helpers ──────────────────────────────────────
  private AccDocTemplateViewModel? GetSelectedTemplate()
  {
    // MultiSelect is off, so there is at most one selected row.
    if (_DgvTemplates.SelectedRows.Count == 0)
    {
      return null;
    }

    // Returns null when the row has no AccDocTemplateViewModel bound to it.
    return _DgvTemplates.SelectedRows[0].DataBoundItem as AccDocTemplateViewModel;
  }

  /// <summary>
  /// Closes with OK only when _SelectedTemplate matches _SelectedId. It fetches the entity itself
  /// when the details load has not supplied it yet.
  /// </summary>
  private async Task HandleSelectAsync()
  {
    // After closing has started, nothing is shown and nothing is queried.
    if (_IsClosing)
    {
      return;
    }

    // Zero means no template has been chosen yet.
    if (_SelectedId == 0)
    {
      CustomMessageBox.Show(
        "لطفاً یک الگوی سند حسابداری را انتخاب کنید.",
        "هشدار",
        MessageBoxButtons.OK,
        MessageBoxIcon.Warning);
      return;
    }

    // The details load may not have finished yet, so the entity is fetched by id here. A database
    // error is logged and then reported below as not found.
    if (_SelectedTemplate == null || _SelectedTemplate.Id != _SelectedId)
    {
      try
      {
        // Uses the form-wide token, so only closing the form cancels this lookup.
        await using var ctx = await _DbContextFactory.CreateDbContextAsync(_DisposeCts.Token);

        // A stale entity from an earlier row is replaced here. A missing row leaves it null.
        _SelectedTemplate = await ctx.AccDocTemplates
          .AsNoTracking()
          .FirstOrDefaultAsync(x => x.Id == _SelectedId, _DisposeCts.Token);
      }
      catch (OperationCanceledException)
      {
        // Cancellation means the form is closing, so no message is shown.
        return;
      }
      catch (Exception ex)
      {
        // After logging, _SelectedTemplate is still null or stale, so the check below reports not
        // found.
        AppLogger.LogError(ex, "ثبت نهایی الگوی انتخاب شده");
      }
    }

    // Also catches a template that no longer exists in the database, because FirstOrDefaultAsync
    // then returns null.
    if (_SelectedTemplate == null || _SelectedTemplate.Id != _SelectedId)
    {
      CustomMessageBox.Show(
        "اطلاعات الگو یافت نشد.",
        "خطا",
        MessageBoxButtons.OK,
        MessageBoxIcon.Error);
      return;
    }

    // SelectedTemplate now matches SelectedId, so the caller can use either one.
    DialogResult = DialogResult.OK;
    Close();
  }

  // ── Selection ──────────────────────────────────────────

  private async Task LoadTemplateDetailsAsync(long templateId)
  {
    // No new source is created once the form is closing.
    if (_IsClosing)
    {
      return;
    }

    // لغو بارگیری قبلی
    var newCts = CancellationTokenSource.CreateLinkedTokenSource(_DisposeCts.Token);
    // Swaps in the new source so only the latest details load stays live. The previous one is
    // cancelled and disposed, which makes its pending queries end in OperationCanceledException.
    var oldCts = Interlocked.Exchange(ref _LoadCts, newCts);
    // Errors from cancelling or disposing the old source are swallowed, so the new load still goes
    // ahead.
    try
    {
      oldCts?.Cancel();
      oldCts?.Dispose();
    }
    catch { }

    // This token is cancelled by the next selection or by closing the form, whichever comes first.
    var ct = newCts.Token;

    try
    {
      // Each details load has its own context, so overlapping loads never use the same context at
      // once.
      await using var ctx = await _DbContextFactory.CreateDbContextAsync(ct);

      // The lines arrive ordered by SortIndex, and that order is kept in the grid.
      var details = await ctx.AccDocTemplateDetails
        .AsNoTracking()
        .Where(x => x.TemplateId == templateId)
        .OrderBy(x => x.SortIndex)
        .Select(x => new
        {
          x.SortIndex,
          x.ChartOfAccountId,
          x.FloatAccountId,
          x.DepartmentAccountId,
          x.ProjectAccountId,
          x.Description
        })
        .ToListAsync(ct);

      // Superseded or closing: return without touching the grid.
      if (ct.IsCancellationRequested || _IsClosing)
      {
        return;
      }

      // جمع‌آوری IDها برای lookup
      var accountIds = details.Select(x => x.ChartOfAccountId).Distinct().ToList();
      // Nullable ids are dropped before Distinct, so lines without a floating account add nothing.
      // For example, ids 4, null, 4 give [4].
      var floatIds = details.Where(x => x.FloatAccountId.HasValue)
                            .Select(x => x.FloatAccountId!.Value).Distinct().ToList();
      // The same pattern is used for department ids.
      var deptIds = details.Where(x => x.DepartmentAccountId.HasValue)
                            .Select(x => x.DepartmentAccountId!.Value).Distinct().ToList();
      // The same pattern is used for project ids.
      var projIds = details.Where(x => x.ProjectAccountId.HasValue)
                            .Select(x => x.ProjectAccountId!.Value).Distinct().ToList();

      // Empty id lists skip the query and yield an empty dictionary. Contains becomes an IN list
      // in SQL.
      var accounts = accountIds.Any()
        ? await ctx.ChartOfAccounts.AsNoTracking()
            .Where(x => accountIds.Contains(x.Id))
            .Select(x => new { x.Id, x.Name })
            .ToDictionaryAsync(x => x.Id, x => x.Name, ct)
        : [];

      // The same pattern as the account lookup: a query runs only when there are ids, otherwise
      // the dictionary is empty.
      var floats = floatIds.Any()
        ? await ctx.FloatAccounts.AsNoTracking()
            .Where(x => floatIds.Contains(x.Id))
            .Select(x => new { x.Id, x.Name })
            .ToDictionaryAsync(x => x.Id, x => x.Name, ct)
        : [];

      var depts = deptIds.Any()
        ? await ctx.DepartmentAccounts.AsNoTracking()
            .Where(x => deptIds.Contains(x.Id))
            .Select(x => new { x.Id, x.Name })
            .ToDictionaryAsync(x => x.Id, x => x.Name, ct)
        : [];

      // This is the last name lookup. All four must finish before the view models are built.
      var projs = projIds.Any()
        ? await ctx.ProjectAccounts.AsNoTracking()
            .Where(x => projIds.Contains(x.Id))
            .Select(x => new { x.Id, x.Name })
            .ToDictionaryAsync(x => x.Id, x => x.Name, ct)
        : [];

      // ساخت ViewModelهای جزئیات
      if (!ct.IsCancellationRequested && !_IsClosing)
      {
        // A missing account name shows "نامشخص". Missing or unset floating, department and project
        // ids stay null and show as blank cells.
        var detailItems = details.Select(x => new AccDocTemplateDetailViewModel
        {
          SortIndex = x.SortIndex,
          ChartOfAccountName = accounts.TryGetValue(x.ChartOfAccountId, out var cn) ? cn : "نامشخص",
          FloatAccountName = x.FloatAccountId != null && floats.TryGetValue(x.FloatAccountId.Value, out var fn) ? fn : null,
          DepartmentAccountName = x.DepartmentAccountId != null && depts.TryGetValue(x.DepartmentAccountId.Value, out var dn) ? dn : null,
          ProjectAccountName = x.ProjectAccountId != null && projs.TryGetValue(x.ProjectAccountId.Value, out var pn) ? pn : null,
          Description = x.Description
        }).ToList();

        // Loaded in the same context so SelectedTemplate can be handed to the caller without
        // another query.
        var tpl = await ctx.AccDocTemplates.AsNoTracking()
          .FirstOrDefaultAsync(x => x.Id == templateId, ct);

        // Applies the result only if this template is still the selected one. A slower load for a
        // row the user has already left must not overwrite the grid or SelectedTemplate.
        if (!ct.IsCancellationRequested && !_IsClosing && _SelectedId == templateId)
        {
          // Reached only while this load is still the latest one and its template is still
          // selected.
          _CachedDetails = detailItems;
          // SelectedTemplate is filled here as a side effect of showing details. The double-click
          // and HandleSelectAsync paths read it later.
          _SelectedTemplate = tpl;
          // The grid is bound to a copy, so _CachedDetails is never the grid's own data source.
          _DgvDetails.DataSource = null;
          _DgvDetails.DataSource = _CachedDetails.ToList();
        }
      }
    }
    catch (OperationCanceledException) { }
    catch (Exception ex)
    {
      // Errors raised while the form closes are not logged. Otherwise the error is logged and the
      // details grid keeps its earlier rows.
      if (!_IsClosing)
      {
        AppLogger.LogError(ex, "خطا در بارگیری جزئیات الگوی سند");
      }
    }
  }

  // ── Search ─────────────────────────────────────────────
  private void TxtSearch_TextChanged(object? sender, EventArgs e)
  {
    // Restarting the 500 ms timer on each keystroke means the filter runs once, 500 ms after the
    // last one. Four keys 200 ms apart produce a single filter.
    _Debounce.Stop();
    // Stopping before starting resets the countdown, because Start alone does not restart a
    // running timer.
    _Debounce.Start();
  }

  private void Debounce_Tick(object? sender, EventArgs e)
  {
    // Stopped first so one burst of typing yields exactly one filter.
    _Debounce.Stop();
    // Runs on the UI thread, because a WinForms timer ticks through the message loop.
    ApplyFilter();
  }

  private void ApplyFilter()
  {
    // Returns when the form is closing or the search box does not exist.
    if (_IsClosing || _TxtSearch == null)
    {
      return;
    }

    // The keyword is trimmed, so whitespace-only text restores the full cached list.
    var keyword = _TxtSearch.Text?.Trim() ?? string.Empty;

    if (string.IsNullOrEmpty(keyword))
    {
      // Rebinding from the cache clears the selection and disables the select button.
      PopulateTemplatesGrid(_CachedTemplates);

      if (_LblRecordCount != null)
      {
        _LblRecordCount.Text =
          _CachedTemplates.Count > 0
            ? $"تعداد: {_CachedTemplates.Count}"
            : "موردی یافت نشد";
      }

      // The label counts the full cached list.
      return;
    }

    // Matching is case-insensitive on name or description. A null name or description never
    // matches.
    var filtered = _CachedTemplates
      .Where(x =>
        x.Name?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true ||
        x.Description?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true)
      .ToList();

    // The details grid is not cleared here and keeps the lines of the previously loaded template.
    PopulateTemplatesGrid(filtered);

    if (_LblRecordCount != null)
    {
      // Counts only the filtered rows.
      _LblRecordCount.Text =
        filtered.Count > 0
          ? $"تعداد: {filtered.Count}"
          : $"موردی یافت نشد";
    }
  }

  // ── Center ─────────────────────────────────────────────
  protected override void OnLoad(EventArgs e)
  {
    // The base handler runs first, so any Load handlers finish before the form is repositioned.
    base.OnLoad(e);

    // Maximized or minimized forms keep their own placement.
    if (WindowState != FormWindowState.Normal)
    {
      return;
    }

    // Manual keeps the computed location instead of the CenterParent position. On a 1920×1040 work
    // area a 900×640 form lands at (510, 200).
    StartPosition = FormStartPosition.Manual;
    // WorkingArea leaves out the taskbar, so the form is centred within the usable area of the
    // screen it is on.
    var workArea = Screen.FromControl(this).WorkingArea;
    Location = new Point(
      workArea.Left + (workArea.Width - Width) / 2,
      workArea.Top + (workArea.Height - Height) / 2);
  }

  // ── Cleanup ────────────────────────────────────────────
  protected override void Dispose(bool disposing)
  {
    // _Container owns the debounce timer, so disposing it also disposes the timer.
    if (disposing && _Container != null)
    {
      _Container.Dispose();
    }

    // The base call disposes the child controls.
    base.Dispose(disposing);
  }

  // ── Designer initialization ────────────────────────────
  private void InitializeComponent()
  {
    _Container = new System.ComponentModel.Container();
    _SplitMain = new SplitContainer();
    _GroupTemplates = new GroupBox();
    _DgvTemplates = new DataGridViewTotals();
    _GroupDetails = new GroupBox();
    _DgvDetails = new DataGridViewTotals();
    _PanelSearch = new Panel();
    _TxtSearch = new TextBox();
    _LblSearch = new Label();
    _PanelBottom = new Panel();
    _BtnCancel = new Button();
    _BtnSelect = new Button();
    _LblRecordCount = new Label();
    _Debounce = new System.Windows.Forms.Timer(_Container);

    ((System.ComponentModel.ISupportInitialize)_SplitMain).BeginInit();
    _SplitMain.Panel1.SuspendLayout();
    _SplitMain.Panel2.SuspendLayout();
    _SplitMain.SuspendLayout();

    ((System.ComponentModel.ISupportInitialize)_DgvTemplates).BeginInit();
    _GroupTemplates.SuspendLayout();

    ((System.ComponentModel.ISupportInitialize)_DgvDetails).BeginInit();
    _GroupDetails.SuspendLayout();

    _PanelSearch.SuspendLayout();
    _PanelBottom.SuspendLayout();
    SuspendLayout();

    // ══════════════════════════════════════════════════
    // _SplitMain
    // ══════════════════════════════════════════════════
    _SplitMain.BackColor = Color.FromArgb(235, 242, 244);
    _SplitMain.Dock = DockStyle.Fill;
    _SplitMain.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _SplitMain.ForeColor = Color.FromArgb(26, 46, 53);
    _SplitMain.Location = new Point(0, 45);
    _SplitMain.Name = "_SplitMain";
    _SplitMain.Orientation = Orientation.Horizontal;

    // Panel1
    _SplitMain.Panel1.BackColor = Color.FromArgb(235, 242, 244);
    _SplitMain.Panel1.Controls.Add(_GroupTemplates);
    _SplitMain.Panel1.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _SplitMain.Panel1.ForeColor = Color.FromArgb(26, 46, 53);
    _SplitMain.Panel1.RightToLeft = RightToLeft.Yes;
    // Panel2
    _SplitMain.Panel2.BackColor = Color.FromArgb(235, 242, 244);
    _SplitMain.Panel2.Controls.Add(_GroupDetails);
    _SplitMain.Panel2.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _SplitMain.Panel2.ForeColor = Color.FromArgb(26, 46, 53);
    _SplitMain.Panel2.RightToLeft = RightToLeft.Yes;
    _SplitMain.Size = new Size(884, 505);
    _SplitMain.SplitterDistance = 200;
    _SplitMain.SplitterWidth = 6;
    _SplitMain.TabIndex = 1;

    // ══════════════════════════════════════════════════
    // _GroupTemplates
    // ══════════════════════════════════════════════════
    _GroupTemplates.BackColor = Color.Transparent;
    _GroupTemplates.Controls.Add(_DgvTemplates);
    _GroupTemplates.Dock = DockStyle.Fill;
    _GroupTemplates.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _GroupTemplates.ForeColor = Color.FromArgb(26, 46, 53);
    _GroupTemplates.Location = new Point(0, 0);
    _GroupTemplates.Name = "_GroupTemplates";
    _GroupTemplates.Padding = new Padding(6);
    _GroupTemplates.Size = new Size(884, 200);
    _GroupTemplates.TabIndex = 0;
    _GroupTemplates.TabStop = false;
    _GroupTemplates.Text = " الگوهای سند حسابداری ";

    // ══════════════════════════════════════════════════
    // _DgvTemplates
    // ══════════════════════════════════════════════════
    _DgvTemplates.AllowUserToAddRows = false;
    _DgvTemplates.AllowUserToDeleteRows = false;
    _DgvTemplates.AllowUserToOrderColumns = true;
    _DgvTemplates.AllowUserToResizeRows = false;
    _DgvTemplates.BackgroundColor = Color.FromArgb(168, 203, 216);
    _DgvTemplates.BorderStyle = BorderStyle.None;
    _DgvTemplates.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleCenter,
      BackColor = Color.FromArgb(143, 184, 200),
      Font = new Font("IRANSansWeb_Medium", 8.28F, FontStyle.Bold),
      ForeColor = Color.Black,
      SelectionBackColor = SystemColors.Highlight,
      SelectionForeColor = SystemColors.HighlightText,
      WrapMode = DataGridViewTriState.True
    };
    _DgvTemplates.ColumnHeadersHeight = 32;
    _DgvTemplates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
    _DgvTemplates.DefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleLeft,
      BackColor = Color.FromArgb(232, 240, 242),
      Font = new Font("IRANSansWeb_Medium", 9.2F),
      ForeColor = Color.FromArgb(26, 46, 53),
      SelectionBackColor = Color.FromArgb(115, 206, 225),
      SelectionForeColor = Color.FromArgb(26, 46, 53),
      WrapMode = DataGridViewTriState.False
    };
    _DgvTemplates.Dock = DockStyle.Fill;
    _DgvTemplates.EnableHeadersVisualStyles = false;
    _DgvTemplates.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _DgvTemplates.Location = new Point(6, 26);
    _DgvTemplates.MultiSelect = false;
    _DgvTemplates.Name = "_DgvTemplates";
    _DgvTemplates.ReadOnly = true;
    _DgvTemplates.RightToLeft = RightToLeft.Yes;
    _DgvTemplates.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleLeft,
      BackColor = Color.FromArgb(143, 184, 200),
      Font = new Font("IRANSansWeb_Medium", 9.2F),
      ForeColor = Color.Black,
      SelectionBackColor = SystemColors.Highlight,
      SelectionForeColor = SystemColors.HighlightText,
      WrapMode = DataGridViewTriState.True
    };
    _DgvTemplates.RowHeadersVisible = false;
    _DgvTemplates.RowHeadersWidth = 15;
    _DgvTemplates.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
    _DgvTemplates.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
    _DgvTemplates.Size = new Size(872, 168);
    _DgvTemplates.TabIndex = 0;
    _DgvTemplates.TotalRowBackColor = Color.Empty;
    _DgvTemplates.TotalRowFont = new Font("IRANSansWeb_Medium", 9.2F);
    _DgvTemplates.TotalRowForeColor = Color.Empty;
    _DgvTemplates.TotalRowHeight = 25;

    // ══════════════════════════════════════════════════
    // _GroupDetails
    // ══════════════════════════════════════════════════
    _GroupDetails.BackColor = Color.Transparent;
    _GroupDetails.Controls.Add(_DgvDetails);
    _GroupDetails.Dock = DockStyle.Fill;
    _GroupDetails.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _GroupDetails.ForeColor = Color.FromArgb(26, 46, 53);
    _GroupDetails.Location = new Point(0, 0);
    _GroupDetails.Name = "_GroupDetails";
    _GroupDetails.Padding = new Padding(6);
    _GroupDetails.Size = new Size(884, 299);
    _GroupDetails.TabIndex = 0;
    _GroupDetails.TabStop = false;
    _GroupDetails.Text = " جزئیات ردیف‌های آموزشی ";

    // ══════════════════════════════════════════════════
    // _DgvDetails
    // ══════════════════════════════════════════════════
    _DgvDetails.AllowUserToAddRows = false;
    _DgvDetails.AllowUserToDeleteRows = false;
    _DgvDetails.AllowUserToOrderColumns = true;
    _DgvDetails.AllowUserToResizeRows = false;
    _DgvDetails.BackgroundColor = Color.FromArgb(168, 203, 216);
    _DgvDetails.BorderStyle = BorderStyle.None;
    _DgvDetails.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleCenter,
      BackColor = Color.FromArgb(143, 184, 200),
      Font = new Font("IRANSansWeb_Medium", 8.28F, FontStyle.Bold),
      ForeColor = Color.Black,
      SelectionBackColor = SystemColors.Highlight,
      SelectionForeColor = SystemColors.HighlightText,
      WrapMode = DataGridViewTriState.True
    };
    _DgvDetails.ColumnHeadersHeight = 32;
    _DgvDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
    _DgvDetails.DefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleLeft,
      BackColor = Color.FromArgb(232, 240, 242),
      Font = new Font("IRANSansWeb_Medium", 9.2F),
      ForeColor = Color.FromArgb(26, 46, 53),
      SelectionBackColor = Color.FromArgb(115, 206, 225),
      SelectionForeColor = Color.FromArgb(26, 46, 53),
      WrapMode = DataGridViewTriState.False
    };
    _DgvDetails.Dock = DockStyle.Fill;
    _DgvDetails.EnableHeadersVisualStyles = false;
    _DgvDetails.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _DgvDetails.Location = new Point(6, 26);
    _DgvDetails.MultiSelect = false;
    _DgvDetails.Name = "_DgvDetails";
    _DgvDetails.ReadOnly = true;
    _DgvDetails.RightToLeft = RightToLeft.Yes;
    _DgvDetails.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
    {
      Alignment = DataGridViewContentAlignment.MiddleLeft,
      BackColor = Color.FromArgb(143, 184, 200),
      Font = new Font("IRANSansWeb_Medium", 9.2F),
      ForeColor = Color.Black,
      SelectionBackColor = SystemColors.Highlight,
      SelectionForeColor = SystemColors.HighlightText,
      WrapMode = DataGridViewTriState.True
    };
    _DgvDetails.RowHeadersVisible = false;
    _DgvDetails.RowHeadersWidth = 15;
    _DgvDetails.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
    _DgvDetails.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
    _DgvDetails.Size = new Size(872, 267);
    _DgvDetails.TabIndex = 0;
    _DgvDetails.TotalRowBackColor = Color.Empty;
    _DgvDetails.TotalRowFont = new Font("IRANSansWeb_Medium", 9.2F);
    _DgvDetails.TotalRowForeColor = Color.Empty;
    _DgvDetails.TotalRowHeight = 25;

    // ══════════════════════════════════════════════════
    // _PanelSearch
    // ══════════════════════════════════════════════════
    _PanelSearch.BackColor = Color.FromArgb(235, 242, 244);
    _PanelSearch.Controls.Add(_TxtSearch);
    _PanelSearch.Controls.Add(_LblSearch);
    _PanelSearch.Dock = DockStyle.Top;
    _PanelSearch.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _PanelSearch.ForeColor = Color.FromArgb(26, 46, 53);
    _PanelSearch.Location = new Point(0, 0);
    _PanelSearch.Name = "_PanelSearch";
    _PanelSearch.Padding = new Padding(8);
    _PanelSearch.RightToLeft = RightToLeft.Yes;
    _PanelSearch.Size = new Size(884, 45);
    _PanelSearch.TabIndex = 0;

    _TxtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    _TxtSearch.BackColor = Color.FromArgb(255, 255, 255);
    _TxtSearch.BorderStyle = BorderStyle.None;
    _TxtSearch.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _TxtSearch.ForeColor = Color.FromArgb(26, 46, 53);
    _TxtSearch.Location = new Point(105, 13);
    _TxtSearch.Name = "_TxtSearch";
    _TxtSearch.PlaceholderText = "جستجو نام الگو یا توضیحات...";
    _TxtSearch.Size = new Size(700, 22);
    _TxtSearch.TabIndex = 0;

    _LblSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    _LblSearch.BackColor = Color.Transparent;
    _LblSearch.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _LblSearch.ForeColor = Color.FromArgb(26, 46, 53);
    _LblSearch.Location = new Point(811, 11);
    _LblSearch.Name = "_LblSearch";
    _LblSearch.Size = new Size(60, 24);
    _LblSearch.TabIndex = 1;
    _LblSearch.Text = "جستجو";
    _LblSearch.TextAlign = ContentAlignment.MiddleCenter;

    // ══════════════════════════════════════════════════
    // _PanelBottom
    // ══════════════════════════════════════════════════
    _PanelBottom.BackColor = Color.FromArgb(235, 242, 244);
    _PanelBottom.Controls.Add(_BtnCancel);
    _PanelBottom.Controls.Add(_BtnSelect);
    _PanelBottom.Controls.Add(_LblRecordCount);
    _PanelBottom.Dock = DockStyle.Bottom;
    _PanelBottom.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _PanelBottom.ForeColor = Color.FromArgb(26, 46, 53);
    _PanelBottom.Location = new Point(0, 550);
    _PanelBottom.Name = "_PanelBottom";
    _PanelBottom.Padding = new Padding(10);
    _PanelBottom.RightToLeft = RightToLeft.Yes;
    _PanelBottom.Size = new Size(884, 50);
    _PanelBottom.TabIndex = 2;

    // دکمه انصراف
    _BtnCancel.BackColor = Color.FromArgb(168, 203, 216);
    _BtnCancel.Cursor = Cursors.Hand;
    _BtnCancel.FlatAppearance.BorderSize = 0;
    _BtnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
    _BtnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
    _BtnCancel.FlatStyle = FlatStyle.Flat;
    _BtnCancel.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _BtnCancel.ForeColor = Color.FromArgb(26, 46, 53);
    _BtnCancel.Location = new Point(21, 9);
    _BtnCancel.Name = "_BtnCancel";
    _BtnCancel.Size = new Size(70, 27);
    _BtnCancel.TabIndex = 2;
    _BtnCancel.Text = "انصراف";
    _BtnCancel.UseVisualStyleBackColor = false;

    // دکمه انتخاب
    _BtnSelect.BackColor = Color.FromArgb(168, 203, 216);
    _BtnSelect.Cursor = Cursors.Hand;
    _BtnSelect.Enabled = false;
    _BtnSelect.FlatAppearance.BorderSize = 0;
    _BtnSelect.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
    _BtnSelect.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
    _BtnSelect.FlatStyle = FlatStyle.Flat;
    _BtnSelect.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _BtnSelect.ForeColor = Color.FromArgb(26, 46, 53);
    _BtnSelect.Location = new Point(97, 10);
    _BtnSelect.Name = "_BtnSelect";
    _BtnSelect.Size = new Size(100, 27);
    _BtnSelect.TabIndex = 1;
    _BtnSelect.Text = "انتخاب";
    _BtnSelect.UseVisualStyleBackColor = false;

    // تعداد رکوردها
    _LblRecordCount.BackColor = Color.Transparent;
    _LblRecordCount.Font = new Font("IRANSansWeb_Medium", 9.2F);
    _LblRecordCount.ForeColor = Color.FromArgb(26, 46, 53);
    _LblRecordCount.Location = new Point(237, 13);
    _LblRecordCount.Name = "_LblRecordCount";
    _LblRecordCount.Size = new Size(634, 21);
    _LblRecordCount.TabIndex = 0;
    _LblRecordCount.Text = "در حال بارگیری...";

    // ══════════════════════════════════════════════════
    // _Debounce Timer
    // ══════════════════════════════════════════════════
    _Debounce.Interval = 500;

    // ══════════════════════════════════════════════════
    // فرم
    // ══════════════════════════════════════════════════
    AcceptButton = _BtnSelect;
    AutoScaleDimensions = new SizeF(96F, 96F);
    AutoScaleMode = AutoScaleMode.Dpi;
    ClientSize = new Size(884, 600);
    Controls.Add(_SplitMain);
    Controls.Add(_PanelSearch);
    Controls.Add(_PanelBottom);
    MinimumFormSize = new Size(800, 600);
    MinimumSize = new Size(800, 600);
    Name = "FrmAccDocTemplateSelector";
    StartPosition = FormStartPosition.CenterParent;
    Text = "انتخاب الگوی سند حسابداری";

    _SplitMain.Panel1.ResumeLayout(false);
    _SplitMain.Panel2.ResumeLayout(false);

    ((System.ComponentModel.ISupportInitialize)_SplitMain).EndInit();
    _SplitMain.ResumeLayout(false);

    _GroupTemplates.ResumeLayout(false);

    ((System.ComponentModel.ISupportInitialize)_DgvTemplates).EndInit();

    _GroupDetails.ResumeLayout(false);

    ((System.ComponentModel.ISupportInitialize)_DgvDetails).EndInit();

    _PanelSearch.ResumeLayout(false);

    _PanelBottom.ResumeLayout(false);
    ResumeLayout(false);
  }

  /// <summary>
  /// Runs on every close path: OK, Cancel, the permission failure and the window's close box.
  /// </summary>
  private void FrmClosing(object? sender, FormClosingEventArgs e)
  {
    // Errors while cancelling or disposing are swallowed, so the form closes anyway.
    try
    {
      // Cancelling before disposing stops in-flight list and details queries. Their catch blocks
      // then swallow the cancellation.
      _DisposeCts.Cancel();
      // The latest details load is linked to _DisposeCts as well. It is cancelled here directly
      // before its source is disposed.
      _LoadCts?.Cancel();
      _LoadCts?.Dispose();
      // LoadTemplateListAsync takes this lock.
      _LoadLock?.Dispose();
      _DisposeCts?.Dispose();
    }
    catch { }

    // Every handler and loader checks this flag and does nothing once the form is closing.
    _IsClosing = true;
  }
}
