/*
 * A dialog for creating, editing or viewing one check book record. The constructor stores the
 * caller's CheckBooks entity, a context factory and two mode flags. InitializeForm then applies
 * the save permission, locks fields when needed and fills the controls from the entity. The bank
 * and format selectors change BankAccountId on the entity and the pending _OrderCheckFormatId.
 * Saving validates the inputs, copies them onto that same entity, writes it through a fresh
 * context and closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ela;
using Belvivex.App.Dtos;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Chk.CheckDefinitions
{
    /// <summary>
    /// The caller gets DialogResult.OK only after SaveChangesAsync succeeds, and Cancel from the
    /// cancel button. Either way it keeps the same CheckBooks instance it passed in, with whatever
    /// this form wrote onto it.
    /// </summary>
    public class FrmCheckBook : BaseForm
    {
        #region کنترل های فرم
        /// <summary>
        /// Each database operation, the bank lookup and the save, creates its own context from this
        /// factory and disposes it at once, so no context outlives a single click.
        /// </summary>
        private IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// The entity is edited in place. BtnBankSelector_Click sets BankAccountId directly, and
        /// SaveData copies every other form value onto it.
        /// </summary>
        private CheckBooks _CheckBooks;
        /// <summary>
        /// Set once in the constructor. LoadData reads it to lock the editable inputs and hide
        /// BtnSave.
        /// </summary>
        private bool _isReadOnly;
        /// <summary>
        /// Decides Add versus Modified on save, whether UpdateVersion starts at 1 or is raised, and
        /// whether the bank fields and inserter come from the entity or from defaults.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// A null or non-positive value means no format is chosen. SetFormatCheckStatus,
        /// ValidateData and SaveData all use this same test.
        /// </summary>
        private long? _OrderCheckFormatId = null;

        private IContainer components = null;
        private TextBox TxtBankAccountName;
        private TextBox TxtDescription;
        private CheckBox chkIsActive;
        private TextBox TxtInsertServerDateTime;
        private Label lblInsertServerDateTimeH;
        private TextBox TxtInsertServerDateTimeH;
        private TextBox TxtUpdateServerDateTime;
        private Label lblUpdateServerDateTimeH;
        private TextBox TxtUpdateServerDateTimeH;
        private Button BtnSave;
        private Button btnCancel;
        private Label lblDescription;
        private Label lblInsertedBy;
        private Label lblUpdatedBy;
        private Label lblInsertServerDateTime;
        private Label lblUpdateServerDateTime;
        private TextBox TxtInsertedBy;
        private TextBox TxtUpdatedBy;
        private TextBox TxtId;
        private Label lblId;
        private TextBox TxtName;
        private Label lblName;
        private TextBox TxtFirstPageSerial;
        private Label lblFirstPageSerial;
        private TextBox TxtPagesCount;
        private Label lblPagesCount;
        private TextBox TxtBankAccountCode;
        private Button BtnBank;
        private Button BtnFormat;
        private TextBox TxtFormatCheckStatus;
        #endregion
        /// <summary>
        /// isNew and isReadOnly choose the window title and which fields can be edited. The title
        /// shows the book name except when creating.
        /// </summary>
        public FrmCheckBook(CheckBooks checkBooks, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();
            this._CheckBooks = checkBooks;
            this._dbContextFactory = dbContextFactory;
            this._isReadOnly = isReadOnly;
            this._isNew = isNew;
            // The format id is held apart from the entity, so picking a format changes nothing on
            // _CheckBooks until SaveData runs.
            _OrderCheckFormatId = _CheckBooks.CheckFormatId;

            this.Text = _isNew ?
                $"{jfo.Bmo()}" : _isReadOnly ? $"{jfo.aKC()}{checkBooks.Name}" : $"{jfo.aHv()}{checkBooks.Name}";

            // Runs last because LoadData and PopulateFormatComboBox read _isReadOnly, _isNew and
            // _CheckBooks, which must already be assigned.
            InitializeForm();
        }
        #region متدها
        private void InitializeForm()
        {
            // Permissions are applied before LoadData, so read-only mode hides BtnSave even when
            // the user holds the save permission.
            ApplyPermissions();
            LoadData();
            PopulateFormatComboBox();
        }

        private void ApplyPermissions()
        {
            // Visibility here depends only on the permission check. LoadData may hide the button
            // again in read-only mode.
            BtnSave.Visible = PermissionService.Check(jfo.aAf());
        }

        private void LoadData()
        {
            // The audit fields are locked in every mode. They are filled only from the entity or
            // the session, never from user input.
            TxtInsertServerDateTime.ReadOnly = true;
            TxtInsertServerDateTimeH.ReadOnly = true;
            TxtUpdateServerDateTime.ReadOnly = true;
            TxtUpdateServerDateTimeH.ReadOnly = true;
            TxtInsertedBy.ReadOnly = true;
            TxtUpdatedBy.ReadOnly = true;

            // In read-only mode the entity can still be changed, but only through the format
            // button, which this block leaves enabled. Nothing can be saved because BtnSave is
            // hidden.
            if (_isReadOnly)
            {
                TxtId.ReadOnly = true;
                BtnBank.Enabled = false;
                TxtBankAccountCode.ReadOnly = true;
                TxtName.ReadOnly = true;
                TxtFirstPageSerial.ReadOnly = true;
                TxtPagesCount.ReadOnly = true;
                TxtDescription.ReadOnly = true;
                chkIsActive.Enabled = false;
                BtnSave.Visible = false;
            }
        }

        /// <summary>
        /// Fills every display control from _CheckBooks and its loaded navigation properties, with
        /// no database query. It finishes by setting the format text through SetFormatCheckStatus.
        /// </summary>
        private void PopulateFormatComboBox()
        {
            // A new record shows jfo.Y() for both bank fields until an account is picked.
            var bankAccountCode = _isNew ? jfo.Y() : _CheckBooks.BankAccount?.Code ?? jfo.Y();
            var bankAccountName = _isNew ? jfo.Y() : _CheckBooks.BankAccount?.Name ?? jfo.Y();

            // For a new entity this shows whatever Id the passed object already holds, since no
            // database id exists before saving.
            TxtId.Text = _CheckBooks.Id.ToString();
            TxtBankAccountCode.Text = bankAccountCode;
            TxtBankAccountName.Text = bankAccountName;
            TxtName.Text = _CheckBooks.Name;
            TxtFirstPageSerial.Text = _CheckBooks.FrirsPageSerial.ToString();
            TxtPagesCount.Text = _CheckBooks.PagesCount.ToString();
            TxtDescription.Text = _CheckBooks.Description;
            chkIsActive.Checked = _CheckBooks.IsActive;
            // Each timestamp appears twice: once through DateTimeHelper.ToPersianDate, and once as
            // a DateTime formatted with jfo.EV().
            TxtInsertServerDateTime.Text = DateTimeHelper.ToPersianDate(_CheckBooks.InsertServerDateTime);
            // If the stored time is null, Convert.ToDateTime yields DateTime.MinValue rather than
            // throwing.
            TxtInsertServerDateTimeH.Text = Convert.ToDateTime(_CheckBooks.InsertServerDateTime)
                .ToString(jfo.EV());
            TxtUpdateServerDateTime.Text = DateTimeHelper.ToPersianDate(_CheckBooks.UpdateServerDateTime);
            TxtUpdateServerDateTimeH.Text = Convert.ToDateTime(_CheckBooks.UpdateServerDateTime)
                .ToString(jfo.EV());
            // Before a new record is saved, the inserter shown is the current session user.
            TxtInsertedBy.Text = _isNew ? Session.Current.UserName : _CheckBooks.InsertedByNavigation?.Name ?? jfo.BK();
            // Unlike the inserter, the updater always comes from the navigation property, so a new
            // record shows the jfo.BK() fallback.
            TxtUpdatedBy.Text = _CheckBooks.UpdatedByNavigation?.Name ?? jfo.BK();
            SetFormatCheckStatus();
        }

        private void SetFormatCheckStatus()
        {
            try
            {
                // A format chosen in this session is shown first, then the stored one. The text is
                // set only when the description differs from jfo.BK(). Errors are only written to
                // the console, so the box may stay empty.
                if (_OrderCheckFormatId.HasValue && _OrderCheckFormatId.Value > 0)
                {
                    var desc = AppEnumHelper.GetDescription<AppEnums.CheckFormat>(_OrderCheckFormatId.Value);
                    if (desc != jfo.BK())
                    {
                        TxtFormatCheckStatus.Text = desc;
                        return;
                    }
                }
                // An existing record with a positive stored id also writes that id back into
                // _OrderCheckFormatId, which ValidateData and SaveData later read.
                if (!_isNew && _CheckBooks.CheckFormatId > 0)
                {
                    _OrderCheckFormatId = _CheckBooks.CheckFormatId;

                    var desc = AppEnumHelper.GetDescription<AppEnums.CheckFormat>(_CheckBooks.CheckFormatId);
                    if (desc != jfo.BK())
                    {
                        TxtFormatCheckStatus.Text = desc;
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is not shown to the user or sent to AppLogger.
                Console.WriteLine(jfo.BmP() + ex.Message);
            }
        }

        /// <summary>
        /// Copies the form values and audit data onto _CheckBooks without touching the database.
        /// BtnSave_Click calls it inside the save try block, so a conversion failure is caught by
        /// the general catch there.
        /// </summary>
        private void SaveData()
        {
            // Convert.ToInt64 throws on non-numeric text. This relies on ValidateData having
            // passed first, as BtnSave_Click ensures.
            _CheckBooks.FrirsPageSerial = Convert.ToInt64(TxtFirstPageSerial.Text.Trim());
            _CheckBooks.PagesCount = Convert.ToInt64(TxtPagesCount.Text.Trim());
            _CheckBooks.Name = TxtName.Text.Trim();
            // If Text is null, Description is set to null rather than to an empty string.
            _CheckBooks.Description = TxtDescription.Text?.Trim();
            _CheckBooks.IsActive = chkIsActive.Checked;
            // A format chosen in the selector wins. With none, a new record falls back to the
            // lowest-valued format and an existing record keeps its stored id.
            if (_OrderCheckFormatId.HasValue && _OrderCheckFormatId.Value > 0)
                _CheckBooks.CheckFormatId = _OrderCheckFormatId.Value;
            else if (_isNew)
                _CheckBooks.CheckFormatId = GetDefaultFormatId();

            if (_isNew)
            {
                // On insert only InsertedBy is set from the session. UpdatedBy keeps whatever the
                // entity already held.
                _CheckBooks.InsertedBy = Session.Current.UserId;
                _CheckBooks.UpdateVersion = 1;
            }
            else
            {
                _CheckBooks.UpdatedBy = Session.Current.UserId;
                // Each edit bumps UpdateVersion by one, e.g. 3 becomes 4. A new record always
                // starts at 1.
                _CheckBooks.UpdateVersion = _CheckBooks.UpdateVersion + 1;
            }
        }

        private long GetDefaultFormatId()
        {
            // The default format is the enum item with the smallest numeric value. An enum with no
            // items throws rather than saving a zero id.
            var item = AppEnumHelper.GetEnumItems<AppEnums.CheckFormat>().OrderBy(x => Convert.ToInt32(x.Value)).FirstOrDefault();
            if (item == null)
                throw new Exception(jfo.Bmp());

            // Example: if the enum values are 2, 1 and 5, the sort gives 1, 2, 5, and 1 is
            // returned as a long.
            return Convert.ToInt64(item.Value);
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure shows one warning and returns
        /// false. The user therefore sees one message per click, and later fields are not checked
        /// until earlier ones pass.
        /// </summary>
        private bool ValidateData()
        {
            // BankAccountId is set only by the bank selector. Typing into TxtBankAccountCode does
            // not change it.
            if (_CheckBooks.BankAccountId <= 0)
            {
                // The bank check comes first, so a form with no bank and no format reports only
                // the missing bank.
                CustomMessageBox.Show(jfo.BmQ(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (!_OrderCheckFormatId.HasValue || _OrderCheckFormatId.Value <= 0)
            {
                CustomMessageBox.Show(jfo.Bmq(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The length is checked on the untrimmed text, so spaces at either end count towards
            // the 50 even though the saved name is trimmed.
            if (TxtName.Text.Length > 50)
            {
                CustomMessageBox.Show(jfo.BmR(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The text is trimmed before parsing, so " 1200 " passes as 1200, while "0", "-5" or
            // "12a" show the warning.
            if (!long.TryParse(TxtFirstPageSerial.Text.Trim(), out var firstSerial) || firstSerial <= 0)
            {
                CustomMessageBox.Show(jfo.Bmr(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Pages count is parsed as a short here but saved as a long in SaveData, so accepted
            // values run from 1 to 32767. Any larger number is rejected, even though it would fit
            // the column type.
            if (!short.TryParse(TxtPagesCount.Text.Trim(), out var pageCount) || pageCount <= 0)
            {
                CustomMessageBox.Show(jfo.BmS(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // When Text is null the lifted comparison is false, so an empty description passes.
            if (TxtDescription.Text?.Length > 200)
            {
                CustomMessageBox.Show(jfo.aHy(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
        #region رخدادها

        /// <summary>
        /// The handler returns at once while RunSafe runs the async body, which gets jfo.Bms() as
        /// its second argument. Validation, saving, the database write and closing all happen
        /// inside that body.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(async () =>
            {
                if (!ValidateData())
                    return;

                // Validation runs outside the lock, so invalid input never locks the button. The
                // lock covers only the database work.
                await ButtonHelper.RunFullLockAsync(BtnSave, async () =>
                {
                    try
                    {
                        // Runs before the context is created, so the entity already carries the
                        // new values and audit fields when it is attached.
                        SaveData();

                        // A fresh context is created for each save, so the entity is not tracked
                        // beforehand and must be Added or Updated explicitly.
                        using var dbContext = _dbContextFactory.CreateDbContext();

                        // An existing entity alone is marked as modified, so all its columns are
                        // written; loaded related entities are not attached.
                        if (_isNew)
                            dbContext.CheckBooks.Add(_CheckBooks);
                        else
                            dbContext.Entry(_CheckBooks).State = EntityState.Modified;

                        // SaveData has already written the form values into _CheckBooks. If this
                        // save fails, those changes stay on the object the caller passed in,
                        // including the raised UpdateVersion, and a retry raises it again.
                        await dbContext.SaveChangesAsync();

                        // Closing happens only after a successful write. The lambda returns true
                        // here and false from both catch blocks, and that value goes back to
                        // RunFullLockAsync.
                        DialogResult = DialogResult.OK;
                        Close();
                        return true;
                    }
                    catch (DbUpdateException ex)
                    {
                        // This maps the named database constraint to a user message and puts focus
                        // on TxtName.
                        var rules = new Belvivex.App.Utilities.Helpers.DbConstraintRule[]
                        {
                            DbConstraintRuleBuilder.For
                            (
                                message: jfo.bXp(),
                                title: jfo.bXQ(),
                                constraintName: jfo.bXq(),
                                focus: TxtName,
                                icon: MessageBoxIcon.Warning
                            )
                        };

                        // The log text joins the typed name, BankAccountId, _isNew and the entity
                        // Id with jfo separators. It helps identify which record failed.
                        var contextText =
$@"{jfo.bXR()}{TxtName.Text}{jfo.bXr()}{_CheckBooks.BankAccountId}{jfo.gN()}{jfo.bbw()}{_isNew}{jfo.Bxk()}{_CheckBooks.Id}";

                        // Database update failures go to DbExceptionHelper with the single
                        // constraint rule above. Any other exception falls through to the generic
                        // catch below.
                        DbExceptionHelper.Handle(
                            dbEx: ex,
                            rules: rules,
                            defaultMessage: null,
                            logContext: contextText
                        );

                        return false;
                    }
                    catch (Exception ex)
                    {
                        // Non-database failures, including conversion errors thrown by SaveData,
                        // show an error box with the exception message. They are also logged with
                        // the typed name.
                        CustomMessageBox.Show(jfo.BRE() + ex.Message, jfo.Fu()
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);

                        AppLogger.LogError(ex, jfo.bXR() + TxtName.Text);
                        return false;
                    }
                });

            }, jfo.Bms());

        /// <summary>
        /// Closing with Cancel does not undo changes already made to _CheckBooks. A bank picked
        /// through the selector, or values copied by a failed save, remain on the caller's object.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Loads the bank accounts each time the button is clicked, lets the user pick one, then
        /// copies its code and name into the text boxes and its Id onto the entity.
        /// </summary>
        private void BtnBankSelector_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(async () =>
            {
                // The button stays disabled while the selector is open, so a second click cannot
                // open another one. The finally block turns it back on even when the query throws.
                BtnBank.Enabled = false;
                try
                {
                    using var dbContext = _dbContextFactory.CreateDbContext();
                    // Only active bank accounts are offered for selection.
                    var orderByName = await dbContext.Set<BankAccounts>()
                        .Where(x => x.IsActive)
                        .Select(x => new elg<long, string, string>(
                            x.Id,
                            x.Name,
                            x.Code))
                        .ToListAsync();

                    // FrmSelector is typed for object, so each lambda and the selected item must
                    // be cast back to elg<long, string, string> to read Name, Id and Code.
                    var selector = new FrmSelector<object>(orderByName
                        , jfo.bXS(), y => ((elg<long, string, string>)y).Name, y => ((elg<long, string, string>)y).Id.ToString());

                    if (await selector.ShowDialogAsync() == DialogResult.OK && selector.SelectedItem != null)
                    {
                        TxtBankAccountCode.Text = ((elg<long, string, string>)selector.SelectedItem).Code;
                        TxtBankAccountName.Text = ((elg<long, string, string>)selector.SelectedItem).Name;
                        // The Id is written straight onto the entity, not into a pending field the
                        // way the format is. This is the value ValidateData checks.
                        _CheckBooks.BankAccountId = ((elg<long, string, string>)selector.SelectedItem).Id;
                        // Focus moves to the name field once a bank is picked, since the name is
                        // the next input.
                        TxtName.Focus();
                    }

                }
                finally
                {
                    BtnBank.Enabled = true;
                }
            }, jfo.BMl());
        }

        /// <summary>
        /// Offers every CheckFormat enum item in a selector and keeps the choice in
        /// _OrderCheckFormatId until SaveData copies it onto the entity.
        /// </summary>
        private void btnFormatSelect_Click(object sender, EventArgs e) =>
            EventHandlerExtensions.RunSafe(async () =>
            {
                BtnFormat.Enabled = false;

                try
                {
                    // Formats are listed from the highest numeric value down.
                    var items = AppEnumHelper.GetEnumItems<AppEnums.CheckFormat>()
                        .OrderByDescending(x => Convert.ToInt32(x.Value))
                        .Select(m => new emc<int, string, string>(Convert.ToInt32(m.Value), m.Code, m.Name))
                        .ToList();

                    // The selector shows x.Name and uses x.Code as its second lambda. It returns
                    // the chosen emc item, or null if none is chosen.
                    var selected = await SelectorService.ShowSelectorAsync(
                        items,
                        jfo.bVx(),
                        x => x.Name,
                        x => x.Code
                    );

                    // A null result means the selector was closed without a choice, so the
                    // previous format is kept.
                    if (selected != null)
                    {
                        // The box shows the selector's Name for the item, not the GetDescription
                        // text that SetFormatCheckStatus would display for the same id.
                        TxtFormatCheckStatus.Text = selected.Name;
                        // The int Id is widened to long here. Nothing reaches the entity until
                        // SaveData.
                        _OrderCheckFormatId = selected.Id;
                    }
                }
                finally
                {
                    BtnFormat.Enabled = true;
                }
            }, jfo.BmT());
        #endregion

        /// <summary>
        /// Disposes the component container when it exists, then lets the base form dispose its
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
        /// Creates and lays out every control between SuspendLayout and ResumeLayout, so layout
        /// runs once at the end. It wires the click handlers for BtnSave, btnCancel, BtnBank and
        /// BtnFormat. TxtBankAccountName and TxtFormatCheckStatus are read-only only here, because
        /// LoadData does not lock them. BtnFormat has TabStop false, so it is reached by mouse
        /// only. Every control's font family comes from jfo.aR().
        /// </summary>
        private void InitializeComponent()
        {
            TxtBankAccountName = new TextBox();
            TxtDescription = new TextBox();
            chkIsActive = new CheckBox();
            TxtInsertServerDateTime = new TextBox();
            lblInsertServerDateTimeH = new Label();
            TxtInsertServerDateTimeH = new TextBox();
            TxtUpdateServerDateTime = new TextBox();
            lblUpdateServerDateTimeH = new Label();
            TxtUpdateServerDateTimeH = new TextBox();
            BtnSave = new Button();
            btnCancel = new Button();
            lblDescription = new Label();
            lblInsertedBy = new Label();
            lblUpdatedBy = new Label();
            lblInsertServerDateTime = new Label();
            lblUpdateServerDateTime = new Label();
            TxtInsertedBy = new TextBox();
            TxtUpdatedBy = new TextBox();
            TxtId = new TextBox();
            lblId = new Label();
            TxtName = new TextBox();
            lblName = new Label();
            TxtFirstPageSerial = new TextBox();
            lblFirstPageSerial = new Label();
            TxtPagesCount = new TextBox();
            lblPagesCount = new Label();
            TxtBankAccountCode = new TextBox();
            BtnBank = new Button();
            BtnFormat = new Button();
            TxtFormatCheckStatus = new TextBox();
            SuspendLayout();
            // 
            // TxtBankAccountName
            // 
            TxtBankAccountName.BackColor = SystemColors.Control;
            TxtBankAccountName.BorderStyle = BorderStyle.None;
            TxtBankAccountName.Font = new Font(jfo.aR(), 9.5f);
            TxtBankAccountName.ForeColor = Color.FromArgb(26, 46, 53);
            TxtBankAccountName.Location = new Point(278, 47);
            TxtBankAccountName.Name = jfo.BMT();
            TxtBankAccountName.ReadOnly = true;
            TxtBankAccountName.Size = new Size(233, 22);
            TxtBankAccountName.TabIndex = 0;
            // 
            // TxtDescription
            // 
            TxtDescription.BackColor = SystemColors.Window;
            TxtDescription.BorderStyle = BorderStyle.None;
            TxtDescription.Font = new Font(jfo.aR(), 9.5f);
            TxtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            TxtDescription.Location = new Point(123, 137);
            TxtDescription.Multiline = true;
            TxtDescription.Name = jfo.aar();
            TxtDescription.ScrollBars = ScrollBars.Vertical;
            TxtDescription.Size = new Size(388, 75);
            TxtDescription.TabIndex = 5;
            // 
            // chkIsActive
            // 
            chkIsActive.AutoSize = true;
            chkIsActive.BackColor = Color.Transparent;
            chkIsActive.Font = new Font(jfo.aR(), 9.5f);
            chkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            chkIsActive.Location = new Point(134, 226);
            chkIsActive.Name = jfo.aFm();
            chkIsActive.Size = new Size(55, 20);
            chkIsActive.TabIndex = 6;
            chkIsActive.Text = jfo.aFG();
            chkIsActive.UseVisualStyleBackColor = false;
            // 
            // TxtInsertServerDateTime
            // 
            TxtInsertServerDateTime.BackColor = SystemColors.Control;
            TxtInsertServerDateTime.BorderStyle = BorderStyle.None;
            TxtInsertServerDateTime.Font = new Font(jfo.aR(), 9.5f);
            TxtInsertServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInsertServerDateTime.Location = new Point(123, 313);
            TxtInsertServerDateTime.Name = jfo.ahH();
            TxtInsertServerDateTime.ReadOnly = true;
            TxtInsertServerDateTime.Size = new Size(109, 22);
            TxtInsertServerDateTime.TabIndex = 24;
            // 
            // lblInsertServerDateTimeH
            // 
            lblInsertServerDateTimeH.AutoSize = true;
            lblInsertServerDateTimeH.BackColor = Color.Transparent;
            lblInsertServerDateTimeH.Font = new Font(jfo.aR(), 9.5f);
            lblInsertServerDateTimeH.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertServerDateTimeH.Location = new Point(342, 317);
            lblInsertServerDateTimeH.Name = jfo.ahh();
            lblInsertServerDateTimeH.Size = new Size(60, 16);
            lblInsertServerDateTimeH.TabIndex = 7;
            lblInsertServerDateTimeH.Text = jfo.ahI();
            // 
            // TxtInsertServerDateTimeH
            // 
            TxtInsertServerDateTimeH.BackColor = SystemColors.Control;
            TxtInsertServerDateTimeH.BorderStyle = BorderStyle.None;
            TxtInsertServerDateTimeH.Font = new Font(jfo.aR(), 9.5f);
            TxtInsertServerDateTimeH.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInsertServerDateTimeH.Location = new Point(402, 313);
            TxtInsertServerDateTimeH.Name = jfo.ahi();
            TxtInsertServerDateTimeH.ReadOnly = true;
            TxtInsertServerDateTimeH.Size = new Size(109, 22);
            TxtInsertServerDateTimeH.TabIndex = 25;
            // 
            // TxtUpdateServerDateTime
            // 
            TxtUpdateServerDateTime.BackColor = SystemColors.Control;
            TxtUpdateServerDateTime.BorderStyle = BorderStyle.None;
            TxtUpdateServerDateTime.Font = new Font(jfo.aR(), 9.5f);
            TxtUpdateServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdateServerDateTime.Location = new Point(123, 343);
            TxtUpdateServerDateTime.Name = jfo.ahJ();
            TxtUpdateServerDateTime.ReadOnly = true;
            TxtUpdateServerDateTime.Size = new Size(109, 22);
            TxtUpdateServerDateTime.TabIndex = 26;
            // 
            // lblUpdateServerDateTimeH
            // 
            lblUpdateServerDateTimeH.AutoSize = true;
            lblUpdateServerDateTimeH.BackColor = Color.Transparent;
            lblUpdateServerDateTimeH.Font = new Font(jfo.aR(), 9.5f);
            lblUpdateServerDateTimeH.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateServerDateTimeH.Location = new Point(307, 347);
            lblUpdateServerDateTimeH.Name = jfo.ahj();
            lblUpdateServerDateTimeH.Size = new Size(99, 16);
            lblUpdateServerDateTimeH.TabIndex = 3;
            lblUpdateServerDateTimeH.Text = jfo.ahK();
            // 
            // TxtUpdateServerDateTimeH
            // 
            TxtUpdateServerDateTimeH.BackColor = SystemColors.Control;
            TxtUpdateServerDateTimeH.BorderStyle = BorderStyle.None;
            TxtUpdateServerDateTimeH.Font = new Font(jfo.aR(), 9.5f);
            TxtUpdateServerDateTimeH.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdateServerDateTimeH.Location = new Point(402, 343);
            TxtUpdateServerDateTimeH.Name = jfo.ahk();
            TxtUpdateServerDateTimeH.ReadOnly = true;
            TxtUpdateServerDateTimeH.Size = new Size(109, 22);
            TxtUpdateServerDateTimeH.TabIndex = 27;
            // 
            // BtnSave
            // 
            BtnSave.BackColor = Color.FromArgb(127, 179, 201);
            BtnSave.FlatAppearance.BorderSize = 0;
            BtnSave.FlatStyle = FlatStyle.Flat;
            BtnSave.Font = new Font(jfo.aR(), 9.5f);
            BtnSave.ForeColor = Color.FromArgb(26, 46, 53);
            BtnSave.Location = new Point(345, 376);
            BtnSave.Name = jfo.lU();
            BtnSave.Size = new Size(80, 30);
            BtnSave.TabIndex = 7;
            BtnSave.Text = jfo.aFK();
            BtnSave.UseVisualStyleBackColor = false;
            BtnSave.Click += BtnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font(jfo.aR(), 9.5f);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(431, 376);
            btnCancel.Name = jfo.Xh();
            btnCancel.Size = new Size(80, 30);
            btnCancel.TabIndex = 8;
            btnCancel.Text = jfo.aFj();
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font(jfo.aR(), 9.5f);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(61, 140);
            lblDescription.Name = jfo.ahM();
            lblDescription.Size = new Size(61, 16);
            lblDescription.TabIndex = 17;
            lblDescription.Text = jfo.ww();
            // 
            // lblInsertedBy
            // 
            lblInsertedBy.AutoSize = true;
            lblInsertedBy.BackColor = Color.Transparent;
            lblInsertedBy.Font = new Font(jfo.aR(), 9.5f);
            lblInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertedBy.Location = new Point(44, 255);
            lblInsertedBy.Name = jfo.ahm();
            lblInsertedBy.Size = new Size(79, 16);
            lblInsertedBy.TabIndex = 13;
            lblInsertedBy.Text = jfo.aig();
            // 
            // lblUpdatedBy
            // 
            lblUpdatedBy.AutoSize = true;
            lblUpdatedBy.BackColor = Color.Transparent;
            lblUpdatedBy.Font = new Font(jfo.aR(), 9.5f);
            lblUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdatedBy.Location = new Point(20, 285);
            lblUpdatedBy.Name = jfo.ahn();
            lblUpdatedBy.Size = new Size(106, 16);
            lblUpdatedBy.TabIndex = 11;
            lblUpdatedBy.Text = jfo.ahO();
            // 
            // lblInsertServerDateTime
            // 
            lblInsertServerDateTime.AutoSize = true;
            lblInsertServerDateTime.BackColor = Color.Transparent;
            lblInsertServerDateTime.Font = new Font(jfo.aR(), 9.5f);
            lblInsertServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblInsertServerDateTime.Location = new Point(61, 317);
            lblInsertServerDateTime.Name = jfo.aho();
            lblInsertServerDateTime.Size = new Size(61, 16);
            lblInsertServerDateTime.TabIndex = 9;
            lblInsertServerDateTime.Text = jfo.ahP();
            // 
            // lblUpdateServerDateTime
            // 
            lblUpdateServerDateTime.AutoSize = true;
            lblUpdateServerDateTime.BackColor = Color.Transparent;
            lblUpdateServerDateTime.Font = new Font(jfo.aR(), 9.5f);
            lblUpdateServerDateTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblUpdateServerDateTime.Location = new Point(26, 347);
            lblUpdateServerDateTime.Name = jfo.ahp();
            lblUpdateServerDateTime.Size = new Size(100, 16);
            lblUpdateServerDateTime.TabIndex = 5;
            lblUpdateServerDateTime.Text = jfo.ahQ();
            // 
            // TxtInsertedBy
            // 
            TxtInsertedBy.BackColor = SystemColors.Control;
            TxtInsertedBy.BorderStyle = BorderStyle.None;
            TxtInsertedBy.Font = new Font(jfo.aR(), 9.5f);
            TxtInsertedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtInsertedBy.Location = new Point(123, 252);
            TxtInsertedBy.Name = jfo.ahq();
            TxtInsertedBy.ReadOnly = true;
            TxtInsertedBy.Size = new Size(388, 22);
            TxtInsertedBy.TabIndex = 22;
            // 
            // TxtUpdatedBy
            // 
            TxtUpdatedBy.BackColor = SystemColors.Control;
            TxtUpdatedBy.BorderStyle = BorderStyle.None;
            TxtUpdatedBy.Font = new Font(jfo.aR(), 9.5f);
            TxtUpdatedBy.ForeColor = Color.FromArgb(26, 46, 53);
            TxtUpdatedBy.Location = new Point(123, 282);
            TxtUpdatedBy.Name = jfo.ahR();
            TxtUpdatedBy.ReadOnly = true;
            TxtUpdatedBy.Size = new Size(388, 22);
            TxtUpdatedBy.TabIndex = 23;
            // 
            // TxtId
            // 
            TxtId.BackColor = SystemColors.Control;
            TxtId.BorderStyle = BorderStyle.None;
            TxtId.Font = new Font(jfo.aR(), 9.5f);
            TxtId.ForeColor = Color.FromArgb(26, 46, 53);
            TxtId.Location = new Point(444, 17);
            TxtId.Name = jfo.ahr();
            TxtId.ReadOnly = true;
            TxtId.Size = new Size(67, 22);
            TxtId.TabIndex = 20;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.BackColor = Color.Transparent;
            lblId.Font = new Font(jfo.aR(), 9.5f);
            lblId.ForeColor = Color.FromArgb(26, 46, 53);
            lblId.Location = new Point(386, 20);
            lblId.Name = jfo.ahS();
            lblId.Size = new Size(54, 16);
            lblId.TabIndex = 21;
            lblId.Text = jfo.ahs();
            // 
            // TxtName
            // 
            TxtName.BackColor = SystemColors.Window;
            TxtName.BorderStyle = BorderStyle.None;
            TxtName.Font = new Font(jfo.aR(), 9.5f);
            TxtName.ForeColor = Color.FromArgb(26, 46, 53);
            TxtName.Location = new Point(123, 77);
            TxtName.Name = jfo.ahf();
            TxtName.Size = new Size(388, 22);
            TxtName.TabIndex = 2;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font(jfo.aR(), 9.5f);
            lblName.ForeColor = Color.FromArgb(26, 46, 53);
            lblName.Location = new Point(33, 80);
            lblName.Name = jfo.rq();
            lblName.Size = new Size(89, 16);
            lblName.TabIndex = 29;
            lblName.Text = jfo.Bmt();
            // 
            // TxtFirstPageSerial
            // 
            TxtFirstPageSerial.BackColor = SystemColors.Window;
            TxtFirstPageSerial.BorderStyle = BorderStyle.None;
            TxtFirstPageSerial.Font = new Font(jfo.aR(), 9.5f);
            TxtFirstPageSerial.ForeColor = Color.FromArgb(26, 46, 53);
            TxtFirstPageSerial.Location = new Point(123, 107);
            TxtFirstPageSerial.Name = jfo.BmU();
            TxtFirstPageSerial.Size = new Size(120, 22);
            TxtFirstPageSerial.TabIndex = 3;
            // 
            // lblFirstPageSerial
            // 
            lblFirstPageSerial.AutoSize = true;
            lblFirstPageSerial.BackColor = Color.Transparent;
            lblFirstPageSerial.Font = new Font(jfo.aR(), 9.5f);
            lblFirstPageSerial.ForeColor = Color.FromArgb(26, 46, 53);
            lblFirstPageSerial.Location = new Point(19, 111);
            lblFirstPageSerial.Name = jfo.rr();
            lblFirstPageSerial.Size = new Size(103, 16);
            lblFirstPageSerial.TabIndex = 31;
            lblFirstPageSerial.Text = jfo.Bmu();
            // 
            // TxtPagesCount
            // 
            TxtPagesCount.BackColor = SystemColors.Window;
            TxtPagesCount.BorderStyle = BorderStyle.None;
            TxtPagesCount.Font = new Font(jfo.aR(), 9.5f);
            TxtPagesCount.ForeColor = Color.FromArgb(26, 46, 53);
            TxtPagesCount.Location = new Point(391, 107);
            TxtPagesCount.Name = jfo.BmV();
            TxtPagesCount.Size = new Size(120, 22);
            TxtPagesCount.TabIndex = 4;
            // 
            // lblPagesCount
            // 
            lblPagesCount.AutoSize = true;
            lblPagesCount.BackColor = Color.Transparent;
            lblPagesCount.Font = new Font(jfo.aR(), 9.5f);
            lblPagesCount.ForeColor = Color.FromArgb(26, 46, 53);
            lblPagesCount.Location = new Point(245, 111);
            lblPagesCount.Name = jfo.wp();
            lblPagesCount.Size = new Size(148, 16);
            lblPagesCount.TabIndex = 33;
            lblPagesCount.Text = jfo.Bmv();
            // 
            // TxtBankAccountCode
            // 
            TxtBankAccountCode.BackColor = SystemColors.Window;
            TxtBankAccountCode.BorderStyle = BorderStyle.None;
            TxtBankAccountCode.Font = new Font(jfo.aR(), 9.5f);
            TxtBankAccountCode.ForeColor = Color.FromArgb(26, 46, 53);
            TxtBankAccountCode.Location = new Point(123, 47);
            TxtBankAccountCode.Name = jfo.BMs();
            TxtBankAccountCode.Size = new Size(149, 22);
            TxtBankAccountCode.TabIndex = 1;
            // 
            // BtnBank
            // 
            BtnBank.BackColor = Color.Transparent;
            BtnBank.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnBank.BackgroundImageLayout = ImageLayout.None;
            BtnBank.FlatAppearance.BorderSize = 0;
            BtnBank.FlatStyle = FlatStyle.Flat;
            BtnBank.Font = new Font(jfo.aR(), 9.5f);
            BtnBank.ForeColor = Color.FromArgb(26, 46, 53);
            BtnBank.Location = new Point(7, 44);
            BtnBank.Name = jfo.BmW();
            BtnBank.RightToLeft = RightToLeft.No;
            BtnBank.Size = new Size(110, 28);
            BtnBank.TabIndex = 0;
            BtnBank.Text = jfo.aPb();
            BtnBank.TextAlign = ContentAlignment.MiddleRight;
            BtnBank.UseVisualStyleBackColor = false;
            BtnBank.Click += BtnBankSelector_Click;
            // 
            // BtnFormat
            // 
            BtnFormat.BackColor = Color.Transparent;
            BtnFormat.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnFormat.BackgroundImageLayout = ImageLayout.None;
            BtnFormat.FlatAppearance.BorderSize = 0;
            BtnFormat.FlatStyle = FlatStyle.Flat;
            BtnFormat.Font = new Font(jfo.aR(), 9.5f);
            BtnFormat.ForeColor = Color.FromArgb(26, 46, 53);
            BtnFormat.Location = new Point(19, 15);
            BtnFormat.Margin = new Padding(0);
            BtnFormat.Name = jfo.Bkp();
            BtnFormat.RightToLeft = RightToLeft.No;
            BtnFormat.Size = new Size(97, 27);
            BtnFormat.TabIndex = 299;
            BtnFormat.TabStop = false;
            BtnFormat.Text = jfo.BkQ();
            BtnFormat.TextAlign = ContentAlignment.MiddleRight;
            BtnFormat.TextImageRelation = TextImageRelation.TextBeforeImage;
            BtnFormat.UseVisualStyleBackColor = false;
            BtnFormat.Click += btnFormatSelect_Click;
            // 
            // TxtFormatCheckStatus
            // 
            TxtFormatCheckStatus.BackColor = SystemColors.Control;
            TxtFormatCheckStatus.BorderStyle = BorderStyle.None;
            TxtFormatCheckStatus.Font = new Font(jfo.aR(), 9.5f);
            TxtFormatCheckStatus.ForeColor = Color.FromArgb(26, 46, 53);
            TxtFormatCheckStatus.Location = new Point(123, 17);
            TxtFormatCheckStatus.Margin = new Padding(2, 0, 2, 0);
            TxtFormatCheckStatus.MaxLength = 255;
            TxtFormatCheckStatus.Name = jfo.Bko();
            TxtFormatCheckStatus.ReadOnly = true;
            TxtFormatCheckStatus.Size = new Size(208, 22);
            TxtFormatCheckStatus.TabIndex = 300;
            // 
            // FrmCheckBook
            // 
            AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(528, 418);
            Controls.Add(BtnFormat);
            Controls.Add(TxtFormatCheckStatus);
            Controls.Add(BtnBank);
            Controls.Add(TxtBankAccountCode);
            Controls.Add(TxtPagesCount);
            Controls.Add(lblPagesCount);
            Controls.Add(TxtFirstPageSerial);
            Controls.Add(lblFirstPageSerial);
            Controls.Add(lblName);
            Controls.Add(TxtUpdatedBy);
            Controls.Add(TxtInsertedBy);
            Controls.Add(btnCancel);
            Controls.Add(BtnSave);
            Controls.Add(TxtUpdateServerDateTimeH);
            Controls.Add(lblUpdateServerDateTimeH);
            Controls.Add(TxtUpdateServerDateTime);
            Controls.Add(lblUpdateServerDateTime);
            Controls.Add(TxtInsertServerDateTimeH);
            Controls.Add(lblInsertServerDateTimeH);
            Controls.Add(TxtInsertServerDateTime);
            Controls.Add(lblInsertServerDateTime);
            Controls.Add(lblUpdatedBy);
            Controls.Add(lblInsertedBy);
            Controls.Add(chkIsActive);
            Controls.Add(TxtDescription);
            Controls.Add(lblDescription);
            Controls.Add(TxtBankAccountName);
            Controls.Add(TxtId);
            Controls.Add(lblId);
            Controls.Add(TxtName);
            Font = new Font(jfo.aR(), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = jfo.Bmw();
            StartPosition = FormStartPosition.CenterParent;
            Text = jfo.BMy();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
