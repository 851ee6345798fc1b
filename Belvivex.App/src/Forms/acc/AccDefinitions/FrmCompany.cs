/*
 * Lists, views, adds, edits, deletes and deactivates company records in a Windows Forms screen
 * backed by an Entity Framework Core context factory, creating a fresh context for each load, save
 * or delete. The form switches between a list mode, where only the grid and toolbar show, and a
 * detail mode that adds the field panel and buttons in a view, add or edit state. The fields
 * _currentCompany, _isEditMode, _isViewMode and _isDetailsVisible carry that state between
 * handlers. Choosing a grid row loads that company into the fields. Saving rebuilds an entity from
 * the fields and reloads the grid, and deleting offers deactivation instead when other tables
 * still reference the company. SelectionChanged is detached while the grid is rebound and during
 * several programmatic selection changes, so those changes do not load a record by themselves.
 */
using System.Text.RegularExpressions;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// تعریف شرکت - مشخصات اصلی شرکت یا سازمان
/// </summary>
public partial class FrmCompany : BaseForm
{
    /// <summary>
    /// Used to create a short-lived context for every database round trip, so no tracked entities
    /// survive between operations.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// The company shown in the detail panel. An Id of 0 means a new, unsaved record.
    /// BuildCompanyFromForm, SaveCompanyAsync, HasUnsavedChanges and the revert button read its Id,
    /// creator, dates, version and UniqueId.
    /// </summary>
    private Companies _currentCompany;
    /// <summary>
    /// True only after EnterEditMode. SaveCompanyAsync uses it to choose between insert and update.
    /// </summary>
    private bool _isEditMode;
    /// <summary>
    /// True while an existing company is shown read-only. HasUnsavedChanges reports no changes in
    /// this state. When both this and _isEditMode are false, the panel is adding a new company.
    /// </summary>
    private bool _isViewMode;
    /// <summary>
    /// Set whenever the detail panel is open. LoadSelectedCompanyAsync uses it to skip reloading
    /// the company already on screen.
    /// </summary>
    private bool _isDetailsVisible;
    /// <summary>
    /// Raised while PopulateFields or ClearFields writes to the controls, so
    /// LoadSelectedCompanyAsync ignores any selection handling in that window.
    /// </summary>
    private bool _isLoadingData;

