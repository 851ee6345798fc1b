/*
 * Lets the user choose the active fiscal year from the active years in the database. The form
 * loads the list when it is first shown and pre-selects either the year this user last chose, read
 * from user settings, or the default year. On Select, the chosen id is saved back to the same user
 * setting and the year is copied into Session.Current. The form then closes with DialogResult.OK.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.sec
{
    /// <summary>
    /// فرم انتخاب سال مالی فعال سیستم
    /// </summary>
    public class FrmSelectFiscalYear : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IUserSettingsService _userSettingsService;
        private readonly long _currentUserId;

        private IContainer components;
        private ListBox lstFiscalYears;
        private Button btnSelect;
        private Button btnCancel;
        private TableLayoutPanel tlpMain;
        private Label lblMessage;
        private Panel pnlButtons;

        public FrmSelectFiscalYear(
            IDbContextFactory<DBContext> dbContextFactory,
            IUserSettingsService userSettingsService)
        {
            _dbContextFactory = dbContextFactory;
            _userSettingsService = userSettingsService;
            // The user id is read once, at construction. A value of zero or less skips both the
            // settings read in LoadAsync and the settings write in SelectAsync.
            _currentUserId = Session.Current.UserId;
            InitializeComponent();

            // Cancel only closes the form and does not set DialogResult here, so Session.Current
            // and the stored setting are left unchanged.
            btnSelect.Click += (s, e) => EventHandlerExtensions.RunSafe(SelectAsync, ela.jfo.Bcw());
            btnCancel.Click += (s, e) => this.Close();

            // ● Load data on first show
            this.Shown += (sender, e) =>
                EventHandlerExtensions.RunSafe(LoadAsync, ela.jfo.BcW());
            // Set after InitializeComponent, so it replaces the label text assigned in the
            // designer code.
            lblMessage.Text = ela.jfo.Bcv();
        }

        /// <summary>
        /// Reads three things in order: the saved last-chosen id, the default year's id, and the
        /// list of active years. It then marks list entries with suffixes and picks the initial
        /// selection. A missing value in either id lookup stays 0.
        /// </summary>
        private async Task LoadAsync()
        {
            try
            {
                // A fresh context is created for each load and disposed when the method ends.
                using var context = await _dbContextFactory.CreateDbContextAsync();

                // Get last selected fiscal year from user settings

                long lastFiscalYearId=0;
                if (_currentUserId > 0)
                    lastFiscalYearId = await _userSettingsService.GetAsync<long>(_currentUserId, ela.jfo.BVt(), 0L);

                // If no active year has IsDefault, the id stays 0. If several do, the query has no
                // ordering, so which one is returned is not fixed.
                long defaultFiscalYearId= (await context.FiscalYears
                    .FirstOrDefaultAsync(x => x.IsDefault && x.IsActive))?.Id ?? 0;

                // Years are listed newest start date first, and each display text is built inside
                // the projection.
                var fiscalYears = await context.FiscalYears
                    .Where(x => x.IsActive)
                    .OrderByDescending(x => x.StartDate)
                    .Select(x => new FiscalYearListItem
                    {
                        Id = x.Id,
                        IsDefault=x.IsDefault,
                        DisplayName = string.Format(ela.jfo.bSx(),
                            x.Code,
                            x.Name,
                            DateTimeHelper.ToPersianDate(x.StartDate),
                            DateTimeHelper.ToPersianDate(x.EndDate))
                        + string.Format(ela.jfo.bSY(), x.IsDefault ? ela.jfo.bSy() : ela.jfo.Y())
                    })
                    .ToListAsync();

                foreach (var item in fiscalYears)
                {
                if (lastFiscalYearId == item.Id)
                        item.DisplayName += ela.jfo.bSZ();

                if (defaultFiscalYearId == item.Id && lastFiscalYearId != item.Id)
                        item.DisplayName += ela.jfo.bSz();

                if (defaultFiscalYearId == item.Id && lastFiscalYearId == item.Id)
                        item.DisplayName += ela.jfo.bsA();

                }
                    
                // The form may have been closed while the awaits ran, so disposed controls are not
                // touched.
                if(!IsDisposed)
                {
                    lstFiscalYears.DataSource = fiscalYears;
                    lstFiscalYears.DisplayMember = nameof(FiscalYearListItem.DisplayName);
                    lstFiscalYears.ValueMember = nameof(FiscalYearListItem.Id);
                    lstFiscalYears.Font = Session.FontBig;
                    // ● Pre-select: last selected from settings, otherwise default
                    if (lastFiscalYearId > 0)
                    {
                        // The saved id can point to a year that is no longer active. In that case
                        // it is not in the list, and selection falls through to the default year.
                        var lastSelected = fiscalYears.FirstOrDefault(x => x.Id == lastFiscalYearId);
                        if (lastSelected != null)
                        {
                            lstFiscalYears.SelectedItem = lastSelected;
                            // Returning here keeps the default year from overriding the user's
                            // last choice.
                            return;
                        }

                    }

                    // If no last selection, select default fiscal year
                    if (defaultFiscalYearId > 0)
                    {
                        var defaultYear = fiscalYears.FirstOrDefault(x => x.Id == defaultFiscalYearId);
                        if (defaultYear != null)
                        {
                            // If neither id matches, the list keeps whatever item the data binding
                            // selected.
                            lstFiscalYears.SelectedItem = defaultYear;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged and shown to the user, and the form stays open with the list
                // left as it was.
                AppLogger.LogError(ex, ela.jfo.bsa());

                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bsB() + ex.Message, ela.jfo.Fu(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private async Task SelectAsync()
        {
            // Covers both an empty selection and any item that is not a FiscalYearListItem.
            if (!(lstFiscalYears.SelectedItem is FiscalYearListItem selected))
            {
                CustomMessageBox.Show(ela.jfo.BtB(), ela.jfo.aBc(),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            long selectedFiscalYearId = selected.Id;

            try
            {
                if(_currentUserId > 0)
                {

                  // The setting is saved before Session is updated. If saving throws, Session
                  // keeps its previous year and the form stays open.
                  await _userSettingsService.SetAsync<long>(_currentUserId, ela.jfo.BVt(), selectedFiscalYearId, ela.jfo.bSv());
                }
                using (var context = await _dbContextFactory.CreateDbContextAsync())
                {
                    // The row is read again by id so that the name and dates come from the
                    // database.
                    var selectedYear = await context.FiscalYears.FindAsync(selectedFiscalYearId);
                    if (selectedYear != null)
                    {
                        Session.Current.FiscalYearId = selectedYear.Id;
                        Session.Current.FiscalYearName = selectedYear.Name;
                        Session.Current.FiscalYearStartDate = selectedYear.StartDate;
                        Session.Current.FiscalYearEndDate = selectedYear.EndDate;
                    }

                    if (!IsDisposed)
                    {
                        CustomMessageBox.Show(ela.jfo.bSW(), ela.jfo.bHc(),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // DialogResult is set before Close so that the caller receives OK.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ela.jfo.bSw());

                if (!IsDisposed)
                {
                    CustomMessageBox.Show(ela.jfo.bSX() + ex.Message, ela.jfo.Fu(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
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
        /// A single-column table stacks three rows: a 70-pixel message row, the list filling the
        /// remaining space, and a 40-pixel button row. Inside the button panel the buttons use
        /// fixed positions, with Cancel at x=8 and Select at x=114.
        /// </summary>
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            lblMessage = new Label();
            lstFiscalYears = new ListBox();
            pnlButtons = new Panel();
            btnSelect = new Button();
            btnCancel = new Button();
            tlpMain.SuspendLayout();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.BackColor = Color.FromArgb(232, 240, 242);
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tlpMain.Controls.Add(lblMessage, 0, 0);
            tlpMain.Controls.Add(lstFiscalYears, 0, 1);
            tlpMain.Controls.Add(pnlButtons, 0, 2);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Font = new Font(ela.jfo.aq(), 9.2F);
            tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
            tlpMain.Location = new Point(0, 0);
            tlpMain.Name = ela.jfo.BcX();
            tlpMain.Padding = new Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tlpMain.Size = new Size(800, 450);
            tlpMain.TabIndex = 0;
            // 
            // lblMessage
            // 
            lblMessage.BackColor = Color.Transparent;
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Font = new Font(ela.jfo.aq(), 9.2F);
            lblMessage.ForeColor = Color.FromArgb(26, 46, 53);
            lblMessage.Location = new Point(13, 10);
            lblMessage.Name = ela.jfo.Bcx();
            lblMessage.Size = new Size(774, 70);
            lblMessage.TabIndex = 0;
            lblMessage.Text = ela.jfo.BcY();
            // 
            // lstFiscalYears
            // 
            lstFiscalYears.BackColor = SystemColors.Window;
            lstFiscalYears.BorderStyle = BorderStyle.FixedSingle;
            lstFiscalYears.DisplayMember = nameof(FiscalYearListItem.DisplayName);
            lstFiscalYears.Dock = DockStyle.Fill;
            lstFiscalYears.Font = new Font(ela.jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            lstFiscalYears.ForeColor = Color.FromArgb(26, 46, 53);
            lstFiscalYears.Location = new Point(13, 83);
            lstFiscalYears.Name = ela.jfo.Bcy();
            lstFiscalYears.Size = new Size(774, 314);
            lstFiscalYears.TabIndex = 1;
            lstFiscalYears.ValueMember = nameof(FiscalYearListItem.Id);
            // 
            // pnlButtons
            // 
            pnlButtons.BackColor = Color.FromArgb(232, 240, 242);
            pnlButtons.Controls.Add(btnSelect);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.Font = new Font(ela.jfo.aq(), 9.2F);
            pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
            pnlButtons.Location = new Point(13, 403);
            pnlButtons.Name = ela.jfo.zb();
            pnlButtons.Padding = new Padding(5);
            pnlButtons.Size = new Size(774, 34);
            pnlButtons.TabIndex = 2;
            // 
            // btnSelect
            // 
            btnSelect.BackColor = Color.FromArgb(127, 179, 201);
            btnSelect.FlatAppearance.BorderSize = 0;
            btnSelect.FlatStyle = FlatStyle.Flat;
            btnSelect.Font = new Font(ela.jfo.aq(), 9.2F);
            btnSelect.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelect.Location = new Point(114, 0);
            btnSelect.Name = ela.jfo.BcZ();
            btnSelect.Size = new Size(100, 30);
            btnSelect.TabIndex = 0;
            btnSelect.Text = ela.jfo.vF();
            btnSelect.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(127, 179, 201);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font(ela.jfo.aq(), 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(8, 0);
            btnCancel.Name = ela.jfo.Xh();
            btnCancel.Size = new Size(100, 30);
            btnCancel.TabIndex = 1;
            btnCancel.Text = ela.jfo.Om();
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // FrmSelectFiscalYear
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            ClientSize = new Size(800, 450);
            Controls.Add(tlpMain);
            Font = new Font(ela.jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(350, 300);
            Name = ela.jfo.Bcz();
            Text = ela.jfo.BDA();
            tlpMain.ResumeLayout(false);
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

    }
}
