/*
 * Edits one chart-of-accounts entity in a dialog, for creating, editing or only viewing it. The
 * constructor sets a root placeholder parent and starts the load. The load fills the type lists,
 * applies the permission and read-only rules, then copies the entity and its stored parent into
 * the controls. Picking a parent replaces the placeholder and derives a new code and sort index
 * from that parent's active children. Saving validates the inputs, checks code and name for
 * duplicates, writes the controls back into the same entity with derived Key, Level, FullPath and
 * audit fields, and commits in one transaction. Load, parent selection and save each create their
 * own context from the factory.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Constants;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Properties;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// The dialog result is set to OK only after a committed save, and to Cancel by the cancel button.
/// </summary>
public class FrmChartOfAccount : BaseForm
{
    /// <summary>
    /// Load, parent selection and save each create and dispose their own context from this factory.
    /// No context outlives one of those operations.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// The entity passed in by the caller is changed in place. UpdateChartOfAccountFromUIAsync
    /// writes the form values into this same object before it is added or attached, so the caller's
    /// instance holds them after any save that reaches that step.
    /// </summary>
    private readonly ChartOfAccounts _chartOfAccounts;
    /// <summary>
    /// Starts as the Id 0 placeholder and is replaced by the loaded parent row or by the picker's
    /// choice. Its Id, Code, Level and FullPath feed code, key, level and path generation.
    /// </summary>
    private ChartOfAccounts _parentChartOfAccount;
    /// <summary>
    /// Selects the insert path: Add instead of Update, the insert permission, the session user as
    /// inserter, fresh audit fields, and no self-exclusion in the duplicate checks or the parent
    /// filter.
    /// </summary>
    private readonly bool _isNew;
    private readonly bool _isReadOnly;

    /// <summary>
    /// isNew and isReadOnly are independent. When both are set, the title uses the new-record text,
    /// but the inputs are still locked.
    /// </summary>
    public FrmChartOfAccount(ChartOfAccounts chartOfAccounts, 
        IDbContextFactory<DBContext> dbContextFactory,
        bool isNew = false, bool isReadOnly = false)
    {
        // Controls must exist before Text is set or the load touches them.
        InitializeComponent();
        _chartOfAccounts = chartOfAccounts;
        _dbContextFactory = dbContextFactory;
        _isReadOnly = isReadOnly;
        _isNew = isNew;

        // A placeholder with Id 0 stands for "no parent" throughout the form.
        // UpdateChartOfAccountFromUIAsync turns it into a null ParentId and treats the account as
        // a root for level and path.
        _parentChartOfAccount = new ChartOfAccounts
        {
            Id = 0,
            Code = string.Empty,
            Name = string.Empty,
            Level = 0,
            FullPath = string.Empty,
            Key = string.Empty,
            IsActive = true
        };

        // The view and edit titles append the account's current name. The new-record title does
        // not.
        Text = _isNew ? Strings.NewChartOfAccount : _isReadOnly ? Strings.ChartOfAccountView + chartOfAccounts.Name : Strings.ChartOfAccountEdit + chartOfAccounts.Name;

        // The placeholder is assigned before this call, so the load can overwrite it with the
        // stored parent and otherwise leaves it in place.
        this.RunWithHiddenLoading(() => FrmChartOfAccount_LoadAsync(), Strings.Loading);
    }

    /// <summary>
    /// Runs in a fixed order: lists, permissions, lock state, then data.
    /// </summary>
    private async Task FrmChartOfAccount_LoadAsync()
    {
        // LoadComboBoxes must run before LoadChartOfAccountDataAsync, which selects the stored
        // types by looking them up in the filled lists.
        LoadComboBoxes();
        ApplyPermissions();
        // Runs after ApplyPermissions so that view mode hides Save even when the permission check
        // showed it.
        SetReadOnlyState();
        await LoadChartOfAccountDataAsync();
    }

    /// <summary>
    /// Index 0 in both lists is always Strings.NotSpecified, followed by the enum members in
    /// Enum.GetValues order. Load and save find entries by their AppEnumHelper display name, not by
    /// index, so both sides must produce the same text.
    /// </summary>
    private void LoadComboBoxes()
    {
        // Balance Sheet types 'None'
        cboBalanceSheet.Items.Clear();
        // Fallback entry meaning no type. Saving turns it into null.
        cboBalanceSheet.Items.Add(Strings.NotSpecified);
        foreach (BalanceSheetType type in Enum.GetValues(typeof(BalanceSheetType)))
        {
            // Items hold display strings, not enum values. UpdateChartOfAccountFromUIAsync maps
            // the text back by comparing GetName results.
            cboBalanceSheet.Items.Add(AppEnumHelper.GetName(type));
        }
        // Stays at Strings.NotSpecified unless the stored data selects something else.
        cboBalanceSheet.SelectedIndex = 0;

        // Income Statement types 'None'
        cboIncomeStatement.Items.Clear();
        // Same layout as the balance sheet list: Strings.NotSpecified at 0, then each
        // IncomeStatementType display name.
        cboIncomeStatement.Items.Add(Strings.NotSpecified);
        foreach (IncomeStatementType type in Enum.GetValues(typeof(IncomeStatementType)))
        {
            cboIncomeStatement.Items.Add(AppEnumHelper.GetName(type));
        }
        cboIncomeStatement.SelectedIndex = 0;
    }

    private void ApplyPermissions()
    {
        // The insert permission governs a new record and the edit permission governs the rest. A
        // hidden Save leaves the form usable for viewing only.
        btnSave.Visible = PermissionService.Check(_isNew ? PermissionCodes.AccDef_ChartOfAccounts_Insert : PermissionCodes.AccDef_ChartOfAccounts_Edit);
    }

    /// <summary>
    /// Audit fields are always read-only. Every other input is locked only in view mode.
    /// </summary>
    private void SetReadOnlyState()
    {
        txtInsertDate.ReadOnly = true;
        txtInsertTime.ReadOnly = true;
        txtUpdateDate.ReadOnly = true;
        txtUpdateTime.ReadOnly = true;
        txtInsertedBy.ReadOnly = true;
        txtUpdatedBy.ReadOnly = true;
        
        if (_isReadOnly)
        {
            txtId.ReadOnly = true;
            // The save reads the parent from _parentChartOfAccount, never from this box's text.
            // Locking the box only keeps the display fixed.
            txtParent.ReadOnly = true;
            txtCode.ReadOnly = true;
            txtName.ReadOnly = true;
            txtNameEnglish.ReadOnly = true;
            txtDescription.ReadOnly = true;
            // Checkboxes and combos have no ReadOnly property, so they are disabled instead.
            chkIsActive.Enabled = false;
            chkIsBalanceSheet.Enabled = false;
            chkIsIncomeStatement.Enabled = false;
            cboBalanceSheet.Enabled = false;
            cboIncomeStatement.Enabled = false;
            // Disabling the picker keeps _parentChartOfAccount, and so the generated code,
            // unchanged.
            btnParentSelect.Enabled = false;
            // Overrides whatever visibility ApplyPermissions set.
            btnSave.Visible = false;
        }
    }

    /// <summary>
    /// Copies the entity into the controls. Only the parent field may be replaced here, and the
    /// entity itself is not changed.
    /// </summary>
    private async Task LoadChartOfAccountDataAsync()
    {
        // The context is disposed when the method returns, but the parent row read through it
        // stays in use as a plain object.
        using var dbContext = _dbContextFactory.CreateDbContext();
        // If the stored ParentId has no matching row, the parent boxes stay blank and the
        // placeholder stays. SaveAsync then refuses this existing account until a parent is
        // chosen.
        if (_chartOfAccounts.ParentId.HasValue)
        {
            // The parent is read in a short-lived context. Afterwards only its Id, Code, Name,
            // Level and FullPath are used.
            var parent = await dbContext.ChartOfAccounts.FirstOrDefaultAsync(pc => pc.Id == _chartOfAccounts.ParentId.Value);
            if (parent != null)
            {
                txtParentCode.Text = parent.Code;
                txtParent.Text =  parent.Name ;
                _parentChartOfAccount = parent;
            }
        }
        else if (_isNew)
        {
            // Only a new account without ParentId gets these texts. An existing root leaves both
            // parent boxes empty.
            txtParentCode.Text = Strings.NotSpecified;
            txtParent.Text = Strings.ProductGroupMain;
        }
        txtId.Text = _chartOfAccounts.Id.ToString();
        txtCode.Text = _chartOfAccounts.Code ?? string.Empty;
        txtName.Text = _chartOfAccounts.Name ?? string.Empty;
        txtNameEnglish.Text = _chartOfAccounts.NameEnglish ?? string.Empty;
        // A null description comes back as an empty string after a save, because the trimmed box
        // text is written back.
        txtDescription.Text = _chartOfAccounts.Description ?? string.Empty;
        chkIsActive.Checked = _chartOfAccounts.IsActive;
        // The checkboxes are set before the combo selections, so a CheckedChanged reset to index 0
        // cannot undo the stored type chosen below.
        chkIsBalanceSheet.Checked = _chartOfAccounts.IsBalanceSheet;
        chkIsIncomeStatement.Checked = _chartOfAccounts.IsIncomeStatement;
        
        // Set BalanceSheetType ComboBox
        if (_chartOfAccounts.BalanceSheetType.HasValue)
        {
            // The stored int is cast to the enum and turned into its display name, which is then
            // matched as text against the list items.
            var balanceSheetTypeName = AppEnumHelper.GetName((BalanceSheetType)_chartOfAccounts.BalanceSheetType.Value);
            // A stored value whose display name is not in the list leaves the selection at
            // Strings.NotSpecified.
            var indexBs = cboBalanceSheet.Items.IndexOf(balanceSheetTypeName);
            if (indexBs >= 0)
            {
                cboBalanceSheet.SelectedIndex = indexBs;
            }
        }

        // Set IncomeStatementType ComboBox
        if (_chartOfAccounts.IncomeStatementType.HasValue)
        {
            // Uses the same text lookup as the balance sheet type. An unmatched value keeps index
            // 0.
            var incomeStatementTypeName = AppEnumHelper.GetName((IncomeStatementType)_chartOfAccounts.IncomeStatementType.Value);
            var indexIs = cboIncomeStatement.Items.IndexOf(incomeStatementTypeName);
            if (indexIs >= 0)
            {
                cboIncomeStatement.SelectedIndex = indexIs;
            }
        }
        
        if (_chartOfAccounts.InsertServerDateTime.HasValue)
        {
            // The date is shown through DateTimeHelper.ToPersianDate and the time box uses the
            // Strings.YYYYMMDDHHMMSS format. Without a stored time, both boxes stay empty.
            txtInsertDate.Text = DateTimeHelper.ToPersianDate(_chartOfAccounts.InsertServerDateTime.Value);
            txtInsertTime.Text = _chartOfAccounts.InsertServerDateTime.Value.ToString(Strings.YYYYMMDDHHMMSS);
        }

        if (_chartOfAccounts.UpdateServerDateTime.HasValue)
        {
            // Same for the last update: a row with no UpdateServerDateTime leaves both boxes
            // empty.
            txtUpdateDate.Text = DateTimeHelper.ToPersianDate(_chartOfAccounts.UpdateServerDateTime.Value);
            txtUpdateTime.Text = _chartOfAccounts.UpdateServerDateTime.Value.ToString(Strings.YYYYMMDDHHMMSS);
        }

        // For a new record there is no stored inserter yet, so the current session user is shown.
        txtInsertedBy.Text = !_isNew ? _chartOfAccounts.InsertedByNavigation?.Name ?? Strings.NotSpecified : Belvivex.App.Dtos.Session.Current.UserName;
        // Shows Strings.NotSpecified whenever the UpdatedBy navigation is null.
        txtUpdatedBy.Text = _chartOfAccounts.UpdatedByNavigation?.Name ?? Strings.NotSpecified;
        
        // Set explicitly because assigning Checked raises CheckedChanged only when the value
        // changes. A box that stays unchecked fires nothing.
        cboBalanceSheet.Enabled = chkIsBalanceSheet.Checked;
        cboIncomeStatement.Enabled = chkIsIncomeStatement.Checked;
    }

    /// <summary>
    /// Wired in InitializeComponent. It also fires when LoadChartOfAccountDataAsync changes
    /// Checked.
    /// </summary>
    private void chkIsBalanceSheet_CheckedChanged(object sender, EventArgs e)
    {
        cboBalanceSheet.Enabled = chkIsBalanceSheet.Checked;
        // Unchecking resets the type to Strings.NotSpecified, so saving writes null for it.
        if (!chkIsBalanceSheet.Checked)
        {
            cboBalanceSheet.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Mirrors chkIsBalanceSheet_CheckedChanged for the income statement type.
    /// </summary>
    private void chkIsIncomeStatement_CheckedChanged(object sender, EventArgs e)
    {
        cboIncomeStatement.Enabled = chkIsIncomeStatement.Checked;
        if (!chkIsIncomeStatement.Checked)
        {
            cboIncomeStatement.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Runs the async save through RunSafe, passing Strings.RecordingOperation.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SaveAsync, Strings.RecordingOperation);
    }

    /// <summary>
    /// Checks that need no database run first and can end the save with a message. The
    /// transactional save starts only after both pass.
    /// </summary>
    private async Task SaveAsync()
    {
        // ValidateForm shows its own message and sets focus, so a false result just stops here.
        if (!ValidateForm()) return;

        // A new account may stay at the root, but an existing one is refused when no parent is
        // loaded or selected.
        if (_parentChartOfAccount.Id == 0 && !_isNew)
        {
            // Shows the warning, focuses the picker button and skips the save.
            CustomMessageBox.Show(Strings.PleaseSelectGroup,
                            Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            btnParentSelect.Focus();
            return;
        }
        // Hands btnSave and SaveInternalAsync to ButtonHelper.RunFullLockAsync. The bool result is
        // not read here.
        await ButtonHelper.RunFullLockAsync(btnSave, SaveInternalAsync);
    }

    /// <summary>
    /// Duplicate checks, key generation and the write all run in one transaction on one context.
    /// Returns true only after commit; every failure path rolls back and returns false.
    /// </summary>
    private async Task<bool> SaveInternalAsync()
    {
        using var dbContext = _dbContextFactory.CreateDbContext();
        await using var transaction = await dbContext.Database.BeginTransactionAsync();
        // Code and name are compared trimmed. When editing, this row is excluded, so keeping its
        // own code or name is not a clash.
        try
        {
            // Code check (upon registration and update)
            bool codeExists = await dbContext.ChartOfAccounts
                .AnyAsync(s => s.Code == txtCode.Text.Trim() && (_isNew || s.Id != _chartOfAccounts.Id));

            // A clash shows a warning, focuses the code box, rolls back and ends the save, so the
            // name check is not reached.
            if (codeExists)
            {
                CustomMessageBox.Show(Strings.ChartOfAccountCodeDuplicate, Strings.Duplicate, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCode.Focus();
                await transaction.RollbackAsync();
                return false;
            }

            // Name check (upon registration and update)
            bool nameExists = await dbContext.ChartOfAccounts
                .AnyAsync(s => s.Name == txtName.Text.Trim() && (_isNew || s.Id != _chartOfAccounts.Id));

            // Reached only when the code is free. A duplicate name takes the same exit: warning,
            // focus, rollback, false.
            if (nameExists)
            {
                CustomMessageBox.Show(Strings.ChartOfAccountNameDuplicate, Strings.CommonDuplicateEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                await transaction.RollbackAsync();
                return false;
            }

            // Must run before Add or Update. It fills Key, Level, FullPath and the audit fields,
            // and key generation queries through this same context.
            await UpdateChartOfAccountFromUIAsync(dbContext);

            if (_isNew)
            {
                // Add starts tracking the entity as a new row in this context.
                dbContext.ChartOfAccounts.Add(_chartOfAccounts);
            }
            else
            {
                // Update marks all properties as modified, so every column of the account is
                // written, not only the changed ones.
                dbContext.ChartOfAccounts.Update(_chartOfAccounts);
            }

            // Writes the tracked insert or update. A rejected write raises DbUpdateException,
            // which is caught below before anything is committed.
            await dbContext.SaveChangesAsync();
            // Commit happens only after SaveChangesAsync succeeds.
            await transaction.CommitAsync();

            CustomMessageBox.Show(Strings.ChartOfAccountSuccessSave,
                                Strings.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // DialogResult is set before Close so a ShowDialog caller sees OK.
            DialogResult = DialogResult.OK;
            // The form closes inside the try, and the true result still returns to the caller
            // afterwards.
            Close();

            return true;
        }
        catch (DbUpdateException dbEx)
        {
            await transaction.RollbackAsync();
            // The pre-checks above can still pass while another save inserts the same values. Each
            // rule maps a constraint name from the database's rejection to a message and, where
            // given, the control to focus.
            var dbRules = new[]
            {
                DbConstraintRuleBuilder.For(Strings.PK_ChartOfAccounts, Strings.ChartOfAccountDublicateKey, Strings.Duplicate, txtCode, MessageBoxIcon.Warning),
                DbConstraintRuleBuilder.For(Strings.IX_ChartOfAccounts_Name, Strings.ChartOfAccountDublicateNames, Strings.ChartOfAccountDublicateName, txtNameEnglish, MessageBoxIcon.Warning),
                DbConstraintRuleBuilder.For(Strings.IX_ChartOfAccounts_NameEnglish, Strings.ChartOfAccountDublicateNamesNameEnglish, Strings.ChartOfAccountDublicateNameEnglish, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(Strings.IX_ChartOfAccounts_Key, Strings.ChartOfAccountDublicateKeyFK, Strings.ErrorModifyingDatabase, null, MessageBoxIcon.Error),
                DbConstraintRuleBuilder.For(Strings.FK_ChartOfAccounts_ParentChartOfAccount, Strings.ChartOfAccountParentNotFoundFk, Strings.ErrorModifyingDatabase, null, MessageBoxIcon.Error)
            };

            // The last argument gathers the code, names, parent Id, new flag and account Id into
            // one text. How it is used is up to DbExceptionHelper.Handle.
            DbExceptionHelper.Handle(
                 dbEx,
                 dbRules,
                 null,
                 $"{Strings.DBContextDababase} {txtCode.Text} {Strings.ChartOfAccountName} {txtName.Text} {Strings.FullPath}: {txtNameEnglish.Text} {Strings.ParentIdentifier} {_parentChartOfAccount?.Id} {Strings.Registration} {_isNew} {Strings.Identifier} {_chartOfAccounts.Id}");

            // A database rejection returns false without closing, so the form stays open for
            // correction.
            return false; 
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            
            // Appends the exception text to Strings.ErrorSavingChartOfAccount, and the log entry
            // carries the code box text. The form stays open.
            CustomMessageBox.Show(Strings.ErrorSavingChartOfAccount + ex.Message,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex, $"{Strings.SaveChartOfAccountsErrorNameEnglish}{txtCode.Text}");

            return false;
        }
    }

    private void btnParentSelect_Click(object sender, EventArgs e)
    {
        // Same RunSafe pattern as Save, using the bool-returning overload.
        EventHandlerExtensions.RunSafe<bool>(btnParentSelect_ClickAsync, Strings.ParentSelection);
    }

    private Task<bool> btnParentSelect_ClickAsync()
    {
        // Passes btnParentSelect and SelectParentAsync to ButtonHelper.RunSingleLockAsync. The
        // picker's result becomes this task's result.
        return ButtonHelper.RunSingleLockAsync(btnParentSelect, SelectParentAsync);
    }

    /// <summary>
    /// Lets the user pick a parent, then derives the child's Code and SortIndex from that parent's
    /// current children. Returns false when the picker closes without a choice or the lookup fails.
    /// </summary>
    private async Task<bool> SelectParentAsync()
    {
        // An exception from the descendant walk, the picker or the sibling query is shown, logged
        // and turned into false.
        try
        {
            // One context serves the descendant walk, the picker query and the later sibling
            // query, so it stays open while the picker is shown.
            using var dbContext = _dbContextFactory.CreateDbContext();

            // Only active accounts are offered. When editing, the account itself and all of its
            // descendants are left out so none of them can become its parent.
            var excludedIds = new[] { _chartOfAccounts.Id }.ToList();
            // A new record has no descendants, and the Id filter is bypassed below, so the walk is
            // skipped.
            if (!_isNew)
            {
                // All Id and ParentId pairs are loaded once, and the tree is then walked in
                // memory.
                var links = await dbContext.ChartOfAccounts
                    .Select(pc => new { pc.Id, pc.ParentId })
                    .ToListAsync();
                // excludedIds grows while this loop runs, so the index loop visits every added Id
                // and collects descendants at any depth. For example, editing Id 5 whose children
                // are 7 and 9, with 12 under 7, gives {5, 7, 9, 12}.
                for (int i = 0; i < excludedIds.Count; i++)
                {
                    var currentId = excludedIds[i];
                    foreach (var link in links.Where(l => l.ParentId == currentId))
                    {
                        // The Contains check keeps each Id once, so the loop ends even if the
                        // stored links form a cycle.
                        if (!excludedIds.Contains(link.Id))
                        {
                            excludedIds.Add(link.Id);
                        }
                    }
                }
            }

            // Include loads each candidate's Parent navigation with it. When _isNew is true, the
            // exclusion filter is bypassed entirely.
            var query = dbContext.ChartOfAccounts
                .Include(pc => pc.Parent)
                .Where(pc => pc.IsActive && (_isNew || !excludedIds.Contains(pc.Id)))
                .OrderBy(pc => pc.Code)
                .AsQueryable();

            // Picker settings: Strings.CodePropety as the display property, rows shown as "Code -
            // Name", the Id as text for the value, and inactive rows not offered.
            string displayProperty = Strings.CodePropety;
            Expression<Func<ChartOfAccounts, string>> displaySelector = e => $"{e.Code} - {e.Name}";
            Expression<Func<ChartOfAccounts, string>> valueSelector = e => e.Id.ToString();
            bool includeInactiveRecords = false;

            // Adds two extra picker columns: FullPath, empty when null, and Level as text.
            var extraProperties = new List<ExtraProperty<ChartOfAccounts>>(2)
            {
                new ExtraProperty<ChartOfAccounts>
                {
                    ColumnName = Strings.FullPath,
                    Expression = e => (e.FullPath ?? string.Empty),
                },
                new ExtraProperty<ChartOfAccounts>
                {
                    ColumnName = Strings.Level,
                    Expression = e => e.Level.ToString()
                }
            };

            // Returns the chosen row as an entity from this context, or null when nothing was
            // chosen.
            var selected = await SelectorService.ShowSelectorAsync(
                                        query,
                                        displayProperty,
                                        displaySelector,
                                        valueSelector,
                                        null,
                                        includeInactiveRecords,
                                        extraProperties);

            if (selected != null)
            {
                // From here on, the picked row's Level and FullPath drive Level, FullPath and Key
                // at save time.
                _parentChartOfAccount = selected;
                txtParent.Text = _parentChartOfAccount.Name;
                txtParentCode.Text = _parentChartOfAccount.Code;

                // Only active children of the chosen parent are counted for the next code and sort
                // index.
                var latestCodeSiblingIds = await dbContext.ChartOfAccounts
                    .Where(pc => pc.ParentId == _parentChartOfAccount.Id && pc.IsActive)
                    .ToListAsync();
                // Holds the highest numeric last segment found so far. Starting at 0 makes the
                // first child number 1.
                int count = 0;

                // The next code is the largest numeric last segment among sibling codes, plus one.
                // Siblings "1-2-1" and "1-2-3" under parent "1-2" give "1-2-4". No siblings, or
                // only non-numeric tails, give "1-2-1". Inactive siblings are skipped, so their
                // codes can still collide; the duplicate-code check in SaveInternalAsync catches
                // that.
                foreach (var child in latestCodeSiblingIds)
                {
                    if (!string.IsNullOrEmpty(child.Code))
                    {
                        var parts = child.Code.Split('-');
                        // parts[^1] is the text after the last hyphen. A code with no hyphen, such
                        // as "7", is read whole.
                        if (parts.Length > 0 && int.TryParse(parts[^1], out int latestCode))
                        {
                            if (latestCode > count)
                            {
                                count = latestCode;
                            }
                        }
                    }
                }
                // This also overwrites the code when an existing account is moved under another
                // parent.
                _chartOfAccounts.Code = $"{_parentChartOfAccount.Code}-{count + 1}";

                // The code box is read-only, so it gets its value only here or from loading.
                txtCode.Text = _chartOfAccounts.Code;
                // Places the account after its active siblings: the largest SortIndex + 1, or 1
                // when the parent has no active children.
                _chartOfAccounts.SortIndex = latestCodeSiblingIds.Any() ? latestCodeSiblingIds.Max(pc => pc.SortIndex) + 1 : 1;
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            // The message appends the exception text to Strings.ErrorInGroupSelection.
            CustomMessageBox.Show(Strings.ErrorInGroupSelection + ex.Message,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Error);

            AppLogger.LogError(ex, Strings.ChartOfAccountSelectError);
            return false;
        }
    }

    /// <summary>
    /// Copies every editable control into _chartOfAccounts and derives Key, Level, FullPath and the
    /// audit fields. Only SaveInternalAsync calls it, after the duplicate checks and before Add or
    /// Update, on the context that holds the open transaction.
    /// </summary>
    private async Task UpdateChartOfAccountFromUIAsync(DBContext dbContext)
    {
        _chartOfAccounts.Code = txtCode.Text.Trim();
        _chartOfAccounts.Name = txtName.Text.Trim();
        _chartOfAccounts.NameEnglish = txtNameEnglish.Text.Trim();
        _chartOfAccounts.Description = txtDescription.Text?.Trim();
        // The placeholder Id 0 becomes a null ParentId, which makes the account a root.
        _chartOfAccounts.ParentId = _parentChartOfAccount.Id != 0 ? _parentChartOfAccount.Id : null;
        _chartOfAccounts.IsActive = chkIsActive.Checked;
        _chartOfAccounts.IsBalanceSheet = chkIsBalanceSheet.Checked;
        _chartOfAccounts.IsIncomeStatement = chkIsIncomeStatement.Checked;

        // Set BalanceSheetType from the selected item in the ComboBox
        if (chkIsBalanceSheet.Checked && cboBalanceSheet.SelectedIndex > 0)
        {
            // Reached only for a real type, since index 0 is skipped above. The first enum member
            // whose display name matches the selected text wins.
            var selectedItemText = cboBalanceSheet.SelectedItem?.ToString();
            // Walks all members and compares display names. If nothing matches, BalanceSheetType
            // keeps its previous value.
            foreach (BalanceSheetType type in Enum.GetValues(typeof(BalanceSheetType)))
            {
                if (AppEnumHelper.GetName(type) == selectedItemText)
                {
                    _chartOfAccounts.BalanceSheetType = (int)type;
                    break;
                }
            }
        }
        else
        {
            _chartOfAccounts.BalanceSheetType = null; // Set to null if not a balance sheet account or None is selected
        }

        // Set IncomeStatementType from the selected item in the ComboBox
        if (chkIsIncomeStatement.Checked && cboIncomeStatement.SelectedIndex > 0)
        {
            // Same text-to-enum lookup for IncomeStatementType, keeping the previous value when
            // nothing matches.
            var selectedItemText = cboIncomeStatement.SelectedItem?.ToString();
            foreach (IncomeStatementType type in Enum.GetValues(typeof(IncomeStatementType)))
            {
                if (AppEnumHelper.GetName(type) == selectedItemText)
                {
                    _chartOfAccounts.IncomeStatementType = (int)type;
                    break;
                }
            }
        }
        else
        {
            _chartOfAccounts.IncomeStatementType = null; // Set to null if not an income statement account or None is selected
        }

        // Generate a key only when none exists yet
        if (string.IsNullOrEmpty(_chartOfAccounts.Key))
        {
            // The key is kept once set, so later renames or parent changes leave it unchanged.
            _chartOfAccounts.Key = await GenerateUniqueKeyAsync(dbContext);
        }

        // Level and full path depend on whether a parent is selected
        if (_parentChartOfAccount.Id == 0)
        {
            // A root gets Level 1 and its own name as FullPath. A child gets the parent's Level +
            // 1 and the parent's FullPath joined by Strings.Dot with its own name; a parent at
            // Level 2 gives Level 3.
            _chartOfAccounts.Level = 1;
            // Only new accounts reach this root branch, because SaveAsync stops an existing
            // account whose parent is still the placeholder.
            _chartOfAccounts.FullPath = _chartOfAccounts.NameEnglish ?? _chartOfAccounts.Name;
        }
        else
        {
            // Unlike Key, Level and FullPath are recomputed on every save from the parent row as
            // it was read, with no new query, so a rename or move updates them.
            _chartOfAccounts.Level = _parentChartOfAccount.Level + 1;
            _chartOfAccounts.FullPath = _parentChartOfAccount.FullPath + Strings.Dot + (_chartOfAccounts.NameEnglish ?? _chartOfAccounts.Name);
        }

        // Audit times come from this machine's local clock. A new row starts at UpdateVersion 1
        // with a fresh UniqueId; each edit adds 1 and stamps UpdatedBy.
        DateTime now = DateTime.Now;
        if (_isNew)
        {
            // Current here is Session.Current, through the static import.
            _chartOfAccounts.InsertedBy = Current.UserId;
            _chartOfAccounts.InsertServerDateTime = now;
            _chartOfAccounts.UpdateVersion = 1;
            // UniqueId is assigned only on insert, and edits keep the stored one.
            _chartOfAccounts.UniqueId = Guid.NewGuid();
        }
        else
        {
            // Edits set only the update fields, so the insert fields keep their loaded values.
            _chartOfAccounts.UpdatedBy = Current.UserId;
            _chartOfAccounts.UpdateServerDateTime = now;
            // Incremented from the loaded value, so a stored 1 becomes 2 after the first edit.
            _chartOfAccounts.UpdateVersion += 1;
        }
    }

    /// <summary>
    /// Builds a Key from the English name and parent path that no other account row holds. Runs on
    /// the save context inside the open transaction.
    /// </summary>
    private async Task<string> GenerateUniqueKeyAsync(DBContext dbContext)
    {
        // Throws into the general catch of SaveInternalAsync, which rolls back and shows the
        // message.
        if (string.IsNullOrEmpty(txtNameEnglish.Text.Trim()))
        {
            throw new InvalidOperationException(Strings.EnglishNameRequiredForKey);
        }

        string uniqueIdentifier;
        // A child key is the parent's FullPath with Strings.Space removed and Strings.Dot replaced
        // by Strings.Hyphen, then Strings.Hyphen and the English name without spaces. A root, or a
        // parent with an empty FullPath, uses the English name alone.
        if (_parentChartOfAccount != null && _parentChartOfAccount.Id > 0 && !string.IsNullOrEmpty(_parentChartOfAccount.FullPath))
        {
            string parentPath = _parentChartOfAccount.FullPath.Replace(Strings.Space, string.Empty).Replace(Strings.Dot, Strings.Hyphen);
            string namePart = txtNameEnglish.Text.Trim().Replace(Strings.Space, string.Empty);
            uniqueIdentifier = string.Concat(parentPath, Strings.Hyphen, namePart);
        }
        else
        {
            uniqueIdentifier = txtNameEnglish.Text.Trim().Replace(Strings.Space, string.Empty);
        }

        // The first candidate is the bare identifier with no suffix.
        string keyToCheck = uniqueIdentifier;
        int counter = 1;

        // Suffixes are tried in turn while another row already holds the candidate key. When
        // editing, this row's own key does not count as a clash. Checked against the table are the
        // base, then base + Strings.Hyphen + counter 1 through 99, formatted with
        // Strings.KeyCounterFormat.
        while (await dbContext.ChartOfAccounts
                   .AnyAsync(d => d.Key == keyToCheck && (_isNew || d.Id != _chartOfAccounts.Id)))
        {
            // counter++ formats the current value and then advances it. The first clash tries
            // suffix 1 and leaves counter at 2.
            keyToCheck = $"{uniqueIdentifier}{Strings.Hyphen}{(counter++).ToString(Strings.KeyCounterFormat)}";

            // Once counter passes 100, the counter-based candidate is replaced by a tick-based one
            // and the loop ends with no further lookup. A clash there only surfaces through
            // IX_ChartOfAccounts_Key in the DbUpdateException handler.
            if (counter > 100)
            {
                // Takes five digits starting at index 10 of the current tick count. That needs at
                // least 15 digits, which DateTime.Now.Ticks has for any present-day date.
                keyToCheck = $"{uniqueIdentifier}{Strings.Hyphen}{DateTime.Now.Ticks.ToString().Substring(10, 5)}";
                break;
            }
        }

        // Returns either the first free candidate or the unchecked tick-based one.
        return keyToCheck;
    }

    /// <summary>
    /// Length limits of 50, 50 and 200 apply to the untrimmed text. Leading and trailing spaces
    /// count toward them, although the saved values are trimmed.
    /// </summary>
    private bool ValidateForm()
    {
        // Checks run in a fixed order and stop at the first failure, which shows its message and
        // focuses the box concerned: name, name length, English name, its length, code, then
        // description length.
        if (string.IsNullOrWhiteSpace(txtName.Text))
        {
            CustomMessageBox.Show(Strings.PleaseEnterName,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return false;
        }

        if (txtName.Text.Length > 50)
        {
            CustomMessageBox.Show(Strings.NameMustBeU50Chars,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return false;
        }

        if (string.IsNullOrWhiteSpace(txtNameEnglish.Text))
        {
            CustomMessageBox.Show(Strings.PleaseEnterEnglishName,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtNameEnglish.Focus();
            return false;
        }

        if (txtNameEnglish.Text.Length > 50)
        {
            CustomMessageBox.Show(Strings.NameEnglishMustBeU50Chars,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtNameEnglish.Focus();
            return false;
        }

        // txtCode is read-only from the designer, so it is filled only by loading or by
        // SelectParentAsync. An empty box means neither supplied a code.
        if (string.IsNullOrWhiteSpace(txtCode.Text))
        {
            CustomMessageBox.Show(Strings.PleaseEnterChartOfAccountCode,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtCode.Focus();
            return false;
        }

        // Text?.Length gives null for a null Text, and null > 200 is false, so that case passes.
        if (txtDescription.Text?.Length > 200)
        {
            CustomMessageBox.Show(Strings.IdentityDescriptionU50Chars,
                                Strings.Validation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtDescription.Focus();
            return false;
        }

        return true;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Gives a ShowDialog caller a Cancel result, and nothing is written.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Designer component container, released in Dispose when it is not null.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Releases components before handing on to BaseForm's disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out every control and wires the Save, Cancel and parent-picker clicks and
    /// both CheckedChanged handlers. It also marks txtId, txtCode, txtParentCode and the audit
    /// boxes read-only, and ValidateForm's code check depends on that for txtCode.
    /// </summary>
    private void InitializeComponent()
    {
        txtDescription = new TextBox();
        chkIsActive = new CheckBox();
        txtInsertDate = new TextBox();
        lblInsertTime = new Label();
        txtInsertTime = new TextBox();
        txtUpdateDate = new TextBox();
        lblUpdateTime = new Label();
        txtUpdateTime = new TextBox();
        btnSave = new Button();
        btnCancel = new Button();
        lblDescription = new Label();
        lblInsertedBy = new Label();
        lblUpdatedBy = new Label();
        lblInsertDate = new Label();
        lblUpdateDate = new Label();
        txtInsertedBy = new TextBox();
        txtUpdatedBy = new TextBox();
        txtId = new TextBox();
        lblId = new Label();
        txtName = new TextBox();
        lblName = new Label();
        txtCode = new TextBox();
        lblNameEnglish = new Label();
        txtNameEnglish = new TextBox();
        txtParent = new TextBox();
        btnParentSelect = new Button();
        txtParentCode = new TextBox();
        chkIsBalanceSheet = new CheckBox();
        cboBalanceSheet = new CustomComboBox();
        chkIsIncomeStatement = new CheckBox();
        cboIncomeStatement = new CustomComboBox();
        SuspendLayout();
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        txtDescription.BackColor = SystemColors.Window;
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(117, 121);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(397, 76);
        txtDescription.TabIndex = 5;
        // 
        // chkIsActive
        // 
        chkIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        chkIsActive.AutoSize = true;
        chkIsActive.BackColor = Color.Transparent;
        chkIsActive.Font = new Font(Strings.DefaultFontName, 9.5F);
        chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsActive.Location = new Point(118, 202);
        chkIsActive.Name = "chkIsActive";
        chkIsActive.Size = new Size(55, 20);
        chkIsActive.TabIndex = 6;
        chkIsActive.Text = Strings.Active;
        chkIsActive.UseVisualStyleBackColor = false;
        // 
        // txtInsertDate
        // 
        txtInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtInsertDate.BackColor = SystemColors.Control;
        txtInsertDate.BorderStyle = BorderStyle.None;
        txtInsertDate.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        txtInsertDate.Location = new Point(118, 349);
        txtInsertDate.Margin = new Padding(3, 0, 3, 0);
        txtInsertDate.Name = "txtInsertDate";
        txtInsertDate.ReadOnly = true;
        txtInsertDate.Size = new Size(109, 22);
        txtInsertDate.TabIndex = 24;
        // 
        // lblInsertTime
        // 
        lblInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblInsertTime.AutoSize = true;
        lblInsertTime.BackColor = Color.Transparent;
        lblInsertTime.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertTime.Location = new Point(340, 352);
        lblInsertTime.Name = "lblInsertTime";
        lblInsertTime.RightToLeft = RightToLeft.No;
        lblInsertTime.Size = new Size(55, 16);
        lblInsertTime.TabIndex = 7;
        lblInsertTime.Text = Strings.InsertTime;
        // 
        // txtInsertTime
        // 
        txtInsertTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtInsertTime.BackColor = SystemColors.Control;
        txtInsertTime.BorderStyle = BorderStyle.None;
        txtInsertTime.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtInsertTime.ForeColor = Color.FromArgb(26, 46, 53);
        txtInsertTime.Location = new Point(405, 349);
        txtInsertTime.Margin = new Padding(3, 0, 3, 0);
        txtInsertTime.Name = "txtInsertTime";
        txtInsertTime.ReadOnly = true;
        txtInsertTime.Size = new Size(109, 22);
        txtInsertTime.TabIndex = 25;
        // 
        // txtUpdateDate
        // 
        txtUpdateDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtUpdateDate.BackColor = SystemColors.Control;
        txtUpdateDate.BorderStyle = BorderStyle.None;
        txtUpdateDate.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdateDate.Location = new Point(118, 378);
        txtUpdateDate.Margin = new Padding(3, 0, 3, 0);
        txtUpdateDate.Name = "txtUpdateDate";
        txtUpdateDate.ReadOnly = true;
        txtUpdateDate.Size = new Size(109, 22);
        txtUpdateDate.TabIndex = 26;
        // 
        // lblUpdateTime
        // 
        lblUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblUpdateTime.AutoSize = true;
        lblUpdateTime.BackColor = Color.Transparent;
        lblUpdateTime.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateTime.Location = new Point(301, 381);
        lblUpdateTime.Name = "lblUpdateTime";
        lblUpdateTime.RightToLeft = RightToLeft.No;
        lblUpdateTime.Size = new Size(94, 16);
        lblUpdateTime.TabIndex = 3;
        lblUpdateTime.Text = Strings.UpdateTime;
        // 
        // txtUpdateTime
        // 
        txtUpdateTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtUpdateTime.BackColor = SystemColors.Control;
        txtUpdateTime.BorderStyle = BorderStyle.None;
        txtUpdateTime.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtUpdateTime.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdateTime.Location = new Point(405, 378);
        txtUpdateTime.Margin = new Padding(3, 0, 3, 0);
        txtUpdateTime.Name = "txtUpdateTime";
        txtUpdateTime.ReadOnly = true;
        txtUpdateTime.Size = new Size(109, 22);
        txtUpdateTime.TabIndex = 27;
        // 
        // btnSave
        // 
        btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnSave.BackColor = Color.FromArgb(127, 179, 201);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font(Strings.DefaultFontName, 9.5F);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(348, 413);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(80, 30);
        btnSave.TabIndex = 7;
        btnSave.Text = Strings.Save;
        btnSave.UseVisualStyleBackColor = false;
        btnSave.Click += btnSave_Click;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnCancel.BackColor = Color.FromArgb(127, 179, 201);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(Strings.DefaultFontName, 9.5F);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(434, 413);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(80, 30);
        btnCancel.TabIndex = 8;
        btnCancel.Text = Strings.Cancel;
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // lblDescription
        // 
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(58, 121);
        lblDescription.Name = "lblDescription";
        lblDescription.RightToLeft = RightToLeft.No;
        lblDescription.Size = new Size(56, 16);
        lblDescription.TabIndex = 17;
        lblDescription.Text = Strings.Description;
        lblDescription.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblInsertedBy
        // 
        lblInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblInsertedBy.AutoSize = true;
        lblInsertedBy.BackColor = Color.Transparent;
        lblInsertedBy.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertedBy.Location = new Point(40, 291);
        lblInsertedBy.Name = "lblInsertedBy";
        lblInsertedBy.RightToLeft = RightToLeft.No;
        lblInsertedBy.Size = new Size(74, 16);
        lblInsertedBy.TabIndex = 13;
        lblInsertedBy.Text = Strings.InsertedBy;
        lblInsertedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblUpdatedBy
        // 
        lblUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblUpdatedBy.AutoSize = true;
        lblUpdatedBy.BackColor = Color.Transparent;
        lblUpdatedBy.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdatedBy.Location = new Point(49, 321);
        lblUpdatedBy.Name = "lblUpdatedBy";
        lblUpdatedBy.RightToLeft = RightToLeft.No;
        lblUpdatedBy.Size = new Size(65, 16);
        lblUpdatedBy.TabIndex = 11;
        lblUpdatedBy.Text = Strings.LastUpdate;
        lblUpdatedBy.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblInsertDate
        // 
        lblInsertDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblInsertDate.AutoSize = true;
        lblInsertDate.BackColor = Color.Transparent;
        lblInsertDate.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblInsertDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblInsertDate.Location = new Point(58, 352);
        lblInsertDate.Name = "lblInsertDate";
        lblInsertDate.RightToLeft = RightToLeft.No;
        lblInsertDate.Size = new Size(56, 16);
        lblInsertDate.TabIndex = 9;
        lblInsertDate.Text = Strings.InsertDate;
        lblInsertDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblUpdateDate
        // 
        lblUpdateDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblUpdateDate.AutoSize = true;
        lblUpdateDate.BackColor = Color.Transparent;
        lblUpdateDate.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblUpdateDate.ForeColor = Color.FromArgb(26, 46, 53);
        lblUpdateDate.Location = new Point(49, 381);
        lblUpdateDate.Name = "lblUpdateDate";
        lblUpdateDate.RightToLeft = RightToLeft.No;
        lblUpdateDate.Size = new Size(65, 16);
        lblUpdateDate.TabIndex = 5;
        lblUpdateDate.Text = Strings.LastUpdate;
        lblUpdateDate.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtInsertedBy
        // 
        txtInsertedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtInsertedBy.BackColor = SystemColors.Control;
        txtInsertedBy.BorderStyle = BorderStyle.None;
        txtInsertedBy.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
        txtInsertedBy.Location = new Point(118, 288);
        txtInsertedBy.Margin = new Padding(3, 0, 3, 0);
        txtInsertedBy.Name = "txtInsertedBy";
        txtInsertedBy.ReadOnly = true;
        txtInsertedBy.Size = new Size(396, 22);
        txtInsertedBy.TabIndex = 22;
        // 
        // txtUpdatedBy
        // 
        txtUpdatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        txtUpdatedBy.BackColor = SystemColors.Control;
        txtUpdatedBy.BorderStyle = BorderStyle.None;
        txtUpdatedBy.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
        txtUpdatedBy.Location = new Point(118, 318);
        txtUpdatedBy.Margin = new Padding(3, 0, 3, 0);
        txtUpdatedBy.Name = "txtUpdatedBy";
        txtUpdatedBy.ReadOnly = true;
        txtUpdatedBy.Size = new Size(396, 22);
        txtUpdatedBy.TabIndex = 23;
        // 
        // txtId
        // 
        txtId.BackColor = SystemColors.Control;
        txtId.BorderStyle = BorderStyle.None;
        txtId.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtId.ForeColor = Color.FromArgb(26, 46, 53);
        txtId.Location = new Point(118, 9);
        txtId.Margin = new Padding(3, 0, 3, 0);
        txtId.Name = "txtId";
        txtId.ReadOnly = true;
        txtId.Size = new Size(79, 22);
        txtId.TabIndex = 20;
        // 
        // lblId
        // 
        lblId.AutoSize = true;
        lblId.BackColor = Color.Transparent;
        lblId.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblId.ForeColor = Color.FromArgb(26, 46, 53);
        lblId.Location = new Point(65, 12);
        lblId.Name = "lblId";
        lblId.RightToLeft = RightToLeft.No;
        lblId.Size = new Size(49, 16);
        lblId.TabIndex = 21;
        lblId.Text = Strings.Id;
        lblId.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtName
        // 
        txtName.BackColor = SystemColors.Window;
        txtName.BorderStyle = BorderStyle.None;
        txtName.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtName.ForeColor = Color.FromArgb(26, 46, 53);
        txtName.Location = new Point(200, 65);
        txtName.Margin = new Padding(3, 0, 3, 0);
        txtName.Name = "txtName";
        txtName.Size = new Size(314, 22);
        txtName.TabIndex = 2;
        // 
        // lblName
        // 
        lblName.AutoSize = true;
        lblName.BackColor = Color.Transparent;
        lblName.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblName.ForeColor = Color.FromArgb(26, 46, 53);
        lblName.Location = new Point(49, 68);
        lblName.Name = "lblName";
        lblName.RightToLeft = RightToLeft.No;
        lblName.Size = new Size(65, 16);
        lblName.TabIndex = 29;
        lblName.Text = Strings.Name;
        lblName.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtCode
        // 
        txtCode.BackColor = SystemColors.Control;
        txtCode.BorderStyle = BorderStyle.None;
        txtCode.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtCode.Location = new Point(118, 65);
        txtCode.Margin = new Padding(3, 0, 3, 0);
        txtCode.Name = "txtCode";
        txtCode.ReadOnly = true;
        txtCode.Size = new Size(79, 22);
        txtCode.TabIndex = 0;
        // 
        // lblNameEnglish
        // 
        lblNameEnglish.AutoSize = true;
        lblNameEnglish.BackColor = Color.Transparent;
        lblNameEnglish.Font = new Font(Strings.DefaultFontName, 9.5F);
        lblNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
        lblNameEnglish.Location = new Point(36, 96);
        lblNameEnglish.Name = "lblNameEnglish";
        lblNameEnglish.RightToLeft = RightToLeft.No;
        lblNameEnglish.Size = new Size(78, 16);
        lblNameEnglish.TabIndex = 36;
        lblNameEnglish.Text = Strings.NameEnglish;
        lblNameEnglish.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtNameEnglish
        // 
        txtNameEnglish.BackColor = SystemColors.Window;
        txtNameEnglish.BorderStyle = BorderStyle.None;
        txtNameEnglish.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
        txtNameEnglish.Location = new Point(118, 93);
        txtNameEnglish.Margin = new Padding(3, 0, 3, 0);
        txtNameEnglish.Name = "txtNameEnglish";
        txtNameEnglish.RightToLeft = RightToLeft.No;
        txtNameEnglish.Size = new Size(396, 22);
        txtNameEnglish.TabIndex = 4;
        // 
        // txtParent
        // 
        txtParent.BackColor = SystemColors.Window;
        txtParent.BorderStyle = BorderStyle.None;
        txtParent.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtParent.ForeColor = Color.FromArgb(26, 46, 53);
        txtParent.Location = new Point(200, 37);
        txtParent.Margin = new Padding(3, 0, 3, 0);
        txtParent.Name = "txtParent";
        txtParent.Size = new Size(314, 22);
        txtParent.TabIndex = 1;
        // 
        // btnParentSelect
        // 
        btnParentSelect.BackColor = Color.Transparent;
        btnParentSelect.BackgroundImage = Properties.Resources.Wizard24x24;
        btnParentSelect.BackgroundImageLayout = ImageLayout.None;
        btnParentSelect.FlatAppearance.BorderSize = 0;
        btnParentSelect.FlatStyle = FlatStyle.Flat;
        btnParentSelect.Font = new Font(Strings.DefaultFontName, 9.5F);
        btnParentSelect.ForeColor = Color.FromArgb(26, 46, 53);
        btnParentSelect.Location = new Point(2, 36);
        btnParentSelect.Name = "btnParentSelect";
        btnParentSelect.RightToLeft = RightToLeft.No;
        btnParentSelect.Size = new Size(112, 25);
        btnParentSelect.TabIndex = 0;
        btnParentSelect.Text = Strings.ParentAccount;
        btnParentSelect.TextAlign = ContentAlignment.MiddleRight;
        btnParentSelect.UseVisualStyleBackColor = false;
        btnParentSelect.Click += btnParentSelect_Click;
        // 
        // txtParentCode
        // 
        txtParentCode.BackColor = SystemColors.Control;
        txtParentCode.BorderStyle = BorderStyle.None;
        txtParentCode.Font = new Font(Strings.DefaultFontName, 11.25F);
        txtParentCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtParentCode.Location = new Point(118, 37);
        txtParentCode.Margin = new Padding(3, 0, 3, 0);
        txtParentCode.Name = "txtParentCode";
        txtParentCode.ReadOnly = true;
        txtParentCode.Size = new Size(79, 22);
        txtParentCode.TabIndex = 40;
        // 
        // chkIsBalanceSheet
        // 
        chkIsBalanceSheet.AutoSize = true;
        chkIsBalanceSheet.BackColor = Color.Transparent;
        chkIsBalanceSheet.Font = new Font(Strings.DefaultFontName, 9.5F);
        chkIsBalanceSheet.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsBalanceSheet.Location = new Point(118, 230);
        chkIsBalanceSheet.Name = "chkIsBalanceSheet";
        chkIsBalanceSheet.Size = new Size(65, 20);
        chkIsBalanceSheet.TabIndex = 7;
        chkIsBalanceSheet.Text = Strings.BalanceSheet;
        chkIsBalanceSheet.UseVisualStyleBackColor = false;
        chkIsBalanceSheet.CheckedChanged += chkIsBalanceSheet_CheckedChanged;
        // 
        // cboBalanceSheet
        // 
        cboBalanceSheet.BackColor = Color.FromArgb(127, 179, 201);
        cboBalanceSheet.DropDownStyle = ComboBoxStyle.DropDownList;
        cboBalanceSheet.FlatStyle = FlatStyle.Flat;
        cboBalanceSheet.Font = new Font(Strings.DefaultFontName, 9.5F);
        cboBalanceSheet.ForeColor = Color.FromArgb(26, 46, 53);
        cboBalanceSheet.Location = new Point(246, 228);
        cboBalanceSheet.Name = "cboBalanceSheet";
        cboBalanceSheet.Size = new Size(150, 24);
        cboBalanceSheet.TabIndex = 8;
        // 
        // chkIsIncomeStatement
        // 
        chkIsIncomeStatement.AutoSize = true;
        chkIsIncomeStatement.BackColor = Color.Transparent;
        chkIsIncomeStatement.Font = new Font(Strings.DefaultFontName, 9.5F);
        chkIsIncomeStatement.ForeColor = Color.FromArgb(26, 46, 53);
        chkIsIncomeStatement.Location = new Point(118, 258);
        chkIsIncomeStatement.Name = "chkIsIncomeStatement";
        chkIsIncomeStatement.Size = new Size(122, 20);
        chkIsIncomeStatement.TabIndex = 9;
        chkIsIncomeStatement.Text = Strings.IncomeStatement;
        chkIsIncomeStatement.UseVisualStyleBackColor = false;
        chkIsIncomeStatement.CheckedChanged += chkIsIncomeStatement_CheckedChanged;
        // 
        // cboIncomeStatement
        // 
        cboIncomeStatement.BackColor = Color.FromArgb(127, 179, 201);
        cboIncomeStatement.DropDownStyle = ComboBoxStyle.DropDownList;
        cboIncomeStatement.FlatStyle = FlatStyle.Flat;
        cboIncomeStatement.Font = new Font(Strings.DefaultFontName, 9.5F);
        cboIncomeStatement.ForeColor = Color.FromArgb(26, 46, 53);
        cboIncomeStatement.Location = new Point(246, 256);
        cboIncomeStatement.Name = "cboIncomeStatement";
        cboIncomeStatement.Size = new Size(150, 24);
        cboIncomeStatement.TabIndex = 10;
        // 
        // FrmChartOfAccount
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        ClientSize = new Size(539, 455);
        Controls.Add(txtParentCode);
        Controls.Add(txtParent);
        Controls.Add(btnParentSelect);
        Controls.Add(lblNameEnglish);
        Controls.Add(txtNameEnglish);
        Controls.Add(txtCode);
        Controls.Add(lblName);
        Controls.Add(txtUpdatedBy);
        Controls.Add(txtInsertedBy);
        Controls.Add(btnCancel);
        Controls.Add(btnSave);
        Controls.Add(txtUpdateTime);
        Controls.Add(lblUpdateTime);
        Controls.Add(txtUpdateDate);
        Controls.Add(lblUpdateDate);
        Controls.Add(txtInsertTime);
        Controls.Add(lblInsertTime);
        Controls.Add(txtInsertDate);
        Controls.Add(lblInsertDate);
        Controls.Add(lblUpdatedBy);
        Controls.Add(lblInsertedBy);
        Controls.Add(chkIsActive);
        Controls.Add(lblDescription);
        Controls.Add(txtId);
        Controls.Add(lblId);
        Controls.Add(txtName);
        Controls.Add(chkIsBalanceSheet);
        Controls.Add(cboBalanceSheet);
        Controls.Add(chkIsIncomeStatement);
        Controls.Add(cboIncomeStatement);
        Controls.Add(txtDescription);
        Font = new Font(Strings.DefaultFontName, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(555, 494);
        MinimumSize = new Size(555, 494);
        Name = "FrmChartOfAccount";
        Text = Strings.ChartOfAccountForm;
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// All of these fields are assigned in InitializeComponent and then read or written by the
    /// load, save and picker code.
    /// </summary>
    private TextBox txtDescription;
    private CheckBox chkIsActive;
    private TextBox txtInsertDate;
    private Label lblInsertTime;
    private TextBox txtInsertTime;
    private TextBox txtUpdateDate;
    private Label lblUpdateTime;
    private TextBox txtUpdateTime;
    private Button btnSave;
    private Button btnCancel;
    private Label lblDescription;
    private Label lblInsertedBy;
    private Label lblUpdatedBy;
    private Label lblInsertDate;
    private Label lblUpdateDate;
    private TextBox txtInsertedBy;
    private TextBox txtUpdatedBy;
    private TextBox txtId;
    private Label lblId;
    private TextBox txtName;
    private Label lblName;
    private TextBox txtCode;
    private Label lblNameEnglish;
    private TextBox txtNameEnglish;
    private TextBox txtParent;
    private Button btnParentSelect;
    private TextBox txtParentCode;
    private CheckBox chkIsBalanceSheet;
    /// <summary>
    /// DropDownStyle is DropDownList in the designer, so only listed items can be selected. That
    /// lets the save-side text lookup find a matching entry.
    /// </summary>
    private CustomComboBox cboBalanceSheet;
    private CheckBox chkIsIncomeStatement;
    private CustomComboBox cboIncomeStatement;
}