    public FrmCompany(IDbContextFactory<DBContext> dbContextFactory)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _currentCompany = new();
        _isDetailsVisible = false;
        _isLoadingData = false;
        // The asynchronous setup is handed to RunWithHiddenLoading rather than awaited, because a
        // constructor cannot await.
        this.RunWithHiddenLoading(InitializeFormAsync);
    }

    /// <summary>
    /// The order matters. Toolbar handlers and button pruning come first so permissions can then
    /// override button visibility. Columns must exist before binding because AutoGenerateColumns is
    /// off. ShowListMode runs last so the freshly bound grid starts with no selection and Edit
    /// disabled.
    /// </summary>
    private async Task InitializeFormAsync()
    {
        await SetupToolbarAsync();
        // Runs after AutoHideUnusedButtonsAsync, so these permission checks have the final say on
        // the Add, Delete, Edit and Excel buttons.
        ApplyPermissions();
        SetupGrid();
        HideDetailPanels();
        await LoadCompaniesAsync(string.Empty);
        ShowListMode();
    }

    private async Task SetupToolbarAsync()
    {
        baseToolbar.AddClicked += Toolbar_AddClicked;
        baseToolbar.DeleteClicked += Toolbar_DeleteClicked;
        baseToolbar.EditClicked += Toolbar_EditClicked;
        baseToolbar.RefreshClicked += Toolbar_RefreshClicked;
        baseToolbar.ToPDFClicked += Toolbar_ToPdfClicked;
        baseToolbar.ToExcelClicked += Toolbar_ToExcelClicked;
        baseToolbar.LiveSearchChanged += Toolbar_LiveSearchChanged;
        baseToolbar.CancelSearchClicked += Toolbar_CancelSearchClicked;
        baseToolbar.ExitClicked += Toolbar_ExitClicked;
        // The View button is hidden because selecting a row already opens the company in view
        // mode.
        baseToolbar.BtnView.Visible = false;
        await baseToolbar.AutoHideUnusedButtonsAsync();
    }

    private void ApplyPermissions()
    {
        // Each button is shown only if the session's permission service grants the matching
        // permission key. The PDF, refresh and search controls are not gated here.
        baseToolbar.BtnAdd.Visible = Session.PermissionService.Check("CompanyAdd");
        baseToolbar.BtnDelete.Visible = Session.PermissionService.Check("CompanyDelete");
        baseToolbar.BtnEdit.Visible = Session.PermissionService.Check("CompanyEdit");
        baseToolbar.BtnToExcel.Visible = Session.PermissionService.Check("CompanyToExcel");
    }

    /// <summary>
    /// Builds the grid's columns by hand and binds each one by DataPropertyName to a property of
    /// the anonymous row objects made in LoadCompaniesAsync. A column name and a property name must
    /// match exactly, or the column stays empty.
    /// </summary>
    private void SetupGrid()
    {
        // These names are registered with the grid's PermanentlyHiddenColumns list. National_Id,
        // Economic_Code and Phone appear here even though they are built below with a visible
        // width.
        dgvCompanies.PermanentlyHiddenColumns.Add("Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("Unique_Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("Inserted_By_Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("Updated_By_Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("InsertServerDateTime");
        dgvCompanies.PermanentlyHiddenColumns.Add("UpdateServerDateTime");
        dgvCompanies.PermanentlyHiddenColumns.Add("National_Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("Economic_Code");
        dgvCompanies.PermanentlyHiddenColumns.Add("Inserted_Server_Date_Time");
        dgvCompanies.PermanentlyHiddenColumns.Add("Inserted_Server_Date_Time_Id");
        dgvCompanies.PermanentlyHiddenColumns.Add("Phone");
        dgvCompanies.PermanentlyHiddenColumns.Add("Updated_Server_Date_Time_Id");
        dgvCompanies.ShowTotals = false;
        // Any designer or earlier columns are removed, so calling this a second time would rebuild
        // rather than duplicate the column set.
        dgvCompanies.Columns.Clear();
        dgvCompanies.AutoGenerateColumns = false;
        dgvCompanies.AllowUserToAddRows = false;
        dgvCompanies.ReadOnly = true;
        dgvCompanies.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

        // Tuples give each column's name, header, width and alignment text. A width of 0 marks a
        // column that is built invisible, such as the Id that row lookups read later. Only the
        // Row_No and Code alignments are applied, in the branch below.
        var columns = new[]
        {
            (Name: "Row_No", Header: "Row_No", Width: 50, Align: "MiddleCenter"),
            (Name: "Code", Header: "Code", Width: 80, Align: "Left"),
            (Name: "Name", Header: "Name", Width: 200, Align: "Left"),
            (Name: "National_Id", Header: "National_Id", Width: 120, Align: "Left"),
            (Name: "Economic_Code", Header: "Economic_Code", Width: 100, Align: "Left"),
            (Name: "Phone", Header: "Phone", Width: 100, Align: "Left"),
            (Name: "Description", Header: "Description", Width: 150, Align: "Left"),
            (Name: "Is_Active", Header: "Is_Active", Width: 60, Align: "MiddleRight"),
            (Name: "Is_Default", Header: "Is_Default", Width: 70, Align: "MiddleRight"),
            (Name: "Inserted_By", Header: "Inserted_By", Width: 100, Align: "Left"),
            (Name: "Updated_By", Header: "Updated_By", Width: 100, Align: "Left"),
            (Name: "Insert_Date", Header: "Insert_Date", Width: 100, Align: "Left"),
            (Name: "Update_Date", Header: "Update_Date", Width: 100, Align: "Left"),
            (Name: "Update_Version", Header: "Update_Version", Width: 60, Align: "MiddleCenter"),

            (Name: "Id", Header: "Id", Width: 0, Align: "Center"),
            (Name: "Unique_Id", Header: "Unique_Id", Width: 0, Align: "Left"),
            (Name: "Inserted_By_Id", Header: "Inserted_By_Id", Width: 0, Align: "Center"),
            (Name: "Updated_By_Id", Header: "Updated_By_Id", Width: 0, Align: "Center"),
            (Name: "InsertServerDateTime", Header: "InsertServerDateTime", Width: 0, Align: "Right"),
            (Name: "UpdateServerDateTime", Header: "UpdateServerDateTime", Width: 0, Align: "Right")
        };

        foreach (var col in columns)
        {
            // The two boolean columns become checkbox columns so the bound bool values render as
            // ticks. All other columns are text.
            if (col.Name == "Is_Active" || col.Name == "Is_Default")
            {
                var checkBoxColumn = new DataGridViewCheckBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
                dgvCompanies.Columns.Add(checkBoxColumn);
            }
            else
            {
                var textColumn = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = Math.Max(col.Width, 5), // a hidden (0) column at the grid's minimum width
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                if (col.Name == "Row_No" || col.Name == "Code")
                {
                    textColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                dgvCompanies.Columns.Add(textColumn);
            }
        }

        // The handler is attached only after the columns exist, so building the columns cannot
        // trigger a company load.
        dgvCompanies.SelectionChanged += DgvCompanies_SelectionChanged;
    }

    private void HideDetailPanels()
    {
        pnlDetails.Visible = false;
        pnlButtons.Visible = false;
        // Collapses the form to list height. ShowDetails and EnterEditMode raise it to 750 to make
        // room for the panels.
        Height = 500;
    }

    private void ShowListMode()
    {
        _isDetailsVisible = false;
        pnlDetails.Visible = false;
        pnlButtons.Visible = false;
        dgvCompanies.Visible = true;
        Height = 500;
        Text = "CompanyList";
        // ClearSelection raises SelectionChanged, so the handler is detached around it. Otherwise
        // clearing could reload a company and reopen the panel it is closing.
        dgvCompanies.SelectionChanged -= DgvCompanies_SelectionChanged;
        dgvCompanies.ClearSelection();
        dgvCompanies.SelectionChanged += DgvCompanies_SelectionChanged;
        // With no row selected there is nothing to edit, so Edit stays disabled until a company is
        // shown.
        baseToolbar.BtnEdit.Enabled = false;
    }

    /// <summary>
    /// Opens the detail panel. With isNew true it clears the fields for a new entry and makes them
    /// editable. Otherwise it shows the already populated _currentCompany read-only with only
    /// Cancel visible.
    /// </summary>
    private void ShowDetails(bool isNew = false)
    {
        _isDetailsVisible = true;
        _isEditMode = false;
        _isViewMode = true;
        pnlDetails.Visible = true;
        pnlButtons.Visible = true;
        dgvCompanies.Visible = true;
        Height = 750;
        // In the new case both mode flags end up false. SaveCompanyAsync reads that as an insert,
        // and HasUnsavedChanges treats it as editable.
        if (isNew)
        {
            Text = "NewCompany";
            ClearFields();
            _isEditMode = false;
            _isViewMode = false;
            dgvCompanies.ClearSelection();
            btnSave.Visible = true;
            btnRevert.Visible = true;
            btnClose.Visible = false;
            SetFieldsReadOnly(false);
        }
        else
        {
            Text = "ViewCompany";
            btnSave.Visible = false;
            btnRevert.Visible = false;
            btnClose.Visible = true;
            btnClose.Text = "Cancel";
            SetFieldsReadOnly(true);
        }
        // Edit is enabled only when viewing a saved company, that is, when the record has an Id
        // above 0.
        baseToolbar.BtnEdit.Enabled = !isNew && _currentCompany is { Id: > 0 };
    }

    /// <summary>
    /// Switches the shown company to editing. The Save and Revert buttons replace Cancel, and Edit
    /// is disabled so edit mode cannot be re-entered. All fields become editable, including the
    /// code that PopulateFields locked.
    /// </summary>
    private void EnterEditMode()
    {
        _isDetailsVisible = true;
        _isEditMode = true;
        _isViewMode = false;
        pnlDetails.Visible = true;
        pnlButtons.Visible = true;
        dgvCompanies.Visible = true;
        Height = 750;
        Text = "EditCompany";
        SetFieldsReadOnly(false);
        btnSave.Visible = true;
        btnRevert.Visible = true;
        btnClose.Visible = false;
        baseToolbar.BtnEdit.Enabled = false;
        txtCode.Focus();
    }

    private void SetFieldsReadOnly(bool readOnly)
    {
        txtCode.ReadOnly = readOnly;
        txtName.ReadOnly = readOnly;
        txtDescription.ReadOnly = readOnly;
        txtNationalId.ReadOnly = readOnly;
        txtEconomicCode.ReadOnly = readOnly;
        txtPostalCode.ReadOnly = readOnly;
        txtAddress.ReadOnly = readOnly;
        txtPhone.ReadOnly = readOnly;
        txtMobile.ReadOnly = readOnly;
        // Checkboxes have no ReadOnly property, so they are disabled instead.
        chkIsActive.Enabled = !readOnly;
        chkIsDefault.Enabled = !readOnly;
    }

    /// <summary>
    /// Loads companies, optionally filtered, into the grid. A blank or whitespace search loads
    /// every company. Otherwise a company matches when its code or name, or any non-null national
    /// id, economic code, phone or description, contains the text. Errors are shown and logged
    /// rather than thrown.
    /// </summary>
    private async Task LoadCompaniesAsync(string searchText = "")
    {
        try
        {
            using (var context = _dbContextFactory.CreateDbContext())
            {
                IQueryable<Companies> query = context.Companies
                    .Include(x => x.InsertedByNavigation)
                    .Include(x => x.UpdatedByNavigation)
                    .AsQueryable();

                // The nullable columns are null-checked before Contains so those comparisons are
                // skipped for records without a value.
                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    query = query.Where(x =>
                        x.Code.Contains(searchText) ||
                        x.Name.Contains(searchText) ||
                        (x.NationalId != null && x.NationalId.Contains(searchText)) ||
                        (x.EconomicCode != null && x.EconomicCode.Contains(searchText)) ||
                        (x.Phone != null && x.Phone.Contains(searchText)) ||
                        (x.Description != null && x.Description.Contains(searchText)));
                }

                // Rows are ordered by Code as a string, and this order fixes the Row_No values
                // assigned below.
                var companies = await query.OrderBy(x => x.Code).ToListAsync();

                var rows = new SortableBindingList<object>(
                    companies.Select((x, i) =>
                        (object)new
                        {
                            // Row_No is the 1-based position in the code order at load time. The
                            // anonymous object keeps that number, so it stays with the row if the
                            // user later sorts another column.
                            Row_No = i + 1,
                            x.Code,
                            x.Name,
                            National_Id = x.NationalId,
                            Economic_Code = x.EconomicCode,
                            x.Phone,
                            x.Description,
                            Is_Active = x.IsActive,
                            Is_Default = x.IsDefault,
                            Inserted_By = x.InsertedByNavigation != null ? x.InsertedByNavigation.Name : String.Empty,
                            Updated_By = x.UpdatedByNavigation != null ? x.UpdatedByNavigation.Name : String.Empty,
                            Insert_Date = x.InsertServerDateTime.HasValue
                                ? x.InsertServerDateTime.ToPersianDate()
                                : String.Empty,
                            Update_Date = x.UpdateServerDateTime.HasValue
                                ? x.UpdateServerDateTime.ToPersianDate()
                                : String.Empty,
                            Update_Version = x.UpdateVersion,
                            x.Id,
                            Unique_Id = x.UniqueId.ToString(),
                            Inserted_By_Id = x.InsertedBy,
                            Updated_By_Id = x.UpdatedBy,
                            x.InsertServerDateTime,
                            x.UpdateServerDateTime
                        }).ToList()
                );
                // Setting DataSource raises SelectionChanged. The handler is detached so rebinding
                // does not open the first row's company.
                dgvCompanies.SelectionChanged -= DgvCompanies_SelectionChanged;
                dgvCompanies.DataSource = rows;
                dgvCompanies.SelectionChanged += DgvCompanies_SelectionChanged;
                // Alternating row colours are reapplied after each rebind using the form's current
                // theme.
                ThemeManager.SetupAlternatingRows(dgvCompanies, CurrentTheme);
            }
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("ErrorLoadingCompanyList" + ex.Message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Copies a loaded company into the detail controls. A null company leaves the fields
    /// untouched. The creator and updater show the navigation user's name, fall back to the raw
    /// user id, and become empty when both are missing.
    /// </summary>
    private void PopulateFields(Companies company)
    {
        if (company == null) return;

        _isLoadingData = true;

        txtCode.Text = company.Code;
        txtName.Text = company.Name;
        chkIsActive.Checked = company.IsActive;
        chkIsDefault.Checked = company.IsDefault;
        txtDescription.Text = company.Description;
        txtNationalId.Text = company.NationalId;
        txtEconomicCode.Text = company.EconomicCode;
        txtPostalCode.Text = company.PostalCode;
        txtAddress.Text = company.Address;
        txtPhone.Text = company.Phone;
        txtMobile.Text = company.Mobile;
        txtInsertedBy.Text = company.InsertedByNavigation?.Name ?? company.InsertedBy?.ToString() ?? string.Empty;
        txtUpdatedBy.Text = company.UpdatedByNavigation?.Name ?? company.UpdatedBy?.ToString() ?? string.Empty;
        txtUpdateVersion.Text = company.UpdateVersion.ToString();
        txtInsertDate.Text = company.InsertServerDateTime.HasValue ? company.InsertServerDateTime.ToPersianDate() : string.Empty;
        txtUpdateDate.Text = company.UpdateServerDateTime.HasValue ? company.UpdateServerDateTime.ToPersianDate() : string.Empty;
        // Locks the code field for an existing company. EnterEditMode unlocks it again through
        // SetFieldsReadOnly(false).
        txtCode.ReadOnly = true;
        _isLoadingData = false;
    }

    /// <summary>
    /// Resets the controls for a new company with defaults: active ticked, not default, version 1,
    /// today's Persian date as the insert date, and the current user's name as creator.
    /// </summary>
    private void ClearFields()
    {
        _isLoadingData = true;

        txtCode.Text = string.Empty;
        txtName.Text = string.Empty;
        chkIsActive.Checked = true;
        chkIsDefault.Checked = false;
        txtDescription.Text = string.Empty;
        txtNationalId.Text = string.Empty;
        txtEconomicCode.Text = string.Empty;
        txtPostalCode.Text = string.Empty;
        txtAddress.Text = string.Empty;
        txtPhone.Text = string.Empty;
        txtMobile.Text = string.Empty;
        // Falls back to the operating system user name when there is no session or no session user
        // name.
        txtInsertedBy.Text = Session.Current?.UserName ?? Environment.UserName;
        txtUpdatedBy.Text = string.Empty;
        txtUpdateVersion.Text = "1";
        txtInsertDate.Text = DateTimeHelper.ToPersianDate(DateTime.Now);
        txtUpdateDate.Text = string.Empty;
        txtCode.ReadOnly = false;
        _isLoadingData = false;
    }

    /// <summary>
    /// Creates a detached entity from the trimmed control values. Identity, creator, insert time,
    /// version and UniqueId are carried over from _currentCompany when it has them, and fresh
    /// values are used when it does not. SaveCompanyAsync then overwrites the audit fields for the
    /// insert or update path it takes.
    /// </summary>
    private Companies BuildCompanyFromForm() =>
        new()
        {
            Id = _currentCompany?.Id ?? 0,
            Code = txtCode.Text.Trim(),
            Name = txtName.Text.Trim(),
            IsActive = chkIsActive.Checked,
            IsDefault = chkIsDefault.Checked,
            Description = txtDescription.Text.Trim(),
            NationalId = txtNationalId.Text.Trim(),
            EconomicCode = txtEconomicCode.Text.Trim(),
            PostalCode = txtPostalCode.Text.Trim(),
            Address = txtAddress.Text.Trim(),
            Phone = txtPhone.Text.Trim(),
            Mobile = txtMobile.Text.Trim(),
            InsertedBy = _currentCompany?.InsertedBy ?? Session.Current.UserId,
            UpdatedBy = Session.Current.UserId,
            InsertServerDateTime = _currentCompany?.InsertServerDateTime ?? DateTime.Now,
            UpdateServerDateTime = DateTime.Now,
            UpdateVersion = _currentCompany?.UpdateVersion ?? 1,
            UniqueId = _currentCompany?.UniqueId ?? Guid.NewGuid()
        };

    /// <summary>
    /// Event handlers cannot be awaited, so the load is handed to RunSafe.
    /// </summary>
    private void DgvCompanies_SelectionChanged(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(LoadSelectedCompanyAsync);
    }

    /// <summary>
    /// Loads the clicked company from the database and shows it read-only. It stops early during
    /// field population, when no row or bound item exists, for an Id of 0, or when the same company
    /// is already open in the panel.
    /// </summary>
    private async Task LoadSelectedCompanyAsync()
    {
        if (_isLoadingData) return;
        if (dgvCompanies.CurrentRow == null) return;

        var item = dgvCompanies.CurrentRow.DataBoundItem;
        if (item == null) return;

        // Bound rows are anonymous objects, so the Id is read by reflection. The cast to long
        // requires the Id property to hold a long.
        var id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
        if (id == 0) return;
        if (_currentCompany != null && _currentCompany.Id == id && _isDetailsVisible) return;

        try
        {
            using (var context = _dbContextFactory.CreateDbContext())
            {
                var company = await context.Companies
                    .Include(x => x.InsertedByNavigation)
                    .Include(x => x.UpdatedByNavigation)
                    .FirstOrDefaultAsync(x => x.Id == id);
                if (company == null) return;

                // The loaded entity becomes the baseline that HasUnsavedChanges and the revert
                // button compare against.
                _currentCompany = company;
                PopulateFields(company);
                ShowDetails(false);
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Prepares a blank new company. It proposes the next code, sets a placeholder _currentCompany
    /// with Id 0, the current user as creator, version 1 and a new UniqueId, then opens the detail
    /// panel in new mode.
    /// </summary>
    private async Task AddNewCompanyAsync()
    {
        try
        {
            var code = GenerateNextCode();
            _currentCompany = new Companies
            {
                InsertedBy = Session.Current.UserId,
                UpdateVersion = 1,
                UniqueId = Guid.NewGuid()
            };
            // The handler is detached so clearing the grid selection cannot load a company over
            // the new entry.
            dgvCompanies.SelectionChanged -= DgvCompanies_SelectionChanged;
            dgvCompanies.ClearSelection();
            dgvCompanies.SelectionChanged += DgvCompanies_SelectionChanged;
            ShowDetails(true);
            // The code is written after ShowDetails(true), because ClearFields inside it empties
            // txtCode. Because the code is filled in, HasUnsavedChanges reports a change as soon
            // as a new entry opens.
            txtCode.Text = code;
            txtName.Focus();
            baseToolbar.BtnEdit.Enabled = false;
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show("AddCompanyError" + ex.Message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void EditCompany()
    {
        // Edit needs a saved company. A placeholder from AddNewCompanyAsync, with Id 0, is refused
        // here.
        if (_currentCompany == null || _currentCompany.Id == 0)
        {
            CustomMessageBox.Show("SelectCompanyFirst", "Notification",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        EnterEditMode();
    }

    private void DeleteCompany()
    {
        EventHandlerExtensions.RunSafe(DeleteSelectedCompanyAsync);
    }

    /// <summary>
    /// Deletes the company of the grid's current row, not necessarily _currentCompany. The row's Id
    /// is read by reflection, and Ids of 0 or below or a vanished record end the call quietly.
    /// </summary>
    private async Task DeleteSelectedCompanyAsync()
    {
        if (dgvCompanies.CurrentRow == null) return;

        var item = dgvCompanies.CurrentRow.DataBoundItem;
        if (item == null) return;

        var id = (long)item.GetType().GetProperty("Id")!.GetValue(item)!;
        if (id <= 0) return;

        // One context is shared with DeleteCompanyAsync so its transaction and change tracking
        // cover the whole delete or deactivation.
        using (var context = _dbContextFactory.CreateDbContext())
        {
            var company = await context.Companies.FirstOrDefaultAsync(x => x.Id == id);
            if (company == null) return;

            await DeleteCompanyAsync(context, company);
        }
    }

    /// <summary>
    /// Clears the live search text and reloads the full list, then returns to list mode.
    /// </summary>
    private async Task RefreshAsync()
    {
        baseToolbar.TxtLiveSearch.Text = string.Empty;
        await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
        ShowListMode();
        dgvCompanies.ClearSelection();
    }

    private void ExportToPdf()
    {
        try
        {
            // QuestPDF needs a license type set before it generates a document, so it is assigned
            // right before each export.
            QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;
            QuestPdfExportHelper.ExportToPdf(dgvCompanies, "LoadCompanyList", true);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("FailedCreatePDF" + ex.Message);
        }
    }

    private void ExportToExcel()
    {
        try
        {
            // An empty grid is refused before any file is produced.
            if (dgvCompanies.Rows.Count == 0)
            {
                CustomMessageBox.Show("NoDataToExport", "Notification", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Slashes in the Persian date are replaced with dashes because they cannot appear in a
            // file name. A date shaped yyyy/mm/dd gives yyyy-mm-dd_LoadCompanyList.xlsx.
            var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "_" + "LoadCompanyList";
            ExcelExportHelper.ExportToExcel(dgvCompanies, fileName + ".xlsx", fileName);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            CustomMessageBox.Show("ExportError" + ex.Message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Each search keystroke starts its own delayed load. The search box is read after the 300 ms
    /// pause, so an earlier keystroke's load still filters by the latest text.
    /// </summary>
    private async Task LiveSearchAsync()
    {
        await Task.Delay(300);
        await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
    }

    private void CancelSearch()
    {
        baseToolbar.TxtLiveSearch.Text = string.Empty;
    }

    private void CloseForm()
    {
        Close();
    }

    private void BtnSave_Click(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(SaveClickAsync);
    }

    /// <summary>
    /// Required fields are checked before RunSingleLockAsync receives the save button and
    /// SaveCompanyAsync. A missing code or name never reaches the database.
    /// </summary>
    private async Task SaveClickAsync()
    {
        if (!ValidateInputs()) return;

        await ButtonHelper.RunSingleLockAsync(btnSave, SaveCompanyAsync);
    }

    /// <summary>
    /// Checks the code first and then the name. It reports only the first empty field, moves focus
    /// to it and returns false.
    /// </summary>
    private bool ValidateInputs()
    {
        if (string.IsNullOrWhiteSpace(txtCode.Text))
        {
            CustomMessageBox.Show("EnterCompanyCode",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtCode.Focus();
            return false;
        }

        if (string.IsNullOrWhiteSpace(txtName.Text))
        {
            CustomMessageBox.Show("EnterCompanyName",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtName.Focus();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Inserts or updates the company. Code and name are first checked for uniqueness against all
    /// other rows. Unique-constraint violations the database reports on save are mapped to the same
    /// messages. On success the grid is reloaded and the saved row is reselected and shown
    /// read-only.
    /// </summary>
    private async Task<bool> SaveCompanyAsync()
    {
        try
        {
            using (var context = _dbContextFactory.CreateDbContext())
            {
                // For a new company this is 0, so the duplicate checks compare against every
                // existing row. For an edit, the company's own row is excluded.
                var currentId = _currentCompany?.Id ?? 0;

                if (await context.Companies.AnyAsync(x => x.Code == txtCode.Text.Trim() && x.Id != currentId))
                {
                    CustomMessageBox.Show("DuplicateCompanyCode",
                        "ValidationFailed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtCode.Focus();
                    return false;
                }

                if (await context.Companies.AnyAsync(x => x.Name == txtName.Text.Trim() && x.Id != currentId))
                {
                    CustomMessageBox.Show("DuplicateCompanyName",
                        "ValidationFailed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtName.Focus();
                    return false;
                }

                var company = BuildCompanyFromForm();

                // Insert happens when not in edit mode, which covers add mode where both flags are
                // false, or when the current company has Id 0. Insert stamps creator, server time,
                // version 1 and a fresh UniqueId.
                if (!_isEditMode || _currentCompany?.Id == 0)
                {
                    company.InsertedBy = Session.Current.UserId;
                    company.InsertServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    company.UpdateVersion = 1;
                    company.UniqueId = Guid.NewGuid();
                    context.Companies.Add(company);
                }
                else
                {
                    company.UpdatedBy = Session.Current.UserId;
                    company.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    // The version is one more than the loaded baseline, so editing a company at
                    // version 3 stores version 4.
                    company.UpdateVersion = (_currentCompany?.UpdateVersion ?? 0) + 1;
                    // Update attaches the freshly built entity by its Id and marks it modified.
                    // Every mapped column is written from the form values.
                    context.Companies.Update(company);
                }

                await context.SaveChangesAsync();

                // This is worked out before _currentCompany is replaced, so it reflects whether
                // the operation just done was an add or an edit.
                var message = !_isEditMode || !(_currentCompany?.Id > 0) ? "SuccessCompanyAdded" : "SuccessCompanyEdited";
                CustomMessageBox.Show(message, "OperationSuccessful", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                _currentCompany = company;
                await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
                // Reselecting runs after the reload because rebinding creates new row objects.
                // PopulateFields then shows the saved values with their new audit data.
                SelectRowById(company.Id);
                PopulateFields(company);
                ShowDetails(false);
                return true;
            }
        }
        catch (DbUpdateException ex)
        {
            // The two named database constraints are mapped to the same duplicate messages and
            // focus targets as the checks above, covering a duplicate the earlier checks did not
            // see. The last argument is a context line for the log.
            DbExceptionHelper.Handle(ex, new[]
                {
                    DbConstraintRuleBuilder.For("Companies_Code_Key", "DuplicateCompanyCode", "ValidationFailed",
                        txtCode, MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For("Companies_Name_Key", "DuplicateCompanyName", "ValidationFailed",
                        txtName, MessageBoxIcon.Warning)
                },
                null,
                $"Company save. Code='{txtCode.Text}', Name='{txtName.Text}', IsUpdate={_isEditMode}, Id={_currentCompany?.Id}");

            return false;
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show("SaveCompanyError" + ex.Message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex, $"Company save. Code='{txtCode.Text}");
            return false;
        }
    }

    /// <summary>
    /// Finds the grid row whose bound Id equals the given id, makes it current and selects it with
    /// the selection handler detached, so the selection does not trigger a second database load.
    /// Nothing happens if no row matches.
    /// </summary>
    private void SelectRowById(long id)
    {
        foreach (DataGridViewRow row in dgvCompanies.Rows)
        {
            var item = row.DataBoundItem;
            if (item != null && (long)item.GetType().GetProperty("Id")!.GetValue(item)! == id)
            {
                dgvCompanies.SelectionChanged -= DgvCompanies_SelectionChanged;
                dgvCompanies.CurrentCell = row.Cells[0];
                row.Selected = true;
                dgvCompanies.SelectionChanged += DgvCompanies_SelectionChanged;
                break;
            }
        }
    }

    /// <summary>
    /// Discards edits after confirmation. A saved company is reloaded into the fields from the
    /// in-memory baseline without a database read. A new entry closes the panel and returns to the
    /// list.
    /// </summary>
    private void BtnRevert_Click(object sender, EventArgs e)
    {
        if (HasUnsavedChanges() && CustomMessageBox.Show("UnsavedChangesWarning", "CancelConfirm",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        if (_currentCompany != null && _currentCompany.Id > 0)
        {
            PopulateFields(_currentCompany);
            ShowDetails(false);
        }
        else
        {
            ShowListMode();
            dgvCompanies.ClearSelection();
        }
    }

    /// <summary>
    /// Returns to list mode after confirming unsaved changes, discarding whatever the fields hold.
    /// </summary>
    private void BtnClose_Click(object sender, EventArgs e)
    {
        if (HasUnsavedChanges() && CustomMessageBox.Show("UnsavedChangesWarning", "CancelConfirm",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;

        ShowListMode();
        dgvCompanies.ClearSelection();
    }

    /// <summary>
    /// Reports whether the panel holds edits worth confirming. View mode and a closed panel never
    /// do.
    /// </summary>
    private bool HasUnsavedChanges()
    {
        if (!_isDetailsVisible || _isViewMode) return false;

        var name = txtName.Text.Trim();
        var code = txtCode.Text.Trim();

        // For a saved company, each trimmed field and both checkboxes are compared with the loaded
        // baseline, and any difference counts. Mobile, phone and address are included, but the
        // audit fields are not.
        if (_currentCompany != null && _currentCompany.Id > 0)
        {
            return name != _currentCompany.Name || code != _currentCompany.Code ||
                   chkIsActive.Checked != _currentCompany.IsActive || chkIsDefault.Checked != _currentCompany.IsDefault ||
                   txtDescription.Text.Trim() != _currentCompany.Description || txtNationalId.Text.Trim() != _currentCompany.NationalId ||
                   txtEconomicCode.Text.Trim() != _currentCompany.EconomicCode || txtPostalCode.Text.Trim() != _currentCompany.PostalCode ||
                   txtAddress.Text.Trim() != _currentCompany.Address || txtPhone.Text.Trim() != _currentCompany.Phone ||
                   txtMobile.Text.Trim() != _currentCompany.Mobile;
        }
        // For a new entry, any non-blank name or code counts as a change. Other fields alone do
        // not.
        return !string.IsNullOrWhiteSpace(name) || !string.IsNullOrWhiteSpace(code);
    }

    /// <summary>
    /// Returns true as soon as one of six tables has a row pointing at the company. Checks stop at
    /// the first hit.
    /// </summary>
    private async Task<bool> HasDependenciesAsync(DBContext context, long companyId)
    {
        if (await context.Branches.AnyAsync(x => x.CompanyId == companyId)) return true;
        if (await context.BankAccounts.AnyAsync(x => x.CompanyId == companyId)) return true;
        if (await context.Products.AnyAsync(x => x.CompanyId == companyId)) return true;
        if (await context.Persons.AnyAsync(x => x.CompanyId == companyId)) return true;
        if (await context.Invoices.AnyAsync(x => x.CompanyId == companyId)) return true;
        if (await context.Orders.AnyAsync(x => x.CompanyId == companyId)) return true;

        return false;
    }

    /// <summary>
    /// Deletes a company inside a transaction, or offers deactivation when dependent rows exist.
    /// The company is re-read by Id within this context. Leaving without a commit, on a missing
    /// record or when the user declines, ends in rollback when the transaction is disposed.
    /// </summary>
    private async Task DeleteCompanyAsync(DBContext context, Companies selected)
    {
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            var company = await context.Companies.FirstOrDefaultAsync(x => x.Id == selected.Id);
            if (company == null)
            {
                CustomMessageBox.Show("CompanyNotFoundReload", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Dependents are checked before the delete is attempted, so a referenced company is
            // offered deactivation without the delete ever being tried.
            var hasDependencies = await HasDependenciesAsync(context, company.Id);
            if (hasDependencies)
            {
                if (CustomMessageBox.Show("CompanyInUseDeactivatePrompt", "CompanyInUse", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    company.IsActive = false;
                    company.UpdatedBy = Session.Current.UserId;
                    company.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                    // Deactivation is recorded as an update: inactive flag, current user, server
                    // time and the version raised by one.
                    company.UpdateVersion++;

                    await context.SaveChangesAsync();
                    await transaction.CommitAsync();

                    await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
                    dgvCompanies.ClearSelection();
                    ShowListMode();
                    CustomMessageBox.Show("CompanyDeactivatedSuccess", "Information", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                return;
            }

            // The confirmation defaults to the second button, No, so pressing Enter does not
            // delete.
            if (CustomMessageBox.Show($"DeleteConfirmPrefix{company.Name}DeleteConfirmSuffix", "DeleteCompany",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            context.Companies.Remove(company);
            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
            dgvCompanies.ClearSelection();
            ShowListMode();
            CustomMessageBox.Show("CompanyDeletedSuccess", "SuccessOperation", MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        catch (DbUpdateException ex)
        {
            // This branch handles a delete the database refused. The transaction is rolled back
            // before the user is asked anything.
            await transaction.RollbackAsync();
            // Only a failure whose inner message contains this reference-constraint text leads to
            // the deactivation offer. Any other update error is just reported.
            if (ex.InnerException?.Message.Contains(
                    "DELETE statement conflicted with the REFERENCE constraint") == true)
            {
                if (CustomMessageBox.Show("CompanyInUseDeactivatePrompt", "CompanyInUse", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The removed entity is still tracked as deleted, so the tracker is cleared
                    // and the company re-read. Without this, the next SaveChanges would try the
                    // delete again instead of the deactivation.
                    context.ChangeTracker.Clear();
                    var companyToDeactivate = await context.Companies.FirstOrDefaultAsync(x => x.Id == selected.Id);
                    if (companyToDeactivate != null)
                    {
                        companyToDeactivate.IsActive = false;
                        companyToDeactivate.UpdatedBy = Session.Current.UserId;
                        companyToDeactivate.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(context);
                        companyToDeactivate.UpdateVersion++;

                        await context.SaveChangesAsync();

                        await LoadCompaniesAsync(baseToolbar.TxtLiveSearch.Text);
                        dgvCompanies.ClearSelection();
                        ShowListMode();
                        CustomMessageBox.Show("CompanyDeactivatedSuccess", "Information", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                CustomMessageBox.Show($"DeleteCompanyError{ex.InnerException?.Message ?? ex.Message}", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            AppLogger.LogError(ex);
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            CustomMessageBox.Show($"DeleteCompanyError{ex.Message}", "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            AppLogger.LogError(ex);
        }
    }

    /// <summary>
    /// Proposes the next company code from the code that sorts highest. It returns 00001 when the
    /// table is empty, when that code is empty or does not match the pattern, when the match is not
    /// a number, or when any error occurs.
    /// </summary>
    private string GenerateNextCode()
    {
        try
        {
            using (var context = _dbContextFactory.CreateDbContext())
            {
                // Codes are compared as strings, so the highest is the last in text order rather
                // than the largest number.
                var lastCompany = context.Companies.OrderByDescending(x => x.Code).FirstOrDefault();

                if (lastCompany == null || string.IsNullOrEmpty(lastCompany.Code))
                    return "00001";

                var lastCode = lastCompany.Code.Trim();
                var match = Regex.Match(lastCode, RegexpTemplates.LastSeries);

                if (match.Success && int.TryParse(match.Value, out var number))
                {
                    var nextNumber = number + 1;
                    var length = match.Value.Length;
                    // The match length is cut from the end of the code and the incremented number
                    // is padded back to that length. If the match were 0099 at the end of A0099,
                    // 99 + 1 = 100 padded to four digits gives A0100. A match of 999 gives 1000,
                    // because PadLeft never truncates and the code grows by one character.
                    return lastCode.Substring(0, lastCode.Length - length) + nextNumber.ToString().PadLeft(length, '0');
                }

                return "00001";
            }
        }
        catch (Exception)
        {
            return "00001";
        }
    }

    /// <summary>
    /// Toolbar events are routed to the form's operations. The asynchronous ones go through RunSafe
    /// because event handlers cannot be awaited.
    /// </summary>
    private void Toolbar_AddClicked(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(AddNewCompanyAsync);
    }

    private void Toolbar_DeleteClicked(object sender, EventArgs e)
    {
        DeleteCompany();
    }

    private void Toolbar_EditClicked(object sender, EventArgs e)
    {
        EditCompany();
    }

    private void Toolbar_RefreshClicked(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(RefreshAsync);
    }

    private void Toolbar_ToPdfClicked(object sender, EventArgs e)
    {
        ExportToPdf();
    }

    private void Toolbar_ToExcelClicked(object sender, EventArgs e)
    {
        ExportToExcel();
    }

    private void Toolbar_LiveSearchChanged(object sender, EventArgs e)
    {
        EventHandlerExtensions.RunSafe(LiveSearchAsync);
    }

    private void Toolbar_CancelSearchClicked(object sender, EventArgs e)
    {
        CancelSearch();
    }

    private void Toolbar_ExitClicked(object sender, EventArgs e)
    {
        CloseForm();
    }
}
