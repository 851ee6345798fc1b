/*
 * Builds and feeds the person grid and its two filter combos. OnPreparingForm replaces the grid's
 * columns with a fixed set of bound system columns plus one text column per active custom field
 * for the session's company and branch. It also routes scrolling, wheel and key input to
 * LoadNextPage. OnLoadForm fills the province combo with active provinces behind a leading "all"
 * entry. The filter handlers store the chosen status and province in the shared activeFilter and
 * provinceFilter fields, then rerun SearchAsync with the live-search text, doing nothing while
 * isLoading is set.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Belvivex.App.Forms.Prs;

/// <summary>
/// Core form class for Person management with live search, custom fields, and pagination.
/// </summary>
public partial class FrmPersonList : BaseForm
{
    #region Configuration & Initialization

    protected async Task OnPreparingForm()
    {
        // 1. إخفاء عمود المعرف بشكل دائم
        _ = grd.PermanentlyHiddenColumns.Add(FormLabels.Id);

        
        // --- Configuration & Performance Tuning ---
        grd.ShowTotals = false;
        // Dropping existing columns first means the grid ends up holding only the columns added
        // below.
        grd.Columns.Clear();

        // 2. تفعيل الوضع الافتراضي العادي بدلاً من VirtualMode الذي يسبب إغلاق الـ Binding
        grd.AutoGenerateColumns = false; // نتحكم في الأعمدة يدوياً
        grd.AllowUserToAddRows = false;
        grd.VirtualMode = false;        // تعطيل الوضع الافتراضي
        grd.ReadOnly = true;
        grd.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        // --- Register Events ---
        grd.Scroll += (s, e) => this.LoadNextPage();
        // Scrolling, the mouse wheel and key presses all call LoadNextPage, so paging is attempted
        // however the user moves through the rows.
        grd.MouseWheel += (s, e) => this.LoadNextPage();
        grd.KeyDown += (s, e) => this.LoadNextPage();
        // Removing each handler before adding it keeps a single subscription if this method runs
        // more than once.
        grd.DataError -= Grd_DataError;
        grd.DataError += Grd_DataError;
        grd.CellFormatting -= Grd_CellFormatting;
        grd.CellFormatting += Grd_CellFormatting;

        // --- إعداد الأعمدة الثابتة ---
        var systemColumns = new[]
        {
            new { Name = FormLabels.Code, Header = FormLabels.ColCode, Width = 50, Type = "string" },
            new { Name = FormLabels.Type, Header = FormLabels.Type, Width = 50, Type = "string" },
            new { Name = FormLabels.NameA, Header = FormLabels.ArabicName, Width = 250, Type = "string" },
            new { Name = FormLabels.Mobile, Header = FormLabels.Mobile, Width = 110, Type = "string" },
            new { Name = FormLabels.Tel, Header = FormLabels.Phone, Width = 110, Type = "string" },
            new { Name = FormLabels.BankAccount, Header = FormLabels.BankAccount, Width = 90, Type = "string" },
            new { Name = FormLabels.Indentity, Header = FormLabels.IdNumber, Width = 120, Type = "string" },
            new { Name = FormLabels.NameE, Header = FormLabels.EnglishName, Width = 100, Type = "string" },
            new { Name = FormLabels.Notes, Header = FormLabels.Notes, Width = 500, Type = "string" },
            new { Name = FormLabels.Address, Header = FormLabels.Address, Width = 150, Type = "string" },
            new { Name = FormLabels.IsActive, Header = FormLabels.ColActive, Width = 50, Type = "bool" },
            new { Name = FormLabels.Id, Header = FormLabels.Id, Width = 0, Type = "long" }
        };

        // DataPropertyName is set to the column Name, so the bound rows must expose properties
        // with these exact names; Id has width 0, which makes Visible false while it stays bound.
        foreach (var col in systemColumns)
        {
            DataGridViewColumn gridCol;

            // IsActive is the only entry given a checkbox column, so its bool value shows as a
            // tick.
            if (col.Name == FormLabels.IsActive)
            {
                gridCol = new DataGridViewCheckBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };
            }
            else
            {
                var textCol = new DataGridViewTextBoxColumn
                {
                    Name = col.Name,
                    HeaderText = col.Header,
                    Width = col.Width,
                    DataPropertyName = col.Name,
                    Visible = col.Width > 0
                };

                // Entries whose Type matches the decimal or single labels get the FormatNF2
                // format, right-aligned.
                if (col.Type == FormLabels.TypeDecimal || col.Type == FormLabels.TypeSingle)
                {
                    textCol.DefaultCellStyle.Format = FormLabels.FormatNF2;
                    textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }

                gridCol = textCol;
            }

            _ = grd.Columns.Add(gridCol);
        }

        // --- Load Custom Fields ---
        activeCustomFields.Clear();
        // activeCustomFields was cleared just above, so after this loop it lists exactly the
        // custom fields returned for this company and branch.
        var systemCustomFields = await PersonService.GetActiveCustomFieldsAsync(CustomFieldEntityType.Person, Session.Current.CompanyId, Session.Current.BranchId);

        foreach (var cf in systemCustomFields)
        {
            _ = activeCustomFields.Add(cf.FieldName);
            // These columns have no DataPropertyName, so data binding does not fill them. The
            // header falls back to the field name when LabelText is null.
            _ = grd.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = cf.FieldName,
                HeaderText = cf.LabelText ?? cf.FieldName,
                Width = 150,
                SortMode = DataGridViewColumnSortMode.Automatic
            });
        }

        grd.CellDoubleClick += Grd_CellDoubleClick;
    }

    protected async Task OnLoadForm()
    {
        try
        {
            // A fresh context is created for this call and disposed asynchronously when the method
            // leaves this scope.
            await using var db = await DbFactory.CreateDbContextAsync();
            var provinces = await db.Provinces
                .Where(x => x.IsActive == true)
                .OrderBy(x => x.Name)
                .Select(x => new ProvinceDto { Id = x.Id, Name = x.Name })
                .ToListAsync();

            // The Id 0 entry goes first so index 0 is the "all" choice; ApplyProvinceFilterAsync
            // passes that 0 on as provinceFilter.
            provinces.Insert(0, new ProvinceDto { Id = 0, Name = FormLabels.All });

            // The query is awaited, so the form may have closed meanwhile; controls are only
            // touched if it still exists.
            if (!IsDisposed)
            {
                searchPanel.CmbSelectType.DataSource = provinces;
                searchPanel.CmbSelectType.DisplayMember = FormLabels.Name;
                searchPanel.CmbSelectType.ValueMember = FormLabels.Id;
                searchPanel.CmbSelectType.SelectedIndex = 0;
            }

        }
        catch (Exception ex)
        {
            // The error is always logged, but the message box appears only if the form is still
            // open.
            AppLogger.LogError(ex, FormLabels.ErrLoadProvinces);
            if (!IsDisposed)
                _ = CustomMessageBox.Show(FormLabels.ErrLoadProvincesMsg + ex.Message, FormLabels.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Maps the status combo index to activeFilter: 0 gives null, 1 gives true and 2 gives false.
    /// For example, index 2 searches with activeFilter false. Any other index leaves the previous
    /// value in place.
    /// </summary>
    private async Task ApplyStatusFilterAsync()
    {
        // While isLoading is set, selection changes are ignored, so no search starts.
        if (isLoading)
            return;

        if (searchPanel.CmbSelectType2.SelectedIndex == 0)
            activeFilter = null;
        else if (searchPanel.CmbSelectType2.SelectedIndex == 1)
            activeFilter = true;
        else if (searchPanel.CmbSelectType2.SelectedIndex == 2)
            activeFilter = false;

        await SearchAsync(searchPanel.TxtLiveSearch.Text, provinceFilter, activeFilter);
    }

    private async Task ApplyProvinceFilterAsync()
    {
        if (isLoading || IsDisposed)
            return;

        try
        {
            // Returns when nothing is selected or the item is not a ProvinceDto, for example
            // before the combo's DataSource has been set.
            if (searchPanel.CmbSelectType.SelectedItem is not ProvinceDto province)
                return;

            provinceFilter = province.Id;
            await SearchAsync(searchPanel.TxtLiveSearch.Text, provinceFilter, activeFilter);
        }
        catch (Exception ex)
        {
            // Failures here are only logged; unlike the province load, no message is shown to the
            // user.
            AppLogger.LogError(ex, FormLabels.ErrFilterByProvince);
        }
    }

    #endregion

}
