using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Acc.AccDefinitions
{
    /// <summary>
    /// Joins FrmFloatAccountType (define / edit the float account types) to the running program: no form or menu of
    /// the code opened it, and FrmMain's "FrmFloatAccountTypeList" does not exist. A "نوع..." button beside the type
    /// filter opens a menu: new type, or edit the type chosen in the filter. After OK the filter list is reloaded.
    /// </summary>
    public partial class FrmFloatAccountList
    {
        internal Button BtnFloatAccountTypes = null!;
        private ContextMenuStrip _typeMenu = null!;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AddTypeButton();
        }

        private void AddTypeButton()
        {
            if (BtnFloatAccountTypes != null) return;
            BtnFloatAccountTypes = new Button
            {
                Name = nameof(BtnFloatAccountTypes),
                Text = "نوع...",
                Size = new Size(70, 24),
                Location = new Point(3, 3),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F)
            };
            // The filter panel grows by the button's width; the combo and label move over.
            PnlFilter.Width += 76;
            foreach (Control c in PnlFilter.Controls) c.Left += 76;
            TopToolbar.Left += 76;
            TopToolbar.Width = Math.Max(TopToolbar.MinimumSize.Width, TopToolbar.Width - 76);
            PnlFilter.Controls.Add(BtnFloatAccountTypes);

            _typeMenu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            _typeMenu.Items.Add("تعریف نوع حساب تفصیلی جدید", null, (s, e) => EventHandlerExtensions.RunSafe(() => OpenFloatAccountTypeAsync(true), nameof(OpenFloatAccountTypeAsync)));
            _typeMenu.Items.Add("ویرایش نوع انتخاب‌شده", null, (s, e) => EventHandlerExtensions.RunSafe(() => OpenFloatAccountTypeAsync(false), nameof(OpenFloatAccountTypeAsync)));
            BtnFloatAccountTypes.Click += (s, e) => _typeMenu.Show(BtnFloatAccountTypes, new Point(0, BtnFloatAccountTypes.Height));
        }

        /// <summary>Opens FrmFloatAccountType for a new type, or for the type chosen in the filter; true when saved.</summary>
        internal async Task<bool> OpenFloatAccountTypeAsync(bool isNew)
        {
            try
            {
                FloatAccountTypes entity;
                if (isNew)
                {
                    entity = new FloatAccountTypes { CompanyId = Belvivex.App.Dtos.Session.Current.CompanyId, IsActive = true, Level = 1 };
                }
                else
                {
                    long typeId = _selectedFloatAccountTypeId;
                    if (typeId <= 0)
                    {
                        CustomMessageBox.Show("ابتدا نوع حساب را در فیلتر انتخاب کنید.", "نوع حساب تفصیلی", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    await using var context = await _dbContextFactory.CreateDbContextAsync();
                    var found = await context.FloatAccountTypes.AsNoTracking().FirstOrDefaultAsync(t => t.Id == typeId);
                    if (found == null) return false;
                    entity = found;
                }

                using var frm = new FrmFloatAccountType(entity, _dbContextFactory, isNew, false);
                if (frm.ShowDialog(this) != DialogResult.OK || IsDisposed) return false;

                CmbFilter.SelectedIndexChanged -= FloatAccountType_SelectedIndexChanged;
                LoadFilters();
                await LoadDataAsync(TopToolbar.TxtLiveSearch.Text, _selectedFloatAccountTypeId);
                return true;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, nameof(OpenFloatAccountTypeAsync));
                return false;
            }
        }
    }
}
