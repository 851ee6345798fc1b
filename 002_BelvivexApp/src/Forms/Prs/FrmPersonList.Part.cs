using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Prs;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// فهرست اشخاص: the persons of the company with code, name, contact numbers, place and
    /// active accounts, with live search. Add, edit and view open the person form; delete goes
    /// through the person service (a person whose accounts are used in documents or orders is
    /// deactivated, any other is removed); the profile button opens the person profile report
    /// of the person's first active account.
    /// </summary>
    public partial class FrmPersonList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _listFactory;
        private readonly IReportService _listReportService;
        private readonly ICustomFieldsService _listCustomFields;
        private BaseToolbar _listToolbar;
        private DataGridViewTotals _listGrid;
        private List<PersonListItemViewModel> _listRows = new();

        public FrmPersonList(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService, ICustomFieldsService customFieldsService)
        {
            _listFactory = dbContextFactory;
            _listReportService = reportService;
            _listCustomFields = customFieldsService;
            InitializeListLayout();
            this.RunWithHiddenLoading(LoadPersonsAsync);
        }

        /// <summary>The rows shown now (after the search).</summary>
        internal IReadOnlyList<PersonListItemViewModel> Rows => _listRows;

        private async Task LoadPersonsAsync()
        {
            try
            {
                var text = _listToolbar.TxtLiveSearch.Text?.Trim();
                var companyId = Session.Current.CompanyId;
                await using var db = await _listFactory.CreateDbContextAsync();
                var query = db.Persons.AsNoTracking().Where(p => p.CompanyId == companyId);
                if (!string.IsNullOrEmpty(text))
                    query = query.Where(p => p.Code.Contains(text) || p.Name.Contains(text) ||
                                             (p.MobileNumber != null && p.MobileNumber.Contains(text)) ||
                                             (p.PhoneNumber != null && p.PhoneNumber.Contains(text)) ||
                                             (p.Address != null && p.Address.Contains(text)));

                var persons = await query
                    .OrderByDescending(p => p.Code)
                    .Select(p => new
                    {
                        p.Id, p.Code, p.Name, p.PhoneNumber, p.MobileNumber, p.Birthday, p.Address, p.IsActive,
                        ProvinceName = p.Province != null ? p.Province.Name : null,
                        CountyName = p.County != null ? p.County.Name : null,
                        Accounts = p.FloatAccounts.Where(a => a.IsActive).ToList()
                    })
                    .ToListAsync();

                if (IsDisposed) return;
                _listRows = persons.Select((p, index) => new PersonListItemViewModel
                {
                    RowNumber = index + 1,
                    Id = p.Id,
                    Code = p.Code,
                    Name = p.Name,
                    PhoneNumber = PhoneNumberFormatter.Format(p.PhoneNumber),
                    MobileNumber = MobileNumberFormatter.Format(p.MobileNumber),
                    Birthday = p.Birthday,
                    ProvinceName = p.ProvinceName,
                    CountyName = p.CountyName,
                    Address = p.Address,
                    IsActive = p.IsActive,
                    AccountTypes = p.Accounts
                }).ToList();
                _listGrid.DataSource = null;
                _listGrid.DataSource = _listRows;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show($"خطا در بارگذاری: {ex.Message}", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private long CurrentPersonId() => _listGrid.CurrentRow?.DataBoundItem is PersonListItemViewModel row ? row.Id : 0;

        private async Task OpenPersonAsync(long personId, bool isNew, bool isReadOnly)
        {
            using var form = FormFactory.CreatePersonForm(personId, isNew, isReadOnly);
            if (await FormDialogHelper.ShowDialogAsync(form, this) == DialogResult.OK && !IsDisposed)
                await LoadPersonsAsync();
        }

        private async Task EditOrViewAsync(bool isReadOnly)
        {
            var id = CurrentPersonId();
            if (id <= 0)
            {
                CustomMessageBox.Show("لطفاً یک شخص را انتخاب کنید.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            await OpenPersonAsync(id, false, isReadOnly);
        }

        private async Task DeleteAsync()
        {
            var id = CurrentPersonId();
            if (id <= 0) return;
            if (await new PersonService(_listFactory).DeletePersonAsync(id) && !IsDisposed)
                await LoadPersonsAsync();
        }

        private void OpenProfile()
        {
            if (_listGrid.CurrentRow?.DataBoundItem is not PersonListItemViewModel row) return;
            var accountId = row.AccountTypes.Select(a => a.Id).FirstOrDefault();
            if (accountId <= 0)
            {
                CustomMessageBox.Show("این شخص حساب فعالی ندارد.", "هشدار", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            TabManager.OpenTab("پروفایل شخص", () => new FrmPersonProfileReport(_listFactory, accountId), true);
        }

        private void InitializeListLayout()
        {
            _listToolbar = new BaseToolbar();
            _listGrid = new DataGridViewTotals();
            ((System.ComponentModel.ISupportInitialize)_listGrid).BeginInit();
            SuspendLayout();

            _listToolbar.Name = "toolbar";
            _listToolbar.Dock = DockStyle.Top;
            _listToolbar.RightToLeft = RightToLeft.Yes;
            _listToolbar.AddClicked += (s, e) => EventHandlerExtensions.RunSafe(() => OpenPersonAsync(0, true, false));
            _listToolbar.EditClicked += (s, e) => EventHandlerExtensions.RunSafe(() => EditOrViewAsync(false));
            _listToolbar.ViewClicked += (s, e) => EventHandlerExtensions.RunSafe(() => EditOrViewAsync(true));
            _listToolbar.DeleteClicked += (s, e) => EventHandlerExtensions.RunSafe(DeleteAsync);
            _listToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadPersonsAsync);
            _listToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(LoadPersonsAsync);
            _listToolbar.ProfileViewClicked += (s, e) => OpenProfile();
            _listToolbar.ExitClicked += (s, e) => Close();

            _listGrid.Name = "personGrid";
            _listGrid.Dock = DockStyle.Fill;
            _listGrid.ReadOnly = true;
            _listGrid.AllowUserToAddRows = false;
            _listGrid.AutoGenerateColumns = false;
            _listGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _listGrid.RightToLeft = RightToLeft.Yes;
            foreach (var (name, header, width) in new[]
            {
                (nameof(PersonListItemViewModel.RowNumber), "ردیف", 50),
                (nameof(PersonListItemViewModel.Code), "کد", 70),
                (nameof(PersonListItemViewModel.Name), "نام", 220),
                (nameof(PersonListItemViewModel.MobileNumber), "موبایل", 130),
                (nameof(PersonListItemViewModel.PhoneNumber), "تلفن", 130),
                (nameof(PersonListItemViewModel.ProvinceName), "استان", 100),
                (nameof(PersonListItemViewModel.CountyName), "شهرستان", 100),
                (nameof(PersonListItemViewModel.Address), "آدرس", 250)
            })
                _listGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = header, DataPropertyName = name, Width = width });
            _listGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(PersonListItemViewModel.IsActive), HeaderText = "فعال", DataPropertyName = nameof(PersonListItemViewModel.IsActive), Width = 50 });
            _listGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) EventHandlerExtensions.RunSafe(() => EditOrViewAsync(false)); };

            Controls.Add(_listGrid);
            Controls.Add(_listToolbar);
            ClientSize = new Size(1000, 500);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmPersonList";
            Text = "فهرست اشخاص";
            ((System.ComponentModel.ISupportInitialize)_listGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
