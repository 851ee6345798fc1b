/*
 * Shows one person account as a two-column grid of title/value rows under a top bar with the
 * account label and a pick button. The constructor builds the controls in code and starts the
 * first load; SelectAccountAsync changes _profileAccountId and loads again. Each load clears the
 * grid, reads the account with its type, person and place names, then sums posted debits and
 * credits and groups the account's invoices by type. Facts are added in a fixed order, and missing
 * values show as "-".
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>
    /// گزارش بازنمایی وضعیت شخص: the profile of one person account — who the person is, how to
    /// reach them, the account's posted balance and its invoices. Opened from the main menu (no
    /// account: the user picks one) and from the invoice, cheque, stock and report forms with
    /// the account of their current row.
    /// </summary>
    public partial class FrmPersonProfileReport : BaseForm
    {
        /// <summary>
        /// Each load and each account pick creates its own short-lived context from this factory.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _profileFactory;
        /// <summary>
        /// Null or 0 means no account is chosen yet; it changes only after a successful pick.
        /// </summary>
        private long? _profileAccountId;
        private DataGridView _profileRows;
        private Button _btnSelectAccount;
        private Label _lblAccount;

        public FrmPersonProfileReport(IDbContextFactory<DBContext> dbContextFactory, long? personFloatAccountId = null)
        {
            _profileFactory = dbContextFactory;
            _profileAccountId = personFloatAccountId;
            // The controls must exist before the first load, because loading writes to the grid
            // and the label.
            InitializeProfileLayout();
            this.RunWithHiddenLoading(LoadAccountProfileAsync);
        }

        /// <summary>
        /// Fills the grid with one row per fact about the account. With no account (null or 0)
        /// the grid stays empty until one is picked.
        /// </summary>
        private async Task LoadAccountProfileAsync()
        {
            // Cleared first, so a reload after picking another account does not append to the
            // previous account's rows.
            _profileRows.Rows.Clear();
            // The "is not > 0" test is true for null, zero and negative ids, and all of them show
            // the "not selected" text.
            if (_profileAccountId is not > 0)
            {
                _lblAccount.Text = "حساب شخص انتخاب نشده است.";
                return;
            }

            try
            {
                await using var db = await _profileFactory.CreateDbContextAsync();
                var id = _profileAccountId.Value;
                // No tracking, as the data is only displayed; the person's province, county and
                // city are included so their names can be shown.
                var account = await db.FloatAccounts.AsNoTracking()
                    .Include(fa => fa.FloatAccountType)
                    .Include(fa => fa.Person).ThenInclude(p => p.Province)
                    .Include(fa => fa.Person).ThenInclude(p => p.County)
                    .Include(fa => fa.Person).ThenInclude(p => p.City)
                    .FirstOrDefaultAsync(fa => fa.Id == id);
                // An unknown id leaves the grid empty and explains this only in the label.
                if (account == null)
                {
                    _lblAccount.Text = "حساب شخص یافت نشد.";
                    return;
                }

                // The two sums run one after the other on the same context; the nullable cast
                // turns an account with no lines into 0 instead of null.
                var debit = await db.AccDocDetails.Where(d => d.FloatAccountId == id).SumAsync(d => (decimal?)d.Debit) ?? 0m;
                var credit = await db.AccDocDetails.Where(d => d.FloatAccountId == id).SumAsync(d => (decimal?)d.Credit) ?? 0m;
                // One result per invoice type, holding its count and its total amount.
                var invoices = await db.Invoices.AsNoTracking()
                    .Where(i => i.PersonFloatAccountId == id)
                    .GroupBy(i => i.InvoiceTypeId)
                    .Select(g => new { TypeId = g.Key, Count = g.Count(), Total = g.Sum(i => i.TotalAmount) })
                    .ToListAsync();
                // The nullable selector makes the maximum null when the account has no invoices,
                // instead of throwing.
                var lastInvoiceDate = await db.Invoices.Where(i => i.PersonFloatAccountId == id)
                    .MaxAsync(i => (DateTime?)i.DocDate);

                // The form may have closed while the queries ran.
                if (IsDisposed) return;
                var person = account.Person;
                _lblAccount.Text = $"{account.Code} - {account.Name}";
                AddProfileFact("کد حساب", account.Code);
                AddProfileFact("نام حساب", account.Name);
                AddProfileFact("نوع حساب", account.FloatAccountType?.Name);
                AddProfileFact("وضعیت", account.IsActive ? "فعال" : "غیرفعال");
                // Without a linked person, the person and contact rows are skipped entirely.
                if (person != null)
                {
                    AddProfileFact("کد شخص", person.Code);
                    AddProfileFact("نام شخص", person.Name);
                    AddProfileFact("کد ملی", person.NationalCode);
                    AddProfileFact("کد اقتصادی", person.EconomicCode);
                    AddProfileFact("موبایل", PhoneNumberFormatter.Format(person.MobileNumber));
                    AddProfileFact("تلفن", PhoneNumberFormatter.Format(person.PhoneNumber));
                    AddProfileFact("ایمیل", person.Email);
                    AddProfileFact("استان", person.Province?.Name);
                    AddProfileFact("شهرستان", person.County?.Name);
                    AddProfileFact("شهر", person.City?.Name);
                    AddProfileFact("آدرس", person.Address);
                    AddProfileFact("کد پستی", person.PostalCode);
                    // With no credit limit the value is null, which AddProfileFact shows as "-".
                    AddProfileFact("سقف اعتبار", person.CreditLimit?.ToString("N0"));
                }
                AddProfileFact("جمع بدهکار", debit.ToString("N0"));
                AddProfileFact("جمع بستانکار", credit.ToString("N0"));
                // Example: debit 1,500,000 and credit 400,000 give "1,100,000" with the debtor
                // suffix; a larger credit gives a negative number with the creditor suffix; equal
                // sums give "0" with no suffix.
                AddProfileFact("مانده", (debit - credit).ToString("N0") + (debit > credit ? " (بدهکار)" : debit < credit ? " (بستانکار)" : ""));
                // Invoice types are listed in ascending type id order, one row per type that has
                // invoices.
                foreach (var group in invoices.OrderBy(g => g.TypeId))
                    AddProfileFact("فاکتورهای " + InvoiceTypeName(group.TypeId), $"{group.Count} فاکتور، جمع {group.Total:N0}");
                AddProfileFact("آخرین فاکتور", lastInvoiceDate.HasValue ? DateTimeHelper.ToPersianDate(lastInvoiceDate) : "-");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری پروفایل شخص: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only the four known invoice types have a name; any other id is shown as its raw number.
        /// </summary>
        private static string InvoiceTypeName(long typeId) => typeId switch
        {
            (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Sale => "فروش",
            (long)Belvivex.Core.Constants.AppEnums.InvoiceType.Purchase => "خرید",
            (long)Belvivex.Core.Constants.AppEnums.InvoiceType.SaleReturn => "برگشت از فروش",
            (long)Belvivex.Core.Constants.AppEnums.InvoiceType.PurchaseReturn => "برگشت از خرید",
            _ => typeId.ToString()
        };

        /// <summary>
        /// Null or blank values become "-", so every fact still gets its own row.
        /// </summary>
        private void AddProfileFact(string title, string value) => _profileRows.Rows.Add(title, string.IsNullOrWhiteSpace(value) ? "-" : value);

        private async Task SelectAccountAsync()
        {
            var selected = await new PersonService(_profileFactory).SelectPersonFloatAccountAsync();
            // A cancelled pick (null), or a form closed meanwhile, keeps the current account and
            // grid unchanged.
            if (selected == null || IsDisposed) return;
            _profileAccountId = selected.Id;
            await LoadAccountProfileAsync();
        }

        private void InitializeProfileLayout()
        {
            _profileRows = new DataGridView();
            _btnSelectAccount = new Button();
            _lblAccount = new Label();
            var top = new Panel();
            // Layout is suspended while the controls are configured and resumed at the end, so the
            // form is laid out once.
            SuspendLayout();

            top.Dock = DockStyle.Top;
            top.Height = 40;
            top.Controls.Add(_lblAccount);
            top.Controls.Add(_btnSelectAccount);

            _btnSelectAccount.Name = "btnSelectPerson";
            _btnSelectAccount.Text = "انتخاب شخص";
            _btnSelectAccount.Size = new Size(110, 30);
            _btnSelectAccount.Location = new Point(5, 5);
            _btnSelectAccount.Click += (s, e) => EventHandlerExtensions.RunSafe(SelectAccountAsync);

            _lblAccount.Name = "lblAccount";
            _lblAccount.AutoSize = false;
            _lblAccount.Location = new Point(125, 10);
            _lblAccount.Size = new Size(600, 22);
            // Anchored left and right, the label widens with the form.
            _lblAccount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _profileRows.Name = "dgvProfile";
            _profileRows.Dock = DockStyle.Fill;
            _profileRows.ReadOnly = true;
            _profileRows.AllowUserToAddRows = false;
            _profileRows.RowHeadersVisible = false;
            _profileRows.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _profileRows.Columns.Add("Title", "عنوان");
            _profileRows.Columns.Add("Value", "مقدار");
            // Column widths are split 30/70 between title and value.
            _profileRows.Columns[0].FillWeight = 30;
            _profileRows.Columns[1].FillWeight = 70;

            // The fill grid is added before the top panel, so the panel takes the top band and the
            // grid fills only the remaining space.
            Controls.Add(_profileRows);
            Controls.Add(top);
            ClientSize = new Size(800, 500);
            RightToLeft = RightToLeft.Yes;
            Name = "FrmPersonProfileReport";
            Text = "بازنمایی وضعیت شخص";
            ResumeLayout(false);
        }
    }
}
