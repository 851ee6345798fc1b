/*
 * Runs a dialog that creates, edits or only displays one project account. The constructor stores
 * the entity, the context factory and the two mode flags, then OnLoad sets up budget formatting,
 * applies the permission and read-only rules, and copies the entity into the controls. Saving goes
 * from BTOk_Click to SaveAsync, which runs ValidateInput (including a duplicate-code query scoped
 * to the session's company). Under a button lock, SaveToDatabaseAsync then copies the controls
 * back into the same entity through SaveRecord and adds or updates it in a fresh context inside a
 * transaction. The wizard button fills the project type from the distinct types already stored for
 * the company.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Session = Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    public partial class FrmProjectAccount : BaseForm
    {
        /// <summary>
        /// Each database step (the duplicate-code query, the save, the project-type lookup) creates
        /// its own short-lived context from this factory and disposes it when that step ends.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _contextFactory;
        /// <summary>
        /// The entity shown in the form; SaveRecord writes the control values straight into this
        /// instance, so the caller's object carries them once a save has started.
        /// </summary>
        private readonly ProjectAccounts _projectAccounts;
        /// <summary>
        /// Chooses Add or Update when saving, which audit fields SaveRecord sets, whether the
        /// duplicate check always runs, and who is shown as creator.
        /// </summary>
        private readonly bool _isNew;
        /// <summary>
        /// Only ever locks controls; nothing in the form unlocks them again once SetSecurity has
        /// applied this flag.
        /// </summary>
        private readonly bool _isReadOnly;

        private System.ComponentModel.IContainer components = null;
        private TextBox TxtDescription;
        private CheckBox chkIsActive;
        private TextBox TxtInDate;
        private Label lblInTime;
        private TextBox TxtInTime;
        private TextBox TxtUpDate;
        private Label lblUpTime;
        private TextBox TxtUpTime;
        private Button BTOk;
        private Button BTCancel;
        private Label lblDescription;
        private Label lblCreatedBy;
        private Label lblModifiedBy;
        private Label lblInDate;
        private Label lblUpDate;
        private TextBox TxtCreatedBy;
        private TextBox TxtModifiedBy;
        private TextBox TxtId;
        private Label lblId;
        private TextBox TxtName;
        private Label lblName;
        private TextBox TxtCode;
        private Label lblNameEnglish;
        private TextBox TxtNameEnglish;
        private TextBox TxtProjectType;
        private Button BTOkPg;
        private CustomTabControl tabControl;
        private TabPage tabPageMain;
        private Label lblBudget;
        private TextBox TxtBudget;
        private TabPage tabPageLog;
        private Button btnEndDate;
        private MaskedTextBox TxtEndDate;
        private Button btnStartDate;
        private MaskedTextBox TxtStartDate;
        private Panel panelButtons;

        /// <summary>
        /// Both flags default to false, so a two-argument call opens an existing record for
        /// editing; projectAccounts must not be null because FillRecord reads it in every mode.
        /// </summary>
        public FrmProjectAccount(ProjectAccounts projectAccounts, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            // Must come first so that every control exists before the caption and OnLoad write to
            // them.
            InitializeComponent();
            _projectAccounts = projectAccounts;
            _contextFactory = dbContextFactory;
            _isReadOnly = isReadOnly;
            _isNew = isNew;
            
            // A new record takes priority over read-only when choosing the caption, so isNew with
            // isReadOnly still reads as a new account.
            Text = _isNew ? "حساب پروژه جدید" : _isReadOnly 
                ? "مشاهده حساب پروژه " + projectAccounts.Name 
                : " در حال ویرایش حساب پروژه " + projectAccounts.Name;
            
            // Runs only after all four fields are assigned, because FillRecord reads
            // _projectAccounts and SetSecurity reads _isReadOnly.
            OnLoad();
        }

        /// <summary>
        /// Called directly from the constructor rather than from a Load event, so the controls are
        /// filled and locked before the form is first shown.
        /// </summary>
        private void OnLoad()
        {
            // Attached before FillRecord writes the stored budget into TxtBudget.
            ThreeDigitFormatter.EnableThreeDigitGrouping(TxtBudget);
            SetupControls();
            // Must follow SetupControls: in read-only mode it hides BTOk even when the Edit
            // permission made it visible, and swapping the order would let the permission check
            // show it again.
            SetSecurity();
            FillRecord();
        }

        /// <summary>
        /// The Edit permission decides BTOk visibility in every mode, so a user without it cannot
        /// save a new record either.
        /// </summary>
        private void SetupControls()
        {
            BTOk.Visible = PermissionService.Check(AppPermissions.Permissions.Edit);
        }

        /// <summary>
        /// Locks controls according to the mode; BTCancel is never touched, so it always remains as
        /// a way to leave the dialog.
        /// </summary>
        private void SetSecurity()
        {
            // Audit fields stay read-only in every mode, since SaveRecord alone sets their values.
            TxtInDate.ReadOnly = true;
            TxtInTime.ReadOnly = true;
            TxtUpDate.ReadOnly = true;
            TxtUpTime.ReadOnly = true;
            TxtCreatedBy.ReadOnly = true;
            TxtModifiedBy.ReadOnly = true;

            // Every control whose value SaveRecord reads is locked here, so nothing entered in
            // read-only mode can reach the entity.
            if (_isReadOnly)
            {
                TxtId.ReadOnly = true;
                TxtProjectType.ReadOnly = true;
                TxtCode.ReadOnly = true;
                TxtName.ReadOnly = true;
                TxtNameEnglish.ReadOnly = true;
                TxtDescription.ReadOnly = true;
                TxtStartDate.ReadOnly = true;
                TxtEndDate.ReadOnly = true;
                TxtBudget.ReadOnly = true;
                chkIsActive.Enabled = false;
                // The project type button is disabled as well, so read-only mode offers no way to
                // change the type.
                BTOkPg.Enabled = false;
                BTOk.Visible = false;
            }
        }

        /// <summary>
        /// Copies the entity into the controls; null strings become empty text, so later Trim calls
        /// and length checks never meet null.
        /// </summary>
        private void FillRecord()
        {
            // Shows whatever Id the entity holds, including the Id of a new entity that has not
            // been saved.
            TxtId.Text = _projectAccounts.Id.ToString();
            TxtCode.Text = _projectAccounts.Code ?? "";
            TxtName.Text = _projectAccounts.Name ?? "";
            TxtNameEnglish.Text = _projectAccounts.NameEnglish ?? "";
            TxtProjectType.Text = _projectAccounts.ProjectType ?? "";
            // Dates are shown as Persian calendar strings produced by DateTimeHelper, to suit the
            // 0000/00/00 mask on the date boxes.
            TxtStartDate.Text = DateTimeHelper.ToPersianDate(_projectAccounts.StartDate);
            TxtEndDate.Text = DateTimeHelper.ToPersianDate(_projectAccounts.EndDate);
            // A null budget is shown as "0", so editing an old record without a budget still
            // passes the required check.
            TxtBudget.Text = _projectAccounts.Budget?.ToString() ?? "0";
            TxtDescription.Text = _projectAccounts.Description ?? "";
            chkIsActive.Checked = _projectAccounts.IsActive;

            // A record never saved leaves these boxes empty rather than showing a default date.
            if (_projectAccounts.InsertServerDateTime != null)
            {
                TxtInDate.Text = DateTimeHelper.ToPersianDate(_projectAccounts.InsertServerDateTime);
                // "HH:mm" is a 24-hour format, so a row inserted at 2:05 in the afternoon shows
                // 14:05.
                TxtInTime.Text = _projectAccounts.InsertServerDateTime?.ToString("HH:mm");
            }

            if (_projectAccounts.UpdateServerDateTime != null)
            {
                TxtUpDate.Text = DateTimeHelper.ToPersianDate(_projectAccounts.UpdateServerDateTime);
                TxtUpTime.Text = _projectAccounts.UpdateServerDateTime?.ToString("HH:mm");
            }

            // A new record has no InsertedByNavigation yet, so the current session user is shown
            // as its creator; existing records fall back to "-".
            TxtCreatedBy.Text = _isNew ? Session.Current.UserName : _projectAccounts.InsertedByNavigation?.Name ?? "-";
            // Falls back to "-" whenever UpdatedByNavigation is null, which covers new records and
            // entities loaded without that navigation.
            TxtModifiedBy.Text = _projectAccounts.UpdatedByNavigation?.Name ?? "-";
        }

        /// <summary>
        /// Only copies control values into the entity and sets audit data; it does no database work
        /// itself, and the caller adds or updates the entity afterwards.
        /// </summary>
        private void SaveRecord()
        {
            // Called only after ValidateInput passes, so the conversions below receive text that
            // has already been checked.
            _projectAccounts.Code = TxtCode.Text?.Trim();
            // Trim is called without a null check because a WinForms TextBox returns an empty
            // string rather than null for its Text.
            _projectAccounts.Name = TxtName.Text.Trim();
            _projectAccounts.NameEnglish = TxtNameEnglish.Text.Trim();
            _projectAccounts.Description = TxtDescription.Text?.Trim();
            _projectAccounts.IsActive = chkIsActive.Checked;
            // The masks keep prompt and literals, so the helper receives the full slashed text,
            // for example 1402/05/01, and not the digits alone.
            _projectAccounts.StartDate = DateTimeHelper.ToGregorianDate(TxtStartDate.Text);
            _projectAccounts.EndDate = DateTimeHelper.ToGregorianDate(TxtEndDate.Text);
            // Convert.ToDecimal and the decimal.TryParse in ValidateInput both use the current
            // culture and number style, so any text that passed validation converts here the same
            // way.
            _projectAccounts.Budget = string.IsNullOrWhiteSpace(TxtBudget.Text) ? 0 : Convert.ToDecimal(TxtBudget.Text) ;
            _projectAccounts.ProjectType = TxtProjectType.Text?.Trim();
            // Set on every save, so an edited record takes the CompanyId of the current session.
            _projectAccounts.CompanyId = Session.Current.CompanyId;
            // One timestamp shared by whichever audit field is set, taken from the local clock.
            var now = DateTime.Now;
            
            // New rows start at version 1 with a fresh UniqueId; each edit adds one, so a record
            // at version 3 is saved as 4.
            if (_isNew)
            {
                _projectAccounts.InsertedBy = Session.Current.UserId;
                _projectAccounts.InsertServerDateTime = now;
                _projectAccounts.UpdateVersion = 1;
                _projectAccounts.UniqueId = Guid.NewGuid();
            }
            else
            {
                // The insert fields are left alone on edits, so the creator and insert time stay
                // as they were first stored.
                _projectAccounts.UpdatedBy = Session.Current.UserId;
                _projectAccounts.UpdateServerDateTime = now;
                _projectAccounts.UpdateVersion += 1;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows a warning and
        /// focuses the offending control.
        /// </summary>
        private bool ValidateInput()
        {
            // Trimming happens before the blank check, so a code of only spaces becomes "" and is
            // reported as missing.
            var programCode = TxtCode.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(programCode))
            {
                CustomMessageBox.Show("کد الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtCode.Focus();
                return false;
            }
            // The limit applies to the trimmed code, so surrounding spaces do not count.
            if (programCode.Length > 20)
            {
                CustomMessageBox.Show("کد باید حداکثر 20 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtCode.Focus();
                return false;
            }
            
            // Here _projectAccounts.Code still holds the stored value because SaveRecord has not
            // run yet, so an unchanged code skips the database query.
            if (_isNew || _projectAccounts.Code != programCode)
            {
              // The context exists only for this duplicate query and is disposed when the if block
              // ends.
              using var db = _contextFactory.CreateDbContext();
              
                // The record's own Id is excluded so that editing a row does not count as a
                // duplicate of itself.
                if (db.ProjectAccounts.Any(p => p.CompanyId == Session.Current.CompanyId && p.Code == programCode && p.Id != _projectAccounts.Id ))
                {
                    CustomMessageBox.Show("کد حساب قبلا ثبت شده است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TxtCode.Focus();
                    return false;
                }
            }

            // The title is trimmed before both checks, so a 102-character entry with one leading
            // and one trailing space passes the 100-character limit.
            var title = TxtName.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(title))
            {
                CustomMessageBox.Show("عنوان الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtName.Focus();
                return false;
            }
            if (title.Length > 100)
            {
                CustomMessageBox.Show("عنوان باید حداکثر 100 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtName.Focus();
                return false;
            }

            var titleEn = TxtNameEnglish.Text?.Trim() ?? "";
            // The English title is optional; only its length is limited.
            if (!string.IsNullOrWhiteSpace(titleEn) && titleEn.Length > 100)
            {
                CustomMessageBox.Show("عنوان انگلیسی باید حداکثر 100 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtNameEnglish.Focus();
                return false;
            }

            var budget = TxtBudget.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(budget))
            {
                CustomMessageBox.Show("نوع الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtBudget.Focus();
                return false;
            }
            // With no explicit culture or style, decimal.TryParse accepts group separators; under
            // a culture that groups with commas, "1,500,000" gives 1500000.
            if (!decimal.TryParse(budget, out var value))
            {
                CustomMessageBox.Show("بودجه باید یک عدد معتبر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtBudget.Focus();
                return false;
            }

            // Zero is accepted; only negative budgets are refused.
            if(value < 0)
            {
                CustomMessageBox.Show("بودجه نباید منفی باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtBudget.Focus();
                return false;
            }

            // This text is passed on to the Persian date parser, which supplies sDate for the
            // ordering check further down.
            var startDate = TxtStartDate.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(startDate))
            {
                CustomMessageBox.Show("تاریخ شروع الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtStartDate.Focus();
                return false;
            }

            // The parsed value is kept so that the two dates are compared as dates rather than as
            // strings.
            if (!DateTimeHelper.TryParsePersianDateToGregorian(startDate, out var sDate))
            {
                CustomMessageBox.Show("تاریخ شروع نامعتبر است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtStartDate.Focus();
                return false;
            }
            
            var endDate = TxtEndDate.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(endDate))
            {
                CustomMessageBox.Show("تاریخ پایان الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtEndDate.Focus();
                return false;
            }

            if (!DateTimeHelper.TryParsePersianDateToGregorian(endDate, out var eDate))
            {
                CustomMessageBox.Show("تاریخ پایان نامعتبر است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtEndDate.Focus();
                return false;
            }

            // An end date on the same day as the start is allowed.
            if (eDate < sDate)
            {
                CustomMessageBox.Show("تاریخ پایان نباید قبل از تاریخ شروع باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtEndDate.Focus();
                return false;
            }
            
            // Project type is required and limited to 50 characters after trimming; it can be
            // typed in or filled by the wizard button.
            var projectType = TxtProjectType.Text?.Trim() ?? "";
            if (string.IsNullOrWhiteSpace(projectType))
            {
                CustomMessageBox.Show("نوع پروژه الزامی است.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtProjectType.Focus();
                return false;
            }

            if (projectType.Length > 50)
            {
                CustomMessageBox.Show("نوع پروژه باید حداکثر 50 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtProjectType.Focus();
                return false;
            }

            // Description is optional but may hold at most 200 characters after trimming.
            if ((TxtDescription.Text?.Trim() ?? "").Length > 200)
            {
                CustomMessageBox.Show("توضیحات باید حداکثر 200 کاراکتر باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                TxtDescription.Focus();
                return false;
            }

            // Reached only when every check has passed; SaveAsync goes on to the database save
            // only after this returns true.
            return true;
        }

        /// <summary>
        /// Hands SaveAsync to EventHandlerExtensions.RunSafe along with an error caption, which
        /// keeps this event handler synchronous.
        /// </summary>
        private void BTOk_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => SaveAsync(), "خطا در ذخیره اطلاعات");
        }

        /// <summary>
        /// Returns without touching the database or the button lock when validation fails, and the
        /// focus stays on the control that failed.
        /// </summary>
        private async Task SaveAsync()
        {
            if (!ValidateInput())
                return;

            // Validation runs before the lock, so only the database save happens while BTOk is
            // locked.
            await ButtonHelper.RunFullLockAsync(BTOk, async () => await SaveToDatabaseAsync());
        }

        /// <summary>
        /// Returns true only after the commit has succeeded and the dialog has closed; every
        /// failure path rolls back, reports the error and returns false, leaving the dialog open.
        /// </summary>
        private async Task<bool> SaveToDatabaseAsync()
        {
            // A fresh context per save; the entity came from outside it, so for edits Update
            // attaches it and marks every property modified, writing all columns.
            using var db = _contextFactory.CreateDbContext();
            // The transaction wraps the single SaveChangesAsync call, so the commit and the
            // rollback in the catch blocks decide the result together.
            await using var dbTransaction = await db.Database.BeginTransactionAsync();
            
            try
            {
                // Inside the try so that a conversion error while copying the inputs is caught and
                // rolled back like a database error.
                SaveRecord();

                // Add inserts the new row; Update makes the context save the whole detached entity
                // as an update keyed by its Id.
                if (_isNew)
                    db.ProjectAccounts.Add(_projectAccounts);
                else
                    db.ProjectAccounts.Update(_projectAccounts);

                // The unique index on CompanyId and Code can still reject the row here if another
                // save used the code after validation.
                await db.SaveChangesAsync();
                await dbTransaction.CommitAsync();

                // Success is reported and the dialog closed only after the commit, so
                // DialogResult.OK means the row is stored.
                CustomMessageBox.Show("اطلاعات با موفقیت ذخیره شد.", "موفقیت", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                // Closing here ends the dialog with the OK result set just before, which the
                // caller can read.
                Close();
                
                return true;
            }
            catch (DbUpdateException ex)
            {
                // Rolled back before any message is shown, so the transaction is finished before
                // the user answers the dialog.
                await dbTransaction.RollbackAsync();
                
                // Each rule links an index name or message fragment to a user message, caption,
                // control to focus (null for none) and icon; extraContext adds identifying values.
                DbExceptionHelper.Handle(
                    ex,
                    rules: [
                    DbConstraintRuleBuilder.For(
                        "IX_ProjectAccounts_CompanyId_Code",
                        "کد وارد شده قبلاً در این شرکت ثبت شده است.",
                        "خطای تکراری بودن کد",
                        TxtCode,
                        MessageBoxIcon.Warning),
                    DbConstraintRuleBuilder.For(
                        "String or binary data would be truncated",
                        "یکی از فیلدهای ورودی بیشتر از مقدار مجاز کاراکتر ذخیره میشود. لطفا محتوای فیلدهای را چک کنید.",
                        "خطای طول اطلاعات",
                        null,
                        MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(
                        "Input string was not in a correct format",
                        "فرمت یکی از فیلد های ورودی نادرست است",
                        "خطای فرمت اطلاعات",
                        null,
                        MessageBoxIcon.Error),
                    DbConstraintRuleBuilder.For(
                        "The conversion of a nvarchar value to a data type numeric resulted in an overflow",
                        "خطا در فرمت اطلاعات عددی؛ ورودی عددی بیش از حد مجاز محاسباتی است",
                        "خطای فرمت اطلاعات",
                        null,
                        MessageBoxIcon.Error)
                        ],
                    logContext: $"Code={TxtCode.Text}, Name={TxtName.Text}, CompanyId={Session.Current.CompanyId}, IsNew={_isNew}, Id={_projectAccounts.Id}");

                // The dialog stays open after the handled database error, so the user can correct
                // the focused control and save again.
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure shows the raw exception message and logs it together with the
                // entered code.
                await dbTransaction.RollbackAsync();
                
                CustomMessageBox.Show("خطا در ذخیره اطلاعات: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The log entry includes the code as it currently appears in the text box.
                AppLogger.LogError(ex, "خطا در ذخیره حساب پروژه: " + TxtCode.Text);
                return false;
            }
        }

        /// <summary>
        /// Offers the project types already used by this company's projects and puts the chosen
        /// one into TxtProjectType. Returns false when none is chosen.
        /// </summary>
        private async Task<bool> RunProjectWizardAsync()
        {
            using var db = _contextFactory.CreateDbContext();
            // The filter, Distinct and the query all run in the database, so each type used by the
            // company is returned once and nulls and empty strings are left out.
            var types = await db.ProjectAccounts
                .Where(p => p.CompanyId == Session.Current.CompanyId && p.ProjectType != null && p.ProjectType != "")
                .Select(p => p.ProjectType)
                .Distinct()
                .ToListAsync();

            // With no stored types the user is told to type the value directly; the box is made
            // editable and the method returns false without opening a selector.
            if (types.Count == 0)
            {
                CustomMessageBox.Show("هنوز نوع پروژه‌ای ثبت نشده است؛ نوع پروژه را در همین کادر بنویسید.", "نوع پروژه", MessageBoxButtons.OK, MessageBoxIcon.Information);
                TxtProjectType.ReadOnly = false;
                TxtProjectType.Focus();
                return false;
            }

            // Each type string serves as both display text and value; a null or empty result means
            // nothing was chosen, and the text box is left unchanged.
            var selected = await Belvivex.App.Forms.Common.Selector.SelectorService.ShowSelectorAsync(types, "نوع پروژه", t => t, t => t);
            if (string.IsNullOrEmpty(selected))
                return false;

            TxtProjectType.Text = selected;
            return true;
        }

        /// <summary>
        /// Closes without saving; the entity is not changed because SaveRecord runs only during a
        /// save.
        /// </summary>
        private void BTCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BTOkPg_Click(object sender, EventArgs e)
        {
          // Locks BTOkPg while RunProjectWizardAsync runs.
          EventHandlerExtensions.RunSafe<bool>(() => ButtonHelper.RunSingleLockAsync(BTOkPg, RunProjectWizardAsync), "خطا در ذخیره مرحله حساب");
        }

        private void btnStartDate_Click(object sender, EventArgs e)
        {
           // The picker starts from the current text and writes the chosen date back into the
           // masked box.
           FrmPersianDatePicker.ShowDatePicker(TxtStartDate, txtId => 
           { 
              TxtStartDate.Text = txtId; 
           }, this, belowControl:true, padding:10, initialDate: TxtStartDate.Text);
        }

        private void btnEndDate_Click(object sender, EventArgs e)
        {
            // Works the same way as the start-date picker: it opens under TxtEndDate, starts from
            // its current text and writes the chosen date back into it.
            FrmPersianDatePicker.ShowDatePicker(TxtEndDate, txtId =>
            {
                TxtEndDate.Text = txtId;
            }, this, belowControl: true, padding: 10, initialDate: TxtEndDate.Text);
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base form release the
        /// controls.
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
        /// Builds the layout. The main tab holds the editable fields, the log tab holds the audit
        /// boxes, and the docked bottom panel holds Save and Cancel. The click handlers are
        /// attached here, and TxtCode, TxtId and the audit boxes are created read-only.
        /// </summary>
        private void InitializeComponent()
        {
            TxtDescription = new TextBox();
            chkIsActive = new CheckBox();
            TxtInDate = new TextBox();
            lblInTime = new Label();
            TxtInTime = new TextBox();
            TxtUpDate = new TextBox();
            lblUpTime = new Label();
            TxtUpTime = new TextBox();
            BTOk = new Button();
            BTCancel = new Button();
            lblDescription = new Label();
            lblCreatedBy = new Label();
            lblModifiedBy = new Label();
            lblInDate = new Label();
            lblUpDate = new Label();
            TxtCreatedBy = new TextBox();
            TxtModifiedBy = new TextBox();
            TxtId = new TextBox();
            lblId = new Label();
            TxtName = new TextBox();
            lblName = new Label();
            TxtCode = new TextBox();
            lblNameEnglish = new Label();
            TxtNameEnglish = new TextBox();
            TxtProjectType = new TextBox();
            BTOkPg = new Button();
            tabControl = new CustomTabControl();
            tabPageMain = new TabPage();
            btnEndDate = new Button();
            TxtEndDate = new MaskedTextBox();
            btnStartDate = new Button();
            TxtStartDate = new MaskedTextBox();
            lblBudget = new Label();
            TxtBudget = new TextBox();
            tabPageLog = new TabPage();
            panelButtons = new Panel();
            tabControl.SuspendLayout();
            tabPageMain.SuspendLayout();
            tabPageLog.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // TxtDescription
            // 
            TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            TxtDescription.BackColor = SystemColors.Window;
            TxtDescription.BorderStyle = BorderStyle.None;
            TxtDescription.Font = new Font("Tahoma", 9.5F);
            TxtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            TxtDescription.Location = new Point(28, 213);
            TxtDescription.Multiline = true;
            TxtDescription.Name = "TxtDescription";
            TxtDescription.Size = new Size(397, 100);
            TxtDescription.TabIndex = 5;
            // 
            // chkIsActive
            // 
            chkIsActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font("Tahoma", 9.5F);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(53, 182);
            chkIsActive.Name = "chkIsActive";
            chkIsActive.Size = new Size(55, 20);
            chkIsActive.TabIndex = 6;
            chkIsActive.Text = "فعال";
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // TxtInDate
            // 
            TxtInDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtInDate.BackColor = SystemColors.Control;
            TxtInDate.BorderStyle = BorderStyle.None;
            TxtInDate.Font = new Font("Tahoma", 9.5F);
            TxtInDate.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInDate.Location = new Point(312, 79);
            TxtInDate.Margin = new Padding(3, 0, 3, 0);
            TxtInDate.Name = "TxtInDate";
            TxtInDate.ReadOnly = true;
            TxtInDate.Size = new Size(109, 22);
            TxtInDate.TabIndex = 24;
            // 
            // lblInTime
            // 
            lblInTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInTime.AutoSize = true;
            lblInTime.BackColor = Color.Transparent;
            lblInTime.Font = new Font("Tahoma", 9.5F);
            lblInTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblInTime.Location = new Point(152, 82);
            lblInTime.Name = "lblInTime";
            lblInTime.RightToLeft = RightToLeft.No;
            lblInTime.Size = new Size(55, 16);
            lblInTime.TabIndex = 7;
            lblInTime.Text = "ساعت ایجاد:";
            // 
            // TxtInTime
            // 
            TxtInTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtInTime.BackColor = SystemColors.Control;
            TxtInTime.BorderStyle = BorderStyle.None;
            TxtInTime.Font = new Font("Tahoma", 9.5F);
            TxtInTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInTime.Location = new Point(25, 79);
            TxtInTime.Margin = new Padding(3, 0, 3, 0);
            TxtInTime.Name = "TxtInTime";
            TxtInTime.ReadOnly = true;
            TxtInTime.Size = new Size(109, 22);
            TxtInTime.TabIndex = 25;
            // 
            // TxtUpDate
            // 
            TxtUpDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtUpDate.BackColor = SystemColors.Control;
            TxtUpDate.BorderStyle = BorderStyle.None;
            TxtUpDate.Font = new Font("Tahoma", 9.5F);
            TxtUpDate.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpDate.Location = new Point(312, 113);
            TxtUpDate.Margin = new Padding(3, 0, 3, 0);
            TxtUpDate.Name = "TxtUpDate";
            TxtUpDate.ReadOnly = true;
            TxtUpDate.Size = new Size(109, 22);
            TxtUpDate.TabIndex = 26;
            // 
            // lblUpTime
            // 
            lblUpTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpTime.AutoSize = true;
            lblUpTime.BackColor = Color.Transparent;
            lblUpTime.Font = new Font("Tahoma", 9.5F);
            lblUpTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpTime.Location = new Point(144, 116);
            lblUpTime.Name = "lblUpTime";
            lblUpTime.RightToLeft = RightToLeft.No;
            lblUpTime.Size = new Size(65, 16);
            lblUpTime.TabIndex = 3;
            lblUpTime.Text = "آخرین ویرایش:";
            // 
            // TxtUpTime
            // 
            TxtUpTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtUpTime.BackColor = SystemColors.Control;
            TxtUpTime.BorderStyle = BorderStyle.None;
            TxtUpTime.Font = new Font("Tahoma", 9.5F);
            TxtUpTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpTime.Location = new Point(25, 113);
            TxtUpTime.Margin = new Padding(3, 0, 3, 0);
            TxtUpTime.Name = "TxtUpTime";
            TxtUpTime.ReadOnly = true;
            TxtUpTime.Size = new Size(109, 22);
            TxtUpTime.TabIndex = 27;
            // 
            // BTOk
            // 
            BTOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTOk.BackColor = Color.FromArgb(127, 179, 201);
            BTOk.FlatAppearance.BorderSize = 0;
            BTOk.FlatStyle = FlatStyle.Flat;
            BTOk.Font = new Font("Tahoma", 9.5F);
            BTOk.ForeColor = Color.FromArgb(26, 46, 53);
            BTOk.Location = new Point(116, 6);
            BTOk.Name = "BTOk";
            BTOk.Size = new Size(80, 30);
            BTOk.TabIndex = 7;
            BTOk.Text = "ذخیره";
            BTOk.UseVisualStyleBackColor = false;
            BTOk.Click += BTOk_Click;
            // 
            // BTCancel
            // 
            BTCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTCancel.BackColor = Color.FromArgb(127, 179, 201);
            BTCancel.FlatAppearance.BorderSize = 0;
            BTCancel.FlatStyle = FlatStyle.Flat;
            BTCancel.Font = new Font("Tahoma", 9.5F);
            BTCancel.ForeColor = Color.FromArgb(26, 46, 53);
            BTCancel.Location = new Point(30, 6);
            BTCancel.Name = "BTCancel";
            BTCancel.Size = new Size(80, 30);
            BTCancel.TabIndex = 8;
            BTCancel.Text = "انصراف";
            BTCancel.UseVisualStyleBackColor = false;
            BTCancel.Click += BTCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Tahoma", 9.5F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(430, 213);
            lblDescription.Name = "lblDescription";
            lblDescription.RightToLeft = RightToLeft.No;
            lblDescription.Size = new Size(56, 16);
            lblDescription.TabIndex = 17;
            lblDescription.Text = "توضیحات:";
            lblDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblCreatedBy
            // 
            lblCreatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCreatedBy.AutoSize = true;
            lblCreatedBy.BackColor = Color.Transparent;
            lblCreatedBy.Font = new Font("Tahoma", 9.5F);
            lblCreatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblCreatedBy.Location = new Point(429, 12);
            lblCreatedBy.Name = "lblCreatedBy";
            lblCreatedBy.RightToLeft = RightToLeft.No;
            lblCreatedBy.Size = new Size(74, 16);
            lblCreatedBy.TabIndex = 13;
            lblCreatedBy.Text = "ایجاد کننده:";
            lblCreatedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblModifiedBy
            // 
            lblModifiedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblModifiedBy.AutoSize = true;
            lblModifiedBy.BackColor = Color.Transparent;
            lblModifiedBy.Font = new Font("Tahoma", 9.5F);
            lblModifiedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblModifiedBy.Location = new Point(429, 45);
            lblModifiedBy.Name = "lblModifiedBy";
            lblModifiedBy.RightToLeft = RightToLeft.No;
            lblModifiedBy.Size = new Size(65, 16);
            lblModifiedBy.TabIndex = 11;
            lblModifiedBy.Text = "آخرین ویرایش:";
            lblModifiedBy.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblInDate
            // 
            lblInDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblInDate.AutoSize = true;
            lblInDate.BackColor = Color.Transparent;
            lblInDate.Font = new Font("Tahoma", 9.5F);
            lblInDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblInDate.Location = new Point(427, 82);
            lblInDate.Name = "lblInDate";
            lblInDate.RightToLeft = RightToLeft.No;
            lblInDate.Size = new Size(56, 16);
            lblInDate.TabIndex = 9;
            lblInDate.Text = "تاریخ ایجاد:";
            lblInDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUpDate
            // 
            lblUpDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblUpDate.AutoSize = true;
            lblUpDate.BackColor = Color.Transparent;
            lblUpDate.Font = new Font("Tahoma", 9.5F);
            lblUpDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpDate.Location = new Point(427, 116);
            lblUpDate.Name = "lblUpDate";
            lblUpDate.RightToLeft = RightToLeft.No;
            lblUpDate.Size = new Size(65, 16);
            lblUpDate.TabIndex = 5;
            lblUpDate.Text = "آخرین ویرایش:";
            lblUpDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtCreatedBy
            // 
            TxtCreatedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtCreatedBy.BackColor = SystemColors.Control;
            TxtCreatedBy.BorderStyle = BorderStyle.None;
            TxtCreatedBy.Font = new Font("Tahoma", 9.5F);
            TxtCreatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtCreatedBy.Location = new Point(25, 12);
            TxtCreatedBy.Margin = new Padding(3, 0, 3, 0);
            TxtCreatedBy.Name = "TxtCreatedBy";
            TxtCreatedBy.ReadOnly = true;
            TxtCreatedBy.Size = new Size(396, 22);
            TxtCreatedBy.TabIndex = 22;
            // 
            // TxtModifiedBy
            // 
            TxtModifiedBy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtModifiedBy.BackColor = SystemColors.Control;
            TxtModifiedBy.BorderStyle = BorderStyle.None;
            TxtModifiedBy.Font = new Font("Tahoma", 9.5F);
            TxtModifiedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtModifiedBy.Location = new Point(25, 45);
            TxtModifiedBy.Margin = new Padding(3, 0, 3, 0);
            TxtModifiedBy.Name = "TxtModifiedBy";
            TxtModifiedBy.ReadOnly = true;
            TxtModifiedBy.Size = new Size(396, 22);
            TxtModifiedBy.TabIndex = 23;
            // 
            // TxtId
            // 
            TxtId.BackColor = SystemColors.Control;
            TxtId.BorderStyle = BorderStyle.None;
            TxtId.Font = new Font("Tahoma", 9.5F);
            TxtId.ForeColor = Color.FromArgb(26, 46, 53);
            TxtId.Location = new Point(345, 14);
            TxtId.Margin = new Padding(3, 0, 3, 0);
            TxtId.Name = "TxtId";
            TxtId.ReadOnly = true;
            TxtId.Size = new Size(79, 22);
            TxtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font("Tahoma", 9.5F);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(430, 14);
            lblId.Name = "lblId";
            lblId.RightToLeft = RightToLeft.No;
            lblId.Size = new Size(49, 16);
            lblId.TabIndex = 21;
            lblId.Text = "شناسه:";
            lblId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtName
            // 
            TxtName.BackColor = SystemColors.Window;
            TxtName.BorderStyle = BorderStyle.None;
            TxtName.Font = new Font("Tahoma", 9.5F);
            TxtName.ForeColor = Color.FromArgb(26, 46, 53);
            TxtName.Location = new Point(28, 78);
            TxtName.Margin = new Padding(3, 0, 3, 0);
            TxtName.Name = "TxtName";
            TxtName.Size = new Size(314, 22);
            TxtName.TabIndex = 2;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Tahoma", 9.5F);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(430, 80);
            lblName.Name = "lblName";
            lblName.RightToLeft = RightToLeft.No;
            lblName.Size = new Size(65, 16);
            lblName.TabIndex = 29;
            lblName.Text = "کد و عنوان:";
            lblName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtCode
            // 
            TxtCode.BackColor = SystemColors.Control;
            TxtCode.BorderStyle = BorderStyle.None;
            TxtCode.Font = new Font("Tahoma", 9.5F);
            TxtCode.ForeColor = Color.FromArgb(26, 46, 53);
            TxtCode.Location = new Point(347, 80);
            TxtCode.Margin = new Padding(3, 0, 3, 0);
            TxtCode.Name = "TxtCode";
            TxtCode.ReadOnly = true;
            TxtCode.Size = new Size(79, 22);
            TxtCode.TabIndex = 0;
            // 
            // lblNameEnglish
            // 
            lblNameEnglish.AutoSize = true;
            lblNameEnglish.BackColor = Color.Transparent;
            lblNameEnglish.Font = new Font("Tahoma", 9.5F);
            lblNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
            lblNameEnglish.Location = new Point(430, 113);
            lblNameEnglish.Name = "lblNameEnglish";
            lblNameEnglish.RightToLeft = RightToLeft.No;
            lblNameEnglish.Size = new Size(78, 16);
            lblNameEnglish.TabIndex = 36;
            lblNameEnglish.Text = "عنوان انگلیسی:";
            lblNameEnglish.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtNameEnglish
            // 
            TxtNameEnglish.BackColor = SystemColors.Window;
            TxtNameEnglish.BorderStyle = BorderStyle.None;
            TxtNameEnglish.Font = new Font("Tahoma", 9.5F);
            TxtNameEnglish.ForeColor = Color.FromArgb(26, 46, 53);
            TxtNameEnglish.Location = new Point(28, 113);
            TxtNameEnglish.Margin = new Padding(3, 0, 3, 0);
            TxtNameEnglish.Name = "TxtNameEnglish";
            TxtNameEnglish.RightToLeft = RightToLeft.No;
            TxtNameEnglish.Size = new Size(396, 22);
            TxtNameEnglish.TabIndex = 4;
            // 
            // TxtProjectType
            // 
            TxtProjectType.BackColor = SystemColors.Window;
            TxtProjectType.BorderStyle = BorderStyle.None;
            TxtProjectType.Font = new Font("Tahoma", 9.5F);
            TxtProjectType.ForeColor = Color.FromArgb(26, 46, 53);
            TxtProjectType.Location = new Point(28, 47);
            TxtProjectType.Margin = new Padding(3, 0, 3, 0);
            TxtProjectType.Name = "TxtProjectType";
            TxtProjectType.Size = new Size(396, 22);
            TxtProjectType.TabIndex = 1;
            // 
            // BTOkPg
            // 
            BTOkPg.BackColor = Color.Transparent;
            BTOkPg.BackgroundImage = Properties.Resources.Wizard24x24;
            BTOkPg.BackgroundImageLayout = ImageLayout.None;
            BTOkPg.FlatAppearance.BorderSize = 0;
            BTOkPg.FlatStyle = FlatStyle.Flat;
            BTOkPg.Font = new Font("Tahoma", 9.5F);
            BTOkPg.ForeColor = Color.FromArgb(26, 46, 53);
            BTOkPg.Location = new Point(430, 45);
            BTOkPg.Name = "BTOkPg";
            BTOkPg.RightToLeft = RightToLeft.No;
            BTOkPg.Size = new Size(102, 25);
            BTOkPg.TabIndex = 0;
            BTOkPg.Text = "نوع پروژه:";
            BTOkPg.TextAlign = ContentAlignment.MiddleRight;
            BTOkPg.UseVisualStyleBackColor = false;
            BTOkPg.Click += BTOkPg_Click;
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageMain);
            tabControl.Controls.Add(tabPageLog);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Font = new Font("Tahoma", 9.5F);
            tabControl.ForeColor = Color.FromArgb(26, 46, 53);
            tabControl.Location = new Point(0, 0);
            tabControl.Name = "tabControl";
            tabControl.RightToLeftLayout = true;
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(556, 368);
            tabControl.TabIndex = 41;
            // 
            // tabPageMain
            // 
            tabPageMain.BackColor = Color.FromArgb(232, 240, 242);
            tabPageMain.Controls.Add(btnEndDate);
            tabPageMain.Controls.Add(TxtEndDate);
            tabPageMain.Controls.Add(btnStartDate);
            tabPageMain.Controls.Add(TxtStartDate);
            tabPageMain.Controls.Add(lblBudget);
            tabPageMain.Controls.Add(TxtBudget);
            tabPageMain.Controls.Add(TxtProjectType);
            tabPageMain.Controls.Add(TxtName);
            tabPageMain.Controls.Add(chkIsActive);
            tabPageMain.Controls.Add(TxtDescription);
            tabPageMain.Controls.Add(lblDescription);
            tabPageMain.Controls.Add(lblId);
            tabPageMain.Controls.Add(TxtId);
            tabPageMain.Controls.Add(lblName);
            tabPageMain.Controls.Add(TxtCode);
            tabPageMain.Controls.Add(BTOkPg);
            tabPageMain.Controls.Add(TxtNameEnglish);
            tabPageMain.Controls.Add(lblNameEnglish);
            tabPageMain.Font = new Font("Tahoma", 9.5F);
            tabPageMain.ForeColor = Color.FromArgb(26, 46, 53);
            tabPageMain.Location = new Point(4, 25);
            tabPageMain.Name = "tabPageMain";
            tabPageMain.Padding = new Padding(3);
            tabPageMain.Size = new Size(548, 339);
            tabPageMain.TabIndex = 0;
            tabPageMain.Text = "اطلاعات اصلی";
            // 
            // btnEndDate
            // 
            btnEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEndDate.BackColor = Color.Transparent;
            btnEndDate.BackgroundImage = Properties.Resources.Calendar24x24;
            btnEndDate.BackgroundImageLayout = ImageLayout.None;
            btnEndDate.FlatAppearance.BorderSize = 0;
            btnEndDate.FlatStyle = FlatStyle.Flat;
            btnEndDate.Font = new Font("Tahoma", 9.5F);
            btnEndDate.ForeColor = Color.FromArgb(26, 46, 53);
            btnEndDate.ImageAlign = ContentAlignment.TopCenter;
            btnEndDate.Location = new Point(111, 146);
            btnEndDate.Margin = new Padding(0);
            btnEndDate.Name = "btnEndDate";
            btnEndDate.RightToLeft = RightToLeft.No;
            btnEndDate.Size = new Size(102, 25);
            btnEndDate.TabIndex = 258;
            btnEndDate.Text = "تاریخ پایان:";
            btnEndDate.TextAlign = ContentAlignment.MiddleRight;
            btnEndDate.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnEndDate.UseVisualStyleBackColor = false;
            btnEndDate.Click += btnEndDate_Click;
            // 
            // TxtEndDate
            // 
            TxtEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TxtEndDate.BackColor = SystemColors.Window;
            TxtEndDate.BorderStyle = BorderStyle.None;
            TxtEndDate.Font = new Font("Tahoma", 9.5F);
            TxtEndDate.ForeColor = Color.FromArgb(26, 46, 53);
            TxtEndDate.Location = new Point(28, 147);
            TxtEndDate.Mask = "0000/00/00";
            TxtEndDate.Name = "TxtEndDate";
            TxtEndDate.RightToLeft = RightToLeft.No;
            TxtEndDate.Size = new Size(80, 22);
            TxtEndDate.TabIndex = 257;
            TxtEndDate.TextAlign = HorizontalAlignment.Center;
            TxtEndDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // btnStartDate
            // 
            btnStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnStartDate.BackColor = Color.Transparent;
            btnStartDate.BackgroundImage = Properties.Resources.Calendar24x24;
            btnStartDate.BackgroundImageLayout = ImageLayout.None;
            btnStartDate.FlatAppearance.BorderSize = 0;
            btnStartDate.FlatStyle = FlatStyle.Flat;
            btnStartDate.Font = new Font("Tahoma", 9.5F);
            btnStartDate.ForeColor = Color.FromArgb(26, 46, 53);
            btnStartDate.ImageAlign = ContentAlignment.TopCenter;
            btnStartDate.Location = new Point(430, 146);
            btnStartDate.Margin = new Padding(0);
            btnStartDate.Name = "btnStartDate";
            btnStartDate.RightToLeft = RightToLeft.No;
            btnStartDate.Size = new Size(102, 25);
            btnStartDate.TabIndex = 256;
            btnStartDate.Text = "تاریخ شروع:";
            btnStartDate.TextAlign = ContentAlignment.MiddleRight;
            btnStartDate.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnStartDate.UseVisualStyleBackColor = false;
            btnStartDate.Click += btnStartDate_Click;
            // 
            // TxtStartDate
            // 
            TxtStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TxtStartDate.BackColor = SystemColors.Window;
            TxtStartDate.BorderStyle = BorderStyle.None;
            TxtStartDate.Font = new Font("Tahoma", 9.5F);
            TxtStartDate.ForeColor = Color.FromArgb(26, 46, 53);
            TxtStartDate.Location = new Point(343, 147);
            TxtStartDate.Mask = "0000/00/00";
            TxtStartDate.Name = "TxtStartDate";
            TxtStartDate.RightToLeft = RightToLeft.No;
            TxtStartDate.Size = new Size(80, 22);
            TxtStartDate.TabIndex = 255;
            TxtStartDate.TextAlign = HorizontalAlignment.Center;
            TxtStartDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // lblBudget
            // 
            lblBudget.AutoSize = true;
            lblBudget.BackColor = Color.Transparent;
            lblBudget.Font = new Font("Tahoma", 9.5F);
            lblBudget.ForeColor = Color.FromArgb(26, 46, 53);
            lblBudget.Location = new Point(430, 180);
            lblBudget.Name = "lblBudget";
            lblBudget.RightToLeft = RightToLeft.No;
            lblBudget.Size = new Size(68, 16);
            lblBudget.TabIndex = 42;
            lblBudget.Text = "بودجه:";
            lblBudget.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TxtBudget
            // 
            TxtBudget.BackColor = SystemColors.Window;
            TxtBudget.BorderStyle = BorderStyle.None;
            TxtBudget.Font = new Font("Tahoma", 9.5F);
            TxtBudget.ForeColor = Color.FromArgb(26, 46, 53);
            TxtBudget.Location = new Point(268, 180);
            TxtBudget.Margin = new Padding(3, 0, 3, 0);
            TxtBudget.Name = "TxtBudget";
            TxtBudget.RightToLeft = RightToLeft.No;
            TxtBudget.Size = new Size(156, 22);
            TxtBudget.TabIndex = 41;
            TxtBudget.TextAlign = HorizontalAlignment.Right;
            // 
            // tabPageLog
            // 
            tabPageLog.BackColor = Color.FromArgb(232, 240, 242);
            tabPageLog.Controls.Add(TxtInTime);
            tabPageLog.Controls.Add(lblCreatedBy);
            tabPageLog.Controls.Add(lblModifiedBy);
            tabPageLog.Controls.Add(lblInDate);
            tabPageLog.Controls.Add(TxtInDate);
            tabPageLog.Controls.Add(lblInTime);
            tabPageLog.Controls.Add(lblUpDate);
            tabPageLog.Controls.Add(TxtUpDate);
            tabPageLog.Controls.Add(lblUpTime);
            tabPageLog.Controls.Add(TxtUpTime);
            tabPageLog.Controls.Add(TxtCreatedBy);
            tabPageLog.Controls.Add(TxtModifiedBy);
            tabPageLog.Font = new Font("Tahoma", 9.5F);
            tabPageLog.ForeColor = Color.FromArgb(26, 46, 53);
            tabPageLog.Location = new Point(4, 25);
            tabPageLog.Name = "tabPageLog";
            tabPageLog.Padding = new Padding(3);
            tabPageLog.Size = new Size(564, 339);
            tabPageLog.TabIndex = 1;
            tabPageLog.Text = "اطلاعات ثبت";
            // 
            // panelButtons
            // 
            panelButtons.BackColor = Color.FromArgb(232, 240, 242);
            panelButtons.Controls.Add(BTCancel);
            panelButtons.Controls.Add(BTOk);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Font = new Font("Tahoma", 9.5F);
            panelButtons.ForeColor = Color.FromArgb(26, 46, 53);
            panelButtons.Location = new Point(0, 368);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new Size(556, 42);
            panelButtons.TabIndex = 42;
            // 
            // FrmProjectAccount
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(556, 410);
            Controls.Add(tabControl);
            Controls.Add(panelButtons);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProjectAccount";
            Text = "حساب پروژه";
            tabControl.ResumeLayout(false);
            tabPageMain.ResumeLayout(false);
            tabPageMain.PerformLayout();
            tabPageLog.ResumeLayout(false);
            tabPageLog.PerformLayout();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
