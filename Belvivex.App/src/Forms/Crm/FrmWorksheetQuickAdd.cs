/*
 * Records a manual follow-up activity for one person, or edits an existing one, as a
 * PersonsWorksheet row. The constructor stores the person and invoice context, builds the header,
 * and hands InitializeFormAsync to RunWithHiddenLoading. That method loads activity types and
 * float accounts, then either prefills from the stored record or sets today's date, the invoice
 * hint and the latest note. SaveAsync validates the input, resolves the float account by priority,
 * and updates or inserts through a fresh DbContext. The flags _isPickingDate and _isFormLoading
 * stop the checkbox and date-picker handlers from re-entering each other.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.Crm;

/// <summary>
/// فرم ثبت سریع رویداد جدید یا ویرایش رویداد پیگیری System CRM / سیستم فروش.
/// </summary>
public class FrmWorksheetQuickAdd : BaseForm
{
    /// <summary>
    /// Each database method creates and disposes its own context from this factory, so no context
    /// or tracked entity outlives a single call.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;

    private readonly long _personId;
    private readonly string _personName;
    private readonly string? _personContactText;
    private readonly long? _floatAccountId;
    /// <summary>
    /// When this has a value the form is in edit mode. The account query then keeps inactive
    /// accounts, the stored record is loaded, and saving updates that record instead of inserting a
    /// new one.
    /// </summary>
    private readonly long? _worksheetId;
    /// <summary>
    /// Not readonly because edit mode replaces it, along with the invoice id, amount and reference
    /// date, with the values stored on the loaded record.
    /// </summary>
    private string? _relatedInvoiceNo;

    /// <summary>
    /// This is an untracked copy read in edit mode, used to prefill controls and to supply the
    /// fallback account when saving. SaveAsync reads a separate tracked copy for the update.
    /// </summary>
    private PersonsWorksheet? _entity;
    private long? _relatedInvoiceId;
    private decimal? _amount;
    private string? _refDatePersian;
    /// <summary>
    /// Holds only real accounts. The Id 0 "general" entry exists only in the combo's own list, so a
    /// count of 1 here means exactly one real account.
    /// </summary>
    private List<AccountOption> _availableAccounts = new();
    /// <summary>
    /// Set while a date picker is open. Setting Checked inside a picker callback raises
    /// CheckedChanged, and this flag makes that handler return instead of opening a second picker.
    /// </summary>
    private bool _isPickingDate = false;
    
    /// <summary>
    /// اجازه تشخیص ایجاد و تغییر فیلدهای فرم هنگام اولین بارگذاری فرم.
    /// </summary>
    private bool _isFormLoading = true;

    private System.ComponentModel.IContainer? components = null;
    private Panel _pnlHeader;
    private Label _lblPersonInfo;
    private Label _lblRelatedInvoice;
    private Panel _pnlBody;
    private Label _lblActivityType;
    private CustomComboBox _cmbActivityType;
    private Label _lblAccountTitle;
    private CustomComboBox _cmbAccounts;
    private TextBox _txtNote;
    private Panel _pnlNextDate;
    private MaskedTextBox _dtpNextDate;
    private Button _btnNextDate;
    private CheckBox _chkEnableNextDate;
    private Label _lblLatestInfo;
    private Panel _pnlButtons;
    private Button _btnSave;
    private Button _btnCancel;
    private MaskedTextBox _dtpDate;
    private Button _btnDate;

    /// <summary>
    /// سازنده فرم افزودن/ویرایش سریع رویداد پیگیری.
    /// </summary>
    public FrmWorksheetQuickAdd(IDbContextFactory<DBContext> dbContextFactory, long personId, string personName,
        string? personContactText = null, long? floatAccountId = null,
        long? relatedInvoiceId = null, string? relatedInvoiceNo = null, decimal? relatedInvoiceAmount = null,
        string? relatedInvoiceDatePersian = null, long? worksheetId = null)
    {
        // This must run before SetupUi, which writes to _lblPersonInfo.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _personId = personId;
        _personName = personName;
        _personContactText = personContactText;
        _floatAccountId = floatAccountId;
        _relatedInvoiceId = relatedInvoiceId;
        _relatedInvoiceNo = relatedInvoiceNo;
        _amount = relatedInvoiceAmount;
        _refDatePersian = relatedInvoiceDatePersian;
        _worksheetId = worksheetId;
        SetupUi();
        if (_worksheetId.HasValue) this.Text = "ویرایش فعالیت سریع"; // Modify quick activity
        // A constructor cannot await, so the asynchronous loading is handed to
        // RunWithHiddenLoading as a delegate.
        this.RunWithHiddenLoading(() => InitializeFormAsync());
    }

    private void SetupUi()
    {
        // The contact text is appended in parentheses only when it is not blank. For example, a
        // name with contact "0912" gives "Name (0912)", and a blank contact gives just the name.
        string contactStr = string.IsNullOrWhiteSpace(_personContactText) ? "" : $" ({_personContactText})";
        PreserveControlStyle.PreserveStyle(_lblPersonInfo, true);
        _lblPersonInfo.Font = Session.FontBig;
        _lblPersonInfo.BackColor = Session.CurrentTheme.SuccessBackColor;
        _lblPersonInfo.Margin = new Padding(10, -2, 0, 0);
        _lblPersonInfo.Text = $"{_personName}{contactStr}";
    }

    /// <summary>
    /// The order matters: activity types must be bound before LoadEntityAsync sets SelectedValue,
    /// and accounts must be loaded first because LoadEntityAsync checks _cmbAccounts.Visible.
    /// </summary>
    private async Task InitializeFormAsync()
    {
        try
        {
            InitializeActivityTypes();
            await LoadAvailableAccountsAsync();

            if (_worksheetId.HasValue)
            {
                await LoadEntityAsync();
                // LoadEntityAsync has already warned the user and closed the form. Returning skips
                // the focus call, and the finally block still clears the loading flag.
                if (_entity is null)
                    return;
            }
            else
            {
                // New entries default the action date to today in the Persian calendar, using the
                // invoice context passed to the constructor.
                _dtpDate.Text = DateTimeHelper.ToPersianDate(DateTime.Now);
                UpdateRelatedInvoiceHint();
                await UpdateLatestContactInfoAsync();
            }
        }
        finally
        {
            _isFormLoading = false;
        }

        // The awaits above let the form close in the meantime, so focus is only set while it is
        // still alive.
        if (!this.IsDisposed && !Disposing)
        {
            _txtNote.Focus();
        }
    }

    private void InitializeActivityTypes()
    {
        var manualTypes = WorksheetExtensions.GetManualTypes()
            .Select(x => new { Value = (int)x, Name = x.GetIcon() + " " + AppEnumHelper.GetName(x) })
            .ToList();

        _cmbActivityType.DataSource = manualTypes;
        _cmbActivityType.DisplayMember = "Name";
        _cmbActivityType.ValueMember = "Value";
        // The default selection is a phone call; edit mode later overwrites it with the stored
        // type.
        _cmbActivityType.SelectedValue = (int)WorksheetActivityType.PhoneCall;
    }

    /// <summary>
    /// Lists the person's float accounts in the current company and branch, ordered by type and
    /// then code. Edit mode keeps inactive accounts so a record linked to one can still show it as
    /// selected.
    /// </summary>
    private async Task LoadAvailableAccountsAsync()
    {
        await using var ctx = await _dbContextFactory.CreateDbContextAsync();

        var query = ctx.FloatAccounts.AsNoTracking()
            .Where(x => x.PersonId == _personId && x.CompanyId == Session.Current.CompanyId && x.BranchId == Session.Current.BranchId);

        if (!_worksheetId.HasValue)
        {
            query = query.Where(x => x.IsActive);
        }

        _availableAccounts = await query.Select(x => new AccountOption
        {
            Id = x.Id,
            Code = x.Code,
            Name = x.Name,
            TypeId = x.FloatAccountTypeId,
            IsActive = x.IsActive
        })
        .OrderBy(x => x.TypeId)
        .ThenBy(x => x.Code)
        .ToListAsync();

        // The account picker starts hidden and is shown only when the user has a real choice to
        // make.
        _lblAccountTitle.Visible = false;
        _cmbAccounts.Visible = false;

        // A new entry whose preset account is among the loaded ones keeps the picker hidden, and
        // SaveAsync uses that account directly. A preset id that is not found falls through to the
        // normal rules.
        if (!_worksheetId.HasValue && _floatAccountId.HasValue && _availableAccounts.Any(a => a.Id == _floatAccountId.Value))
            return;

        // With zero or one account the picker stays hidden. SaveAsync then uses the single account
        // in new mode, or keeps the stored one in edit mode.
        if (_availableAccounts.Count > 1)
        {
            _lblAccountTitle.Visible = true;
            _cmbAccounts.Visible = true;

            // Entry Id 0 means "no float account" and is preselected, so saving without touching
            // the picker records a general transaction.
            var displayList = new List<AccountOption>
            {
                new AccountOption { Id = 0, Name = "تراکنش عمومی / بدون حساب شناور", Code = "" }
            };
            displayList.AddRange(_availableAccounts);

            _cmbAccounts.DataSource = displayList;
            _cmbAccounts.DisplayMember = "DisplayName";
            _cmbAccounts.ValueMember = "Id";
            _cmbAccounts.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// A row in the account picker. DisplayName gives, for example, "Main (12)" for an active
    /// account, adds the inactive marker when IsActive is false, and shows only Name for the Id 0
    /// entry.
    /// </summary>
    public sealed class AccountOption
    {
        public long Id { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public long TypeId { get; set; }
        public bool IsActive { get; set; }
        public string DisplayName => Id == 0 ? Name : $"{Name} ({Code}){(IsActive ? "" : " [غیرفعال]")}";
    }

    /// <summary>
    /// Shows the most recent manual activity for this person in the current company and branch as a
    /// hint under the note. Non-admin users see only entries they inserted themselves.
    /// </summary>
    private async Task UpdateLatestContactInfoAsync()
    {
        await using var ctx = await _dbContextFactory.CreateDbContextAsync();

        var query = ctx.PersonsWorksheet.AsNoTracking()
            .Where(x => x.PersonId == _personId && x.CompanyId == Session.Current.CompanyId 
                && x.BranchId == Session.Current.BranchId && !x.IsDeleted && x.Source == (int)WorksheetSource.Manual);

        if (!Session.Current.IsAdmin)
        {
            query = query.Where(x => x.InsertedBy == Session.Current.UserId);
        }

        var latest = await query
            .OrderByDescending(x => x.ActivityDate)
            .Select(x => new { x.Note, x.Summary, x.ActivityDate })
            .FirstOrDefaultAsync();

        if (latest is not null)
        {
            // Note is preferred over Summary. Text longer than 100 characters is cut, so a
            // 150-character note shows its first 100 characters followed by "...".
            var text = !string.IsNullOrWhiteSpace(latest.Note) ? latest.Note : latest.Summary;
            if (!string.IsNullOrWhiteSpace(text))
            {
                var shortText = text.Length > 100 ? text[..100] + "..." : text;
                var fDate = DateTimeHelper.ToPersianDate(latest.ActivityDate);
                _lblLatestInfo.Text = $"📅 {fDate} — {shortText}";
                _lblLatestInfo.Visible = true;
            }
        }
    }

    /// <summary>
    /// Uses the same filter as the update in SaveAsync, including the rule that non-admins may only
    /// edit their own records. If no row matches, _entity stays null and the form closes.
    /// </summary>
    private async Task LoadEntityAsync()
    {
        await using var ctx = await _dbContextFactory.CreateDbContextAsync();

        _entity = await ctx.PersonsWorksheet.AsNoTracking()
            .FirstOrDefaultAsync(x =>
                x.Id == _worksheetId!.Value
                && x.PersonId == _personId
                && x.CompanyId == Session.Current.CompanyId
                && x.BranchId == Session.Current.BranchId
                && !x.IsDeleted
                && (Session.Current.IsAdmin || x.InsertedBy == Session.Current.UserId));

        if (_entity is null)
        {
            CustomMessageBox.Show("رکورد ثبت‌شده برای ویرایش یافت نشد یا شما به آن دسترسی ندارید!", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Close();
            return;
        }

        _cmbActivityType.SelectedValue = _entity.ActivityType;
        _txtNote.Text = _entity.Note ?? string.Empty;
        _dtpDate.Text = DateTimeHelper.ToPersianDate(_entity.ActivityDate);

        if (_entity.NextContactDate.HasValue)
        {
            _dtpNextDate.Text = DateTimeHelper.ToPersianDate(_entity.NextContactDate.Value);
            // Setting Checked here raises CheckedChanged, but _isFormLoading is still true, so no
            // picker opens.
            _chkEnableNextDate.Checked = true;
        }
        else
        {
            _dtpNextDate.Text = string.Empty;
            _chkEnableNextDate.Checked = false;
        }

        // If the stored account is not in the list, the general entry (Id 0) is selected, and
        // saving then writes a null account.
        if (_cmbAccounts.Visible)
        {
            var matching = _availableAccounts.FirstOrDefault(a => a.Id == _entity.FloatAccountId);
            _cmbAccounts.SelectedValue = matching?.Id ?? 0;
        }

        // Invoice context comes from the stored record. The update in SaveAsync does not write
        // these fields back, so they are display-only in edit mode.
        _relatedInvoiceId = _entity.RelatedInvoiceId;
        _relatedInvoiceNo = _entity.ReferenceNo;
        _amount = _entity.Amount;
        _refDatePersian = _entity.ReferenceDatePersian;
        UpdateRelatedInvoiceHint();
    }

    private void UpdateRelatedInvoiceHint()
    {
        if (!_relatedInvoiceId.HasValue)
        {
            _lblRelatedInvoice.Visible = false;
            return;
        }

        _lblRelatedInvoice.Visible = true;
        // The amount gets group separators: 1500000 becomes "1,500,000 تومان". A missing amount
        // leaves that segment of the hint empty.
        string amountStr = _amount.HasValue ? _amount.Value.ToString("#,0") + " تومان" : "";
        _lblRelatedInvoice.Text = $"پایهٔ ارجاع: فاکتور شماره {_relatedInvoiceNo} | {_refDatePersian} | {amountStr}";
    }

    /// <summary>
    /// Checking the box opens the next-date picker, and unchecking clears the date. Nothing happens
    /// during loading or while a picker is already open.
    /// </summary>
    private void ChkEnableNextDate_CheckedChanged(object? sender, EventArgs e)
    {
        if (_isPickingDate || _isFormLoading) return;

        if (_chkEnableNextDate.Checked)
        {
            OpenNextDatePicker(sender, e);
        }
        else
        {
            _dtpNextDate.Text = string.Empty;
        }
    }

    private void DtpDate_Click(object? sender, EventArgs e)
    {
        if (_isPickingDate) return;
        _isPickingDate = true;
        try
        {
            // The current text is passed as the picker's starting value. A date that fails
            // Persian-date validation is reported and leaves the field unchanged.
            FrmPersianDatePicker.ShowDatePicker(_dtpDate, date =>
            {
                if (PersianDateValidator.IsValidPersianDate(date, out string error))
                {
                    _dtpDate.Text = date;
                    return;
                }
                CustomMessageBox.Show(error, "خطای تاریخ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }, this, true, 10, _dtpDate.Text);
        }
        finally
        {
            // Reset in finally so an exception from the picker does not block every later picker
            // call.
            _isPickingDate = false;
        }
    }

    /// <summary>
    /// Shared by the next-date button and the checkbox. Because _isPickingDate is true inside the
    /// callback, setting Checked there does not re-enter this method.
    /// </summary>
    private void OpenNextDatePicker(object? sender, EventArgs e)
    {
        if (_isPickingDate) return;
        _isPickingDate = true;
        try
        {
            FrmPersianDatePicker.ShowDatePicker(_dtpNextDate, date =>
            {
                if (PersianDateValidator.IsValidPersianDate(date, out string error))
                {
                    _dtpNextDate.Text = date;
                    _chkEnableNextDate.Checked = true;
                    return;
                }
                CustomMessageBox.Show(error, "خطای تاریخ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }, this, true, 10, _dtpNextDate.Text);
        }
        finally
        {
            _isPickingDate = false;
        }

        // After the picker returns, an empty date unchecks the box. The flag is already cleared at
        // this point, so CheckedChanged runs and clears the (already empty) text.
        if (string.IsNullOrWhiteSpace(_dtpNextDate.Text))
        {
            _chkEnableNextDate.Checked = false;
        }
    }

    /// <summary>
    /// RunSafe receives SaveAsync and a tag naming this operation.
    /// </summary>
    private void Save_Click(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(SaveAsync, "SaveWorksheetQuickEntry");

    /// <summary>
    /// Checks run in order: note, action date, then next date only when its box is checked. The
    /// first failure shows a message, focuses that field and returns, leaving the form open.
    /// </summary>
    private async Task SaveAsync()
    {
        // ۱. اعتبارسنجی فیلدهای ورودی
        if (string.IsNullOrWhiteSpace(_txtNote.Text))
        {
            CustomMessageBox.Show("ثبت شرح فعالیت و گفتگو الزامی است!", "کمبود اطلاعات...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _txtNote.Focus();
            return;
        }

        if (!DateTimeHelper.TryParsePersianDateToGregorian(_dtpDate.Text, out DateTime actDate))
        {
            CustomMessageBox.Show("تاریخ شمسی اقدام صحیح نیست!", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _dtpDate.Focus();
            return;
        }

        DateTime? nextDate = null;
        if (_chkEnableNextDate.Checked)
        {
            if (!DateTimeHelper.TryParsePersianDateToGregorian(_dtpNextDate.Text, out DateTime parsedNextDate))
            {
                CustomMessageBox.Show("تاریخ شمسی پیگیری صحیح نیست!", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _dtpNextDate.Focus();
                return;
            }
            nextDate = parsedNextDate;
        }

        // ۲. استخراج شناسه حساب شناور (FloatAccount)
        long? targetAccountId = null;
        long? targetAccountTypeId = null;

        // Edit mode starts from the stored account. A visible picker overrides it, and choosing Id
        // 0 clears both the account id and its type.
        if (_worksheetId.HasValue)
        {
            if (_entity is null)
            {
                CustomMessageBox.Show("رکورد یافت نشد یا سطح دسترسی کافی ندارید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            targetAccountId = _entity.FloatAccountId;
            targetAccountTypeId = _entity.FloatAccountTypeId;

            // در حالت ویرایش: اگر فیلد حساب در رابط کاربری نمایش داده شده و کاربر آن را تغییر داده است
            if (_cmbAccounts.Visible && _cmbAccounts.SelectedItem is AccountOption selectedOption)
            {
                if (selectedOption.Id > 0)
                {
                    targetAccountId = selectedOption.Id;
                    targetAccountTypeId = selectedOption.TypeId;
                }
                else
                {
                    targetAccountId = null;
                    targetAccountTypeId = null; // گزینه تراکنش عمومی انتخاب شده است
                }
            }
        }
        else
        {
            // در حالت ثبت جدید: اولویت اول روتین گیرنده مستقیم از آدرس‌دهی پارامتر سازنده بیرونی
            var targetById = _floatAccountId.HasValue ? _availableAccounts.FirstOrDefault(a => a.Id == _floatAccountId.Value) : null;
            if (targetById is not null)
            {
                targetAccountId = targetById.Id;
                targetAccountTypeId = targetById.TypeId;
            }
            else
            {
                // اولویت دوم: گزینه اختصاصی کاربر در جعبه انتخاب حساب ظاهر شده در میانه فرم
                if (_cmbAccounts.Visible && _cmbAccounts.SelectedItem is AccountOption selectedOption)
                {
                    if (selectedOption.Id > 0)
                    {
                        targetAccountId = selectedOption.Id;
                        targetAccountTypeId = selectedOption.TypeId;
                    }
                    // if selectedOption.Id == 0 (General Transaction), leave targetAccountId as null
                }
                // اولویت سوم: وجود تنها و یکتای حساب فعال برای این شخص (حتی در صورت تغییر نوع رویداد مثلاً تماس تلفنی به جلسه حضوری)
                else if (_availableAccounts.Count == 1)
                {
                    targetAccountId = _availableAccounts[0].Id;
                    targetAccountTypeId = _availableAccounts[0].TypeId;
                }
                else
                {
                    // چندین حساب وجود دارد و کاربر در جعبه DropDown بالا انتخاب مشخصی ندارد
                    targetAccountId = null;
                }
            }
        }

        // A fresh context is used for the write. Edit mode re-reads the row with tracking and the
        // same access filter, so access is checked again at save time.
        await using var ctx = await _dbContextFactory.CreateDbContextAsync();

        if (_worksheetId.HasValue)
        {
            var entity = await ctx.PersonsWorksheet
                .FirstOrDefaultAsync(x =>
                    x.Id == _worksheetId.Value
                    && x.PersonId == _personId
                    && x.CompanyId == Session.Current.CompanyId
                    && x.BranchId == Session.Current.BranchId
                    && !x.IsDeleted
                    && (Session.Current.IsAdmin || x.InsertedBy == Session.Current.UserId));

            if (entity is null)
            {
                CustomMessageBox.Show("رکورد یافت نشد یا سطح دسترسی کافی ندارید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only these fields change on update. Source, invoice reference and InsertedBy keep
            // their stored values.
            entity.FloatAccountId = targetAccountId;
            entity.FloatAccountTypeId = targetAccountTypeId;
            entity.ActivityDate = actDate;
            entity.ActivityType = (int)_cmbActivityType.SelectedValue;
            entity.Note = _txtNote.Text.Trim();
            entity.NextContactDate = nextDate;
            // Every save resets the dismissed flag, whether or not the next date changed.
            entity.IsReminderDismissed = false;
            entity.UpdatedBy = Session.Current.UserId;
            // The timestamp comes from the server through the context, not from the local clock.
            entity.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(ctx);
        }
        else
        {
            // Source is set to Manual, which is the source UpdateLatestContactInfoAsync filters
            // on.
            var entity = new PersonsWorksheet
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                PersonId = _personId,
                FloatAccountId = targetAccountId,
                FloatAccountTypeId = targetAccountTypeId,
                Source = (int)WorksheetSource.Manual,
                ActivityType = (int)_cmbActivityType.SelectedValue,
                Note = _txtNote.Text.Trim(),
                ActivityDate = actDate,
                NextContactDate = nextDate,
                IsReminderDismissed = false,
                RelatedInvoiceId = _relatedInvoiceId,
                ReferenceNo = _relatedInvoiceNo,
                Amount = _amount,
                ReferenceDatePersian = _refDatePersian,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTimeHelper.GetServerDateTime(ctx),
                IsDeleted = false
            };
            ctx.PersonsWorksheet.Add(entity);
        }

        await ctx.SaveChangesAsync();
        // The OK result and Close are reached only after SaveChangesAsync completes. Validation
        // failures return earlier and leave the form open.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void FrmWorksheetQuickAdd_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.Enter)
        {
            Save_Click(sender, EventArgs.Empty);
            // Suppressing the key press keeps Ctrl+Enter from also inserting a line break into the
            // multiline note.
            e.SuppressKeyPress = true;
            return;
        }

        if (e.KeyCode == Keys.Escape)
        {
            // Escape closes the form without setting a result here.
            Close();
        }
    }

    private void BtnCancel_Click(object? sender, EventArgs e)
    {
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The body panel is added first with Dock Fill, then the bottom and top panels. WinForms docks
    /// the last-added control first, so the body takes whatever space the header, next-date row and
    /// button bar leave.
    /// </summary>
    private void InitializeComponent()
    {
        _pnlHeader = new Panel();
        _dtpDate = new MaskedTextBox();
        _btnDate = new Button();
        _lblPersonInfo = new Label();
        _lblRelatedInvoice = new Label();
        _pnlBody = new Panel();
        _lblActivityType = new Label();
        _cmbActivityType = new CustomComboBox();
        _lblAccountTitle = new Label();
        _cmbAccounts = new CustomComboBox();
        _txtNote = new TextBox();
        _pnlNextDate = new Panel();
        _dtpNextDate = new MaskedTextBox();
        _btnNextDate = new Button();
        _chkEnableNextDate = new CheckBox();
        _lblLatestInfo = new Label();
        _pnlButtons = new Panel();
        _btnSave = new Button();
        _btnCancel = new Button();
        _pnlHeader.SuspendLayout();
        _pnlBody.SuspendLayout();
        _pnlNextDate.SuspendLayout();
        _pnlButtons.SuspendLayout();
        SuspendLayout();
        // 
        // _pnlHeader
        // 
        _pnlHeader.BackColor = Color.FromArgb(235, 242, 244);
        _pnlHeader.Controls.Add(_dtpDate);
        _pnlHeader.Controls.Add(_btnDate);
        _pnlHeader.Controls.Add(_lblPersonInfo);
        _pnlHeader.Controls.Add(_lblRelatedInvoice);
        _pnlHeader.Dock = DockStyle.Top;
        _pnlHeader.Font = new Font("Tahoma", 9.2f);
        _pnlHeader.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlHeader.Location = new Point(0, 0);
        _pnlHeader.Name = "pnlHeader";
        _pnlHeader.Padding = new Padding(10);
        _pnlHeader.Size = new Size(684, 64);
        _pnlHeader.TabIndex = 0;
        // 
        // _dtpDate
        // 
        _dtpDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _dtpDate.BackColor = Color.FromArgb(255, 255, 255);
        _dtpDate.BorderStyle = BorderStyle.None;
        _dtpDate.Font = new Font("Tahoma", 9.2f);
        _dtpDate.ForeColor = Color.FromArgb(26, 46, 53);
        _dtpDate.Location = new Point(10, 34);
        _dtpDate.Mask = "0000/00/00";
        _dtpDate.Name = "dtpDate";
        _dtpDate.RightToLeft = RightToLeft.No;
        _dtpDate.Size = new Size(82, 22);
        _dtpDate.TabIndex = 3;
        _dtpDate.TextAlign = HorizontalAlignment.Center;
        // 
        // _btnDate
        // 
        _btnDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnDate.BackColor = Color.Transparent;
        _btnDate.BackgroundImage = Properties.Resources.Calendar24x24;
        _btnDate.BackgroundImageLayout = ImageLayout.None;
        _btnDate.FlatAppearance.BorderSize = 0;
        _btnDate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnDate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnDate.FlatStyle = FlatStyle.Flat;
        _btnDate.Font = new Font("Tahoma", 9.2f);
        _btnDate.ForeColor = Color.FromArgb(26, 46, 53);
        _btnDate.Location = new Point(94, 32);
        _btnDate.Name = "btnDate";
        _btnDate.RightToLeft = RightToLeft.No;
        _btnDate.Size = new Size(92, 26);
        _btnDate.TabIndex = 4;
        _btnDate.Text = "تاریخ اقدام";
        _btnDate.TextAlign = ContentAlignment.MiddleRight;
        _btnDate.UseVisualStyleBackColor = false;
        _btnDate.Click += DtpDate_Click;
        // 
        // _lblPersonInfo
        // 
        _lblPersonInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _lblPersonInfo.BackColor = Color.Transparent;
        _lblPersonInfo.Font = new Font("Tahoma", 9.2f);
        _lblPersonInfo.ForeColor = Color.FromArgb(26, 46, 53);
        _lblPersonInfo.Location = new Point(10, 10);
        _lblPersonInfo.Name = "lblPersonInfo";
        _lblPersonInfo.Size = new Size(664, 22);
        _lblPersonInfo.TabIndex = 0;
        _lblPersonInfo.Text = "نام شخص";
        // 
        // _lblRelatedInvoice
        // 
        _lblRelatedInvoice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _lblRelatedInvoice.BackColor = Color.Transparent;
        _lblRelatedInvoice.Font = new Font("Tahoma", 9.2f);
        _lblRelatedInvoice.ForeColor = Color.FromArgb(26, 46, 53);
        _lblRelatedInvoice.Location = new Point(192, 34);
        _lblRelatedInvoice.Name = "lblRelatedInvoice";
        _lblRelatedInvoice.Size = new Size(482, 22);
        _lblRelatedInvoice.TabIndex = 1;
        _lblRelatedInvoice.Visible = false;
        // 
        // _pnlBody
        // 
        _pnlBody.BackColor = Color.FromArgb(235, 242, 244);
        _pnlBody.Controls.Add(_lblActivityType);
        _pnlBody.Controls.Add(_cmbActivityType);
        _pnlBody.Controls.Add(_lblAccountTitle);
        _pnlBody.Controls.Add(_cmbAccounts);
        _pnlBody.Controls.Add(_txtNote);
        _pnlBody.Dock = DockStyle.Fill;
        _pnlBody.Font = new Font("Tahoma", 9.2f);
        _pnlBody.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlBody.Location = new Point(0, 64);
        _pnlBody.Name = "pnlBody";
        _pnlBody.Padding = new Padding(10);
        _pnlBody.Size = new Size(684, 292);
        _pnlBody.TabIndex = 1;
        // 
        // _lblActivityType
        // 
        _lblActivityType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblActivityType.AutoSize = true;
        _lblActivityType.BackColor = Color.Transparent;
        _lblActivityType.Font = new Font("Tahoma", 9.2f);
        _lblActivityType.ForeColor = Color.FromArgb(26, 46, 53);
        _lblActivityType.Location = new Point(615, 12);
        _lblActivityType.Name = "lblActivityType";
        _lblActivityType.Size = new Size(64, 22);
        _lblActivityType.TabIndex = 0;
        _lblActivityType.Text = "نوع فعالیت:";
        // 
        // _cmbActivityType
        // 
        _cmbActivityType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _cmbActivityType.BackColor = Color.FromArgb(168, 203, 216);
        _cmbActivityType.DrawMode = DrawMode.OwnerDrawFixed;
        _cmbActivityType.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbActivityType.FlatStyle = FlatStyle.Flat;
        _cmbActivityType.Font = new Font("Tahoma", 9.2f);
        _cmbActivityType.ForeColor = Color.FromArgb(26, 46, 53);
        _cmbActivityType.FormattingEnabled = true;
        _cmbActivityType.IntegralHeight = false;
        _cmbActivityType.ItemHeight = 19;
        _cmbActivityType.Location = new Point(464, 11);
        _cmbActivityType.MaxDropDownItems = 15;
        _cmbActivityType.Name = "cmbActivityType";
        _cmbActivityType.Size = new Size(147, 25);
        _cmbActivityType.TabIndex = 1;
        // 
        // _lblAccountTitle
        // 
        _lblAccountTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _lblAccountTitle.AutoSize = true;
        _lblAccountTitle.BackColor = Color.Transparent;
        _lblAccountTitle.Font = new Font("Tahoma", 9.2f);
        _lblAccountTitle.ForeColor = Color.FromArgb(26, 46, 53);
        _lblAccountTitle.Location = new Point(358, 12);
        _lblAccountTitle.Name = "lblAccountTitle";
        _lblAccountTitle.Size = new Size(48, 22);
        _lblAccountTitle.TabIndex = 2;
        _lblAccountTitle.Text = "حساب:";
        _lblAccountTitle.Visible = false;
        // 
        // _cmbAccounts
        // 
        _cmbAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _cmbAccounts.BackColor = Color.FromArgb(168, 203, 216);
        _cmbAccounts.DrawMode = DrawMode.OwnerDrawFixed;
        _cmbAccounts.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbAccounts.FlatStyle = FlatStyle.Flat;
        _cmbAccounts.Font = new Font("Tahoma", 9.2f);
        _cmbAccounts.ForeColor = Color.FromArgb(26, 46, 53);
        _cmbAccounts.FormattingEnabled = true;
        _cmbAccounts.IntegralHeight = false;
        _cmbAccounts.ItemHeight = 19;
        _cmbAccounts.Location = new Point(10, 11);
        _cmbAccounts.MaxDropDownItems = 15;
        _cmbAccounts.Name = "cmbAccounts";
        _cmbAccounts.Size = new Size(342, 25);
        _cmbAccounts.TabIndex = 3;
        _cmbAccounts.Visible = false;
        // 
        // _txtNote
        // 
        _txtNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        _txtNote.BackColor = Color.FromArgb(255, 255, 255);
        _txtNote.BorderStyle = BorderStyle.None;
        _txtNote.Font = new Font("Tahoma", 9.2f);
        _txtNote.ForeColor = Color.FromArgb(26, 46, 53);
        _txtNote.Location = new Point(10, 45);
        _txtNote.MaxLength = 2000;
        _txtNote.Multiline = true;
        _txtNote.Name = "txtNote";
        _txtNote.PlaceholderText = "شرح فعالیت و گفتگو...";
        _txtNote.RightToLeft = RightToLeft.Yes;
        _txtNote.ScrollBars = ScrollBars.Vertical;
        _txtNote.Size = new Size(664, 242);
        _txtNote.TabIndex = 4;
        // 
        // _pnlNextDate
        // 
        _pnlNextDate.BackColor = Color.FromArgb(235, 242, 244);
        _pnlNextDate.Controls.Add(_dtpNextDate);
        _pnlNextDate.Controls.Add(_btnNextDate);
        _pnlNextDate.Controls.Add(_chkEnableNextDate);
        _pnlNextDate.Controls.Add(_lblLatestInfo);
        _pnlNextDate.Dock = DockStyle.Bottom;
        _pnlNextDate.Font = new Font("Tahoma", 9.2f);
        _pnlNextDate.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlNextDate.Location = new Point(0, 356);
        _pnlNextDate.Name = "pnlNextDate";
        _pnlNextDate.Padding = new Padding(10, 4, 10, 4);
        _pnlNextDate.Size = new Size(684, 60);
        _pnlNextDate.TabIndex = 2;
        // 
        // _dtpNextDate
        // 
        _dtpNextDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _dtpNextDate.BackColor = Color.FromArgb(255, 255, 255);
        _dtpNextDate.BorderStyle = BorderStyle.None;
        _dtpNextDate.Font = new Font("Tahoma", 9.2f);
        _dtpNextDate.ForeColor = Color.FromArgb(26, 46, 53);
        _dtpNextDate.Location = new Point(485, 5);
        _dtpNextDate.Mask = "0000/00/00";
        _dtpNextDate.Name = "dtpNextDate";
        _dtpNextDate.RightToLeft = RightToLeft.No;
        _dtpNextDate.Size = new Size(82, 22);
        _dtpNextDate.TabIndex = 1;
        _dtpNextDate.TextAlign = HorizontalAlignment.Center;
        // 
        // _btnNextDate
        // 
        _btnNextDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _btnNextDate.BackColor = Color.Transparent;
        _btnNextDate.BackgroundImage = Properties.Resources.Calendar24x24;
        _btnNextDate.BackgroundImageLayout = ImageLayout.None;
        _btnNextDate.FlatAppearance.BorderSize = 0;
        _btnNextDate.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnNextDate.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnNextDate.FlatStyle = FlatStyle.Flat;
        _btnNextDate.Font = new Font("Tahoma", 9.2f);
        _btnNextDate.ForeColor = Color.FromArgb(26, 46, 53);
        _btnNextDate.Location = new Point(573, 3);
        _btnNextDate.Name = "btnNextDate";
        _btnNextDate.RightToLeft = RightToLeft.No;
        _btnNextDate.Size = new Size(98, 26);
        _btnNextDate.TabIndex = 2;
        _btnNextDate.Text = "پیگیری بعدی";
        _btnNextDate.TextAlign = ContentAlignment.MiddleRight;
        _btnNextDate.UseVisualStyleBackColor = false;
        _btnNextDate.Click += OpenNextDatePicker;
        // 
        // _chkEnableNextDate
        // 
        _chkEnableNextDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _chkEnableNextDate.AutoSize = true;
        _chkEnableNextDate.BackColor = Color.Transparent;
        _chkEnableNextDate.Font = new Font("Tahoma", 9.2f);
        _chkEnableNextDate.ForeColor = Color.FromArgb(26, 46, 53);
        _chkEnableNextDate.Location = new Point(344, 3);
        _chkEnableNextDate.Name = "chkEnableNextDate";
        _chkEnableNextDate.Size = new Size(133, 26);
        _chkEnableNextDate.TabIndex = 3;
        _chkEnableNextDate.Text = "ثبت تاریخ پیگیری";
        _chkEnableNextDate.UseVisualStyleBackColor = false;
        _chkEnableNextDate.CheckedChanged += ChkEnableNextDate_CheckedChanged;
        // 
        // _lblLatestInfo
        // 
        _lblLatestInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _lblLatestInfo.BackColor = Color.Transparent;
        _lblLatestInfo.Font = new Font("Tahoma", 9.2f);
        _lblLatestInfo.ForeColor = Color.FromArgb(26, 46, 53);
        _lblLatestInfo.Location = new Point(7, 34);
        _lblLatestInfo.Name = "lblLatestInfo";
        _lblLatestInfo.RightToLeft = RightToLeft.Yes;
        _lblLatestInfo.Size = new Size(664, 24);
        _lblLatestInfo.TabIndex = 4;
        _lblLatestInfo.TextAlign = ContentAlignment.MiddleLeft;
        _lblLatestInfo.Visible = false;
        // 
        // _pnlButtons
        // 
        _pnlButtons.BackColor = Color.FromArgb(235, 242, 244);
        _pnlButtons.Controls.Add(_btnSave);
        _pnlButtons.Controls.Add(_btnCancel);
        _pnlButtons.Dock = DockStyle.Bottom;
        _pnlButtons.Font = new Font("Tahoma", 9.2f);
        _pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
        _pnlButtons.Location = new Point(0, 416);
        _pnlButtons.Name = "pnlButtons";
        _pnlButtons.Padding = new Padding(10);
        _pnlButtons.Size = new Size(684, 45);
        _pnlButtons.TabIndex = 3;
        // 
        // _btnSave
        // 
        _btnSave.BackColor = Color.FromArgb(168, 203, 216);
        _btnSave.Cursor = Cursors.Hand;
        _btnSave.FlatAppearance.BorderSize = 0;
        _btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnSave.FlatStyle = FlatStyle.Flat;
        _btnSave.Font = new Font("Tahoma", 9.2f);
        _btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        _btnSave.Location = new Point(120, 8);
        _btnSave.Name = "btnSave";
        _btnSave.Size = new Size(150, 26);
        _btnSave.TabIndex = 0;
        _btnSave.Text = "ثبت (Ctrl+Enter)";
        _btnSave.UseVisualStyleBackColor = false;
        _btnSave.Click += Save_Click;
        // 
        // _btnCancel
        // 
        _btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        _btnCancel.Cursor = Cursors.Hand;
        _btnCancel.DialogResult = DialogResult.Cancel;
        _btnCancel.FlatAppearance.BorderSize = 0;
        _btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        _btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        _btnCancel.FlatStyle = FlatStyle.Flat;
        _btnCancel.Font = new Font("Tahoma", 9.2f);
        _btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        _btnCancel.Location = new Point(13, 8);
        _btnCancel.Name = "btnCancel";
        _btnCancel.Size = new Size(100, 26);
        _btnCancel.TabIndex = 1;
        _btnCancel.Text = "انصراف";
        _btnCancel.UseVisualStyleBackColor = false;
        _btnCancel.Click += BtnCancel_Click;
        // 
        // FrmWorksheetQuickAdd
        // 
        AcceptButton = _btnSave;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        CancelButton = _btnCancel;
        ClientSize = new Size(684, 461);
        Controls.Add(_pnlBody);
        Controls.Add(_pnlNextDate);
        Controls.Add(_pnlButtons);
        Controls.Add(_pnlHeader);
        Font = new Font("Tahoma", 9f);
        MinimumFormSize = new Size(700, 500);
        MinimumSize = new Size(700, 500);
        Name = "FrmWorksheetQuickAdd";
        ShowInTaskbar = false;
        Text = "ثبت سریع فعالیت";
        KeyDown += FrmWorksheetQuickAdd_KeyDown;
        _pnlHeader.ResumeLayout(false);
        _pnlBody.ResumeLayout(false);
        _pnlBody.PerformLayout();
        _pnlNextDate.ResumeLayout(false);
        _pnlNextDate.PerformLayout();
        _pnlButtons.ResumeLayout(false);
        ResumeLayout(false);
    }
}
