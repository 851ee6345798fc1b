using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>
    /// فهرست طلبکاران: the person accounts of the current company whose posted balance is a
    /// credit (credit above debit over their accounting document lines), largest first; the
    /// counterpart of the debtor list. The profile button opens the person profile report.
    /// </summary>
    public partial class FrmCreditorCustomersList : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _creditorFactory;
        private BaseToolbar _creditorToolbar;
        private DataGridViewTotals _creditorGrid;
        private List<CreditorRow> _creditorRows = new();

        public FrmCreditorCustomersList(IDbContextFactory<DBContext> dbContextFactory)
        {
            _creditorFactory = dbContextFactory;
            InitializeCreditorLayout();
            this.RunWithHiddenLoading(LoadCreditorsAsync);
        }

        /// <summary>One listed account and its credit.</summary>
        public class CreditorRow
        {
            public long PersonFloatAccountId { get; set; }
            public string PersonFloatAccountCode { get; set; }
            public string PersonFloatAccountName { get; set; }
            public decimal CreditAmount { get; set; }
            public string MobileNumber { get; set; }
            public string PhoneNumber { get; set; }
            public bool IsActive { get; set; }
        }

        private async Task LoadCreditorsAsync()
        {
            try
            {
                var companyId = Session.Current.CompanyId;
                var text = _creditorToolbar.TxtLiveSearch.Text?.Trim();
                await using var db = await _creditorFactory.CreateDbContextAsync();
                var query = db.FloatAccounts.AsNoTracking().Where(fa => fa.PersonId != null && fa.CompanyId == companyId);
                if (!string.IsNullOrEmpty(text))
                    query = query.Where(fa => fa.Code.Contains(text) || fa.Name.Contains(text) ||
                                              (fa.Person.MobileNumber != null && fa.Person.MobileNumber.Contains(text)) ||
                                              (fa.Person.PhoneNumber != null && fa.Person.PhoneNumber.Contains(text)));

                var balances = await query
                    .Select(fa => new
                    {
                        fa.Id,
                        fa.Code,
                        fa.Name,
                        Credit = fa.AccDocDetails.Sum(d => (decimal?)(d.Credit - d.Debit)) ?? 0m,
                        fa.Person.MobileNumber,
                        fa.Person.PhoneNumber,
                        fa.IsActive
                    })
                    .Where(x => x.Credit > 0)
                    .OrderByDescending(x => x.Credit)
                    .ToListAsync();

                if (IsDisposed) return;
                _creditorRows = balances.Select(x => new CreditorRow
                {
                    PersonFloatAccountId = x.Id,
                    PersonFloatAccountCode = x.Code,
                    PersonFloatAccountName = x.Name,
                    CreditAmount = x.Credit,
                    MobileNumber = x.MobileNumber,
                    PhoneNumber = x.PhoneNumber,
                    IsActive = x.IsActive
                }).ToList();
                _creditorGrid.DataSource = null;
                _creditorGrid.DataSource = _creditorRows;
                _creditorGrid.UpdateTotals();
                Text = $"فهرست طلبکاران ({_creditorRows.Sum(r => r.CreditAmount):N0})";
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگیری طلبکاران: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OpenProfile()
        {
            if (_creditorGrid.CurrentRow?.DataBoundItem is not CreditorRow row || row.PersonFloatAccountId == 0)
            {
                CustomMessageBox.Show("لطفاً یک ردیف معتبر انتخاب کنید");
                return;
            }
            TabManager.OpenTab("پروفایل شخص", () => new FrmPersonProfileReport(_creditorFactory, row.PersonFloatAccountId), true);
        }

        private void InitializeCreditorLayout()
        {
            _creditorToolbar = new BaseToolbar();
            _creditorGrid = new DataGridViewTotals();
            ((System.ComponentModel.ISupportInitialize)_creditorGrid).BeginInit();
            SuspendLayout();

            _creditorToolbar.Name = "toolbar";
            _creditorToolbar.Dock = DockStyle.Top;
            _creditorToolbar.RightToLeft = RightToLeft.Yes;
            _creditorToolbar.RefreshClicked += (s, e) => EventHandlerExtensions.RunSafe(LoadCreditorsAsync);
            _creditorToolbar.LiveSearchChanged += (s, e) => EventHandlerExtensions.RunSafe(LoadCreditorsAsync);
            _creditorToolbar.ProfileViewClicked += (s, e) => OpenProfile();
            _creditorToolbar.ExitClicked += (s, e) => Close();

            _creditorGrid.Name = "dgvCreditors";
            _creditorGrid.Dock = DockStyle.Fill;
            _creditorGrid.ReadOnly = true;
            _creditorGrid.AllowUserToAddRows = false;
            _creditorGrid.AutoGenerateColumns = false;
            _creditorGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _creditorGrid.RightToLeft = RightToLeft.Yes;
            _creditorGrid.ShowTotals = true;
            _creditorGrid.ColumnsToSum.Add(nameof(CreditorRow.CreditAmount));
            foreach (var (name, header, width) in new[]
            {
                (nameof(CreditorRow.PersonFloatAccountCode), "کد", 70),
                (nameof(CreditorRow.PersonFloatAccountName), "نام حساب", 300),
                (nameof(CreditorRow.CreditAmount), "مبلغ بستانکاری", 120),
                (nameof(CreditorRow.MobileNumber), "موبایل", 120),
                (nameof(CreditorRow.PhoneNumber), "تلفن", 120),
                (nameof(CreditorRow.PersonFloatAccountId), "شناسه", 0)
            })
            {
                var column = new DataGridViewTextBoxColumn { Name = name, HeaderText = header, DataPropertyName = name, Width = Math.Max(width, 5), Visible = width > 0 };
                if (name == nameof(CreditorRow.CreditAmount)) column.DefaultCellStyle.Format = "N0";
                _creditorGrid.Columns.Add(column);
            }
            _creditorGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(CreditorRow.IsActive), HeaderText = "فعال", DataPropertyName = nameof(CreditorRow.IsActive), Width = 60 });
            _creditorGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) OpenProfile(); };

            Controls.Add(_creditorGrid);
            Controls.Add(_creditorToolbar);
            ClientSize = new Size(884, 461);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmCreditorCustomersList";
            Text = "فهرست طلبکاران";
            ((System.ComponentModel.ISupportInitialize)_creditorGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
