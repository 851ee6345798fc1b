/*
 * Shows one user account in a dialog for creating, editing or viewing it, and writes the result
 * and its role assignments to the database. On Load the controls are filled from the passed
 * AccessUser, and every role is listed with the user's current roles checked. On the register
 * button, ValidateForm runs first; only if it passes does SaveChangesAsync insert or update the
 * user, hash any entered password with BCrypt, and then replace the role rows through
 * SaveUserRolesAsync on the same context. While typing, PasswordHasParts scores the password and
 * writes its findings to the strength label; ValidateForm reuses the same rules silently.
 */
using BCrypt.Net;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.sec
{
    /// <summary>
    /// فرم جزئیات و ثبت/ویرایش کاربران
    /// </summary>
    public partial class FrmUser : BaseForm
    {
        /// <summary>
        /// Each load or save creates its own short-lived DBContext from this factory and disposes
        /// it when done.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _contextFactory;
        /// <summary>
        /// Supplies the initial field values and, when editing, the Id of the row to update. For a
        /// new user only its field values are shown.
        /// </summary>
        private readonly AccessUser _user;
        /// <summary>
        /// When true, the title, role pre-selection, password requirement and save branch all
        /// switch to the insert path. This flag is checked before _readOnly when the title is
        /// built.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _readOnly;
        /// <summary>
        /// Toggled by BtnShowPassword_Click; it starts false to match the designer's '*'
        /// PasswordChar on both password boxes.
        /// </summary>
        private bool _isPasswordVisible = false;

        public FrmUser(AccessUser accessUser, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
        {
            InitializeComponent();

            _user = accessUser;
            _contextFactory = dbContextFactory;
            _isNew = isNew;
            _readOnly = isReadOnly;
            // New wins over read-only: with both flags set, the title reads as a new-user form.
            // The other two titles append the user's Name.
            Text = _isNew ? "➕  ثبت کاربر جدید" : _readOnly ? "👁️‍  جزئیات کاربر: " + _user.Name : "✏️  ویرایش کاربر: " + _user.Name;

            // The data loads and the password handlers are wired only when the form loads, not
            // when it is constructed.
            Load += (sender, e) =>
            {
                // Both loaders are passed to RunSafe with a Persian caption; user fields and roles
                // are loaded as independent calls.
                EventHandlerExtensions.RunSafe(() => LoadUserDataAsync(), "بارگیری اطلاعات کاربر");
                EventHandlerExtensions.RunSafe(() => LoadRolesDataAsync(), "بارگیری نقش‌های کاربر");
                // The designer gives both status labels placeholder text; they start empty until
                // the first keystroke in a password box.
                lblPasswordRemained.Text = string.Empty;
                lblPasswordConfirmRemained.Text = string.Empty;

                // One handler serves both boxes, because either edit can change both the strength
                // message and the match message.
                txtPassword.TextChanged += TxtPassword_TextChanged;
                txtPasswordConfirm.TextChanged += TxtPassword_TextChanged;
                btnShowPassword.Click += BtnShowPassword_Click;
            };
        }

        //
        #region Load Data
        //

        private async Task LoadUserDataAsync()
        {
            // Copies the stored values into the controls; the Id is shown as text in a box the
            // designer already makes read-only.
            txtId.Text = _user.Id.ToString();
            txtName.Text = _user.Name;
            txtUsername.Text = _user.Username;
            txtComment.Text = _user.Notes;
            chkIsAdmin.Checked = _user.IsAdmin;
            chkIsActive.Checked = _user.IsActive;

            // رمز عبور را هرگز مقداردهی نمی‌کنیم
            txtPassword.Text = string.Empty;
            txtPasswordConfirm.Text = string.Empty;

            // Only in edit mode do the placeholders say "new password", because a blank password
            // there keeps the stored hash (see SaveChangesAsync).
            if (!_isNew && !_readOnly)
            {
                txtPassword.PlaceholderText = "رمز عبور جدید";
                txtPasswordConfirm.PlaceholderText = "تکرار رمز عبور جدید";
            }
            
            ApplyStatus();
            // The method does no real asynchronous work; this await only gives it the Task shape
            // that RunSafe receives.
            await Task.CompletedTask;
        }

        private void ApplyStatus()
        {
            // Outside read-only mode nothing changes, so the designer's editable state stays in
            // force.
            if (_readOnly)
            {
                txtId.ReadOnly = true;
                txtName.ReadOnly = true;
                txtUsername.ReadOnly = true;
                txtPassword.ReadOnly = true;
                txtPasswordConfirm.ReadOnly = true;
                txtComment.ReadOnly = true;
                chkIsActive.Enabled = false;
                chkIsAdmin.Enabled = false;
                chkListBoxRoles.Enabled = false;
                // Hiding the register button is what keeps BtnSave_Click from ever running in view
                // mode.
                btnReg.Visible = false;
            }
        }

        private async Task LoadRolesDataAsync()
        {
            await using var dbContext = _contextFactory.CreateDbContext();
            // Roles are read without tracking, since they are only displayed and later read back
            // for their Id.
            var roles = await dbContext.AccessRole.AsNoTracking().OrderBy(s => s.Name).ToListAsync();
            // A new user has no rows yet, so an empty array leaves every role unchecked; otherwise
            // the RoleIds linked to this user are loaded.
            int[] assigned = _isNew ? Array.Empty<int>() :
                       await dbContext.AccessUserRole.Where(s => s.UserId == _user.Id).Select(s => s.RoleId).ToArrayAsync();
            chkListBoxRoles.Items.Clear();
            foreach (var role in roles)
            {
                // The AccessRole object itself is the item, and it is checked when its Id is among
                // the assigned ones; SaveUserRolesAsync later casts the checked items back to
                // AccessRole.
                chkListBoxRoles.Items.Add(role, assigned.Contains(role.Id));
            }
            // DisplayMember makes each item show the role's Name instead of the object's ToString.
            chkListBoxRoles.DisplayMember = "Name";
            chkListBoxRoles.ValueMember = "Id";
        }

        //
        #endregion Load Data
        //

        //
        #region Events
        //

        /// <summary>
        /// ذخیره تغییرات
        /// </summary>
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            // اعتبارسنجی فقط در زمان کلیک روی دکمه و تعیین پیغام خطا مناسب
            if (!ValidateForm())
            {
                // The first failing rule has already shown its own warning, so the dialog stays
                // open for correction.
                return;
            }

            EventHandlerExtensions.RunSafe(() => SaveChangesAsync(), "ذخیره اطلاعات کاربر");
            // DialogResult OK is what the caller of ShowDialog sees for a save; Cancel uses
            // DialogResult.Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task SaveChangesAsync()
        {
            await using var dbContext = _contextFactory.CreateDbContext();

            // Stays null when the password box is blank or whitespace, which means "leave the
            // stored hash unchanged" in the edit branch.
            string? hashedPassword = null;
            if (!string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                // BCrypt with work factor 12, so hashing costs 2^12 rounds; the salt is generated
                // inside the hash and stored with it.
                hashedPassword = BCrypt.Net.BCrypt.HashPassword(txtPassword.Text, 12, false);
            }

            long userId;
            if (_isNew)
            {
                var user = new AccessUser
                {
                    Name = txtName.Text,
                    Username = txtUsername.Text,
                    PasswordHash = hashedPassword,
                    IsActive = chkIsActive.Checked,
                    IsAdmin = chkIsAdmin.Checked,
                    Notes = txtComment.Text,
                    CreatedDate = DateTime.Now
                };
                dbContext.AccessUser.Add(user);
                // Saved before roles are written, because the Id generated for the new row is read
                // back from the entity below and used as UserId on every role row.
                await dbContext.SaveChangesAsync();
                userId = user.Id;
            }
            else
            {
                // The edit path reloads the row by Id into this context, so only tracked changes
                // to that row are written.
                var user = await dbContext.AccessUser.FirstOrDefaultAsync(s => s.Id == _user.Id);
                // If the row no longer exists an Exception is thrown before any role rows are
                // touched.
                if (user == null) throw new Exception("کاربر مورد نظر یافت نشد!");

                user.Name = txtName.Text;
                user.Username = txtUsername.Text;
                user.IsActive = chkIsActive.Checked;
                user.IsAdmin = chkIsAdmin.Checked;
                user.Notes = txtComment.Text;
                // A blank password keeps the old hash; ModifiedDate is set only inside this
                // branch, when a new hash is stored.
                if (hashedPassword != null)
                {
                    user.PasswordHash = hashedPassword;
                    user.ModifiedDate = DateTime.Now;
                }

                await dbContext.SaveChangesAsync();
                userId = user.Id;
            }

            // Narrowed to int because SaveUserRolesAsync takes an int user id.
            await SaveUserRolesAsync(dbContext, (int)userId);
        }

        /// <summary>
        /// Replaces the whole role set instead of diffing it: every existing link for the user is
        /// removed, and one row is added per checked role. Removals and additions go out in the
        /// single SaveChangesAsync below. With nothing checked, the user ends with no roles.
        /// </summary>
        private async Task SaveUserRolesAsync(DBContext dbContext, int userId)
        {
            // نقش‌های قبلی را حذف و اضافه کن
            dbContext.AccessUserRole.RemoveRange(
                dbContext.AccessUserRole.Where(s => s.UserId == userId)
            );
            // The Cast relies on LoadRolesDataAsync having added AccessRole objects as items.
            foreach (var role in chkListBoxRoles.CheckedItems.Cast<AccessRole>())
            {
                dbContext.AccessUserRole.Add(new AccessUserRole
                {
                    UserId = userId,
                    RoleId = role.Id,
                    CreatedDate = DateTime.Now
                });
            }
            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, each with its own warning.
        /// Order: username present and at most 50 characters, name present, password rules, then
        /// comment at most 200 characters.
        /// </summary>
        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtUsername.Text))
            {
                CustomMessageBox.Show("نام کاربری نمی‌تواند خالی باشد.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (txtUsername.Text.Length > 50)
            {
                CustomMessageBox.Show("نام کاربری نمی تواند بیشتر از 50 کاراکتر بشد.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                CustomMessageBox.Show("نام و نام خانوادگی نمی‌تواند خالی باشد.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Whitespace-only input counts as no password, the same test SaveChangesAsync uses to
            // decide whether to hash.
            bool passwordMustChange = !string.IsNullOrWhiteSpace(txtPassword.Text);
            // اگر جدید باشد و رمز ندارد
            if (_isNew && !passwordMustChange)
            {
                CustomMessageBox.Show("در هنگام ایجاد کاربر، ثبت گذرواژه اجباری است.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // In edit mode a blank password skips both the match and the strength checks.
            if (passwordMustChange)
            {
                if (txtPassword.Text != txtPasswordConfirm.Text)
                {
                    CustomMessageBox.Show("رمز عبور با تکرار آن مغایرت دارد.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtPassword.Focus();
                    txtPassword.SelectAll();
                    return false;
                }
                // ShowMessage false returns the same verdict as the live check but leaves the
                // strength label as it is.
                if (!PasswordHasParts(txtPassword.Text, false))
                {
                    CustomMessageBox.Show("گذرواژه انتخابی از قواعد پیش‌فرض پیروی نمی‌کند!", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            // The null-conditional makes a null Text compare as false, so it passes.
            if (txtComment.Text?.Length > 200)
            {
                CustomMessageBox.Show("توضیحات نمی‌تواند بیشتر از 200 کاراکتر باشد.", "متوجه شدم", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// بستن فرم
        /// </summary>
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// به کارگیری قوانین پیش فرض کلمه عبور و همچنین نمایش میزان تغییراتی که باید روی آن اعمال شود
        /// </summary>
        private void TxtPassword_TextChanged(object? sender, EventArgs e)
        {
            // The strength label is shown only while the password box has text. When empty, its
            // text is reset and it is hidden.
            if (!string.IsNullOrEmpty(txtPassword.Text))
            {
                lblPasswordRemained.Visible = true;
                PasswordHasParts(txtPassword.Text);
            }
            else
            {
                lblPasswordRemained.Text = "گذرواژه باید اجباری ثبت شود";
                lblPasswordRemained.Visible = false;
            }
            // Match status is judged only once the confirm box has text; it signals by ForeColor,
            // while the strength label signals by BackColor.
            if (!string.IsNullOrEmpty(txtPasswordConfirm.Text))
            {
                if (txtPassword.Text == txtPasswordConfirm.Text)
                {
                    lblPasswordConfirmRemained.Text = "گذرواژه‌ها یکسان هستند";
                    lblPasswordConfirmRemained.ForeColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
                    if (!string.IsNullOrEmpty(txtPassword.Text))
                    {
                        // Runs the strength check again on a match, so the strength label is
                        // refreshed after the match update.
                        PasswordHasParts(txtPassword.Text);
                    }
                }
                else
                {
                    lblPasswordConfirmRemained.Text = "رمز عبور با تکرار آن مغایرت دارد";
                    lblPasswordConfirmRemained.ForeColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
                lblPasswordConfirmRemained.Visible = true;
            }
            else
            {
                lblPasswordConfirmRemained.Visible = false;
                lblPasswordConfirmRemained.Text = "گذرواژه باید اجباری ثبت شود";
            }
        }

        /// <summary>
        /// Applies the rules in order and returns false at the first failure: not blank, at least 8
        /// characters, character classes, weak list, digit runs, repeats. ShowMessage only controls
        /// whether the label is updated; the result does not depend on it. Example: "Abcdef1!" has
        /// 8 characters, every class, no space, no digit run and no triple, so it returns true.
        /// </summary>
        private bool PasswordHasParts(string passwordEntry, bool ShowMessage = true)
        {
            // Clears the label first so each call shows only the outcome of this check.
            if (ShowMessage)
            {
                lblPasswordRemained.Text = "";
                lblPasswordRemained.Visible = false;
            }
            if (string.IsNullOrWhiteSpace(passwordEntry))
            {
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "گذرواژه باید اجباری ثبت شود";
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
                return false;
            }
            if (passwordEntry.Length < 8)
            {
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "حداقل طول رمز عبور باید 8 کاراکتر باشد.";
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
                return false;
            }

            // Missing classes are collected instead of failing at once, so one message can list
            // all of them, joined by "و".
            var messageParts = new List<string>();

            if (!passwordEntry.Any(char.IsUpper))
                messageParts.Add("یک حرف بزرگ");

            if (!passwordEntry.Any(char.IsLower))
                messageParts.Add("یک حرف کوچک");

            if (!passwordEntry.Any(char.IsDigit))
                messageParts.Add("یک رقم");

            // Any character that is neither letter nor digit counts as special, including a space;
            // the space is then rejected separately below.
            if (!passwordEntry.Any(c => !char.IsLetterOrDigit(c)))
                messageParts.Add("یک کاراکتر ویژه");

            if (passwordEntry.Any(char.IsWhiteSpace))
                messageParts.Add("فاصله (space)");
            if (messageParts.Count > 0)
            {
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "رمز عبور باید شامل: " + string.Join(" و ", messageParts);
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.WarningBackColor;
                }
                return false;
            }

            // چک و نمایش حالت ضعیف
            string[] commonWeakPasswords = { "123456", "password", "qwerty", "admin", "123456789", "111111", "000000", "iloveyou", "123123" };
            // The comparison is done in lower case, so a different capitalisation of a listed word
            // still matches.
            if (commonWeakPasswords.Contains(passwordEntry.ToLower()))
            {
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "این رمز عبور بسیار ضعیف است؛ از رمز قوی‌تر استفاده کنید.";
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.DangerBackColor;
                }
                return false;
            }

            // چک برای نمایش محتوای متوسط
            if (HasSequence(passwordEntry))
            {
                // A failure here shows only a warning colour, yet the method still returns false,
                // so ValidateForm rejects the password.
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "رمز عبور شامل توالی افزایشی یا کاهشی است. برای امنیت بیشتر از توالی‌های کلیدی استفاده نشود.";
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.WarningBackColor;
                };
                return false;
            }
            // Three identical characters in a row fail; two are allowed.
            if (HasRepeatedChars(passwordEntry, 3))
            {
                if (ShowMessage)
                {
                    lblPasswordRemained.Text = "رمز عبور حاوی  تکرار کاراکتر مشابه است. از تکرار متوالی همان کاراکتر در رمز عبور (مثل AAA یا 111) خودداری کنید.";
                    lblPasswordRemained.Visible = true;
                    lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.WarningBackColor;
                };
                return false;
            }

            // در غیر این صورت
            if (ShowMessage)
            {
                lblPasswordRemained.Text = "رمز عبور شما قوی و قابل قبول است.";
                lblPasswordRemained.Visible = true;
                lblPasswordRemained.BackColor = App.Dtos.Session.CurrentTheme.SuccessBackColor;
            }
            return true;
        }

        /// <summary>
        /// Slides a three-character window and flags only all-digit windows that rise or fall by
        /// one each step. Example: "a123" fails at "123", "x987" at "987", while "135" or "abc"
        /// pass. Strings shorter than three never enter the loop.
        /// </summary>
        private bool HasSequence(string pwd)
        {
            for (int i = 0; i < pwd.Length - 2; i++)
            {
                string substr = pwd.Substring(i, 3);
                if (substr.All(char.IsDigit))
                {
                    // Subtracting '0' turns a digit character into its value, so "4","5","6"
                    // become 4, 5, 6.
                    int n1 = substr[0] - '0';
                    int n2 = substr[1] - '0';
                    int n3 = substr[2] - '0';
                    if (n2 == n1 + 1 && n3 == n2 + 1)
                        return true;
                    if (n2 == n1 - 1 && n3 == n2 - 1)
                        return true;
                }
            }
            return false;
        }

        // بررسی وجود تکرار متوالی n نویسه مشابه برای رمز ضعیف
        private bool HasRepeatedChars(string pwd, int n = 3)
        {
            if (pwd.Length < n) return false;
            // The bound stops at the last window that still holds n characters, so pwd[i + j]
            // stays in range.
            for (int i = 0; i <= pwd.Length - n; i++)
            {
                char c = pwd[i];
                bool allSame = true;
                for (int j = 1; j < n; j++)
                {
                    if (pwd[i + j] != c) { allSame = false; break; }
                }
                if (allSame) return true;
            }
            return false;
        }

        /// <summary>
        /// نمایش/عدم نمایش رمز عبور
        /// </summary>
        private void BtnShowPassword_Click(object? sender, EventArgs e)
        {
            _isPasswordVisible = !_isPasswordVisible;
            if (_isPasswordVisible)
            {
                // '\0' as PasswordChar shows the typed text in plain form in both boxes at once.
                txtPassword.PasswordChar = '\0';
                txtPasswordConfirm.PasswordChar = '\0';
                btnShowPassword.BackgroundImage = App.Properties.Resources.Lock24x24;
            }
            else
            {
                txtPassword.PasswordChar = '*';
                txtPasswordConfirm.PasswordChar = '*';
                btnShowPassword.BackgroundImage = App.Properties.Resources.Unlock24x24;
            }
             // Calls Focus again on whichever password box already had the focus.
             if(txtPasswordConfirm.Focused)
            {
                txtPasswordConfirm.Focus();
            }
            else if(txtPassword.Focused)
            {
                txtPassword.Focus();
            }
        }

        //
        #endregion Events
        //
    }
}
