/*
 * Lists the active persons of the session's company whose Persian-calendar birthday falls today or
 * in the current month, and lets the user open a new person form or the profile report of the
 * selected row. The constructor builds the controls and then runs Config to wire the toolbar. Load
 * builds the grid columns and runs the first BtnView_Click. Each load reads persons through a
 * fresh context, converts each birthday in Build, filters in memory and binds anonymous rows. The
 * shared _loadCts lets a newer load, or closing the form, cancel an older one, and only the load
 * that still owns it restores the UI.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace Belvivex.App.Forms.Reports.Prs
{
    public class FrmTodayBirthdays : BaseForm
    {
        /// <summary>
        /// Each load creates and disposes its own context from this factory; the same factory is
        /// handed to the profile report form.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;
        private readonly IReportService reportService;

        /// <summary>
        /// Source of the load in progress, or null when none is running; a newer BtnView_Click
        /// overwrites it, and only the matching load clears it.
        /// </summary>
        private CancellationTokenSource? _loadCts;
        private System.ComponentModel.IContainer components = null;
        private DataGridViewTotals DGV_Main;
        private BaseToolbar toolBar;

        public FrmTodayBirthdays(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            // Must run before Config, which touches toolBar and its combo box.
            InitializeComponent();
            this.dbContextFactory = dbContextFactory;
            this.reportService = reportService;

            this.RunWithHiddenLoading(async () => await Config(), $"{nameof(Config)}");
            this.Load += new EventHandler(Form_Load);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                GridViewBuilder();
                // Columns exist before this first load, so binding with AutoGenerateColumns off
                // has DataPropertyName targets.
                EventHandlerExtensions.RunSafe(() => this.BtnView_Click(), $"{nameof(BtnView_Click)}");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در بارگذاری فرم: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        private async Task Config()
        {
            toolBar.AddClicked += (s, e) => BtnNew_Click();
            toolBar.BtnAdd.Width = 127;
            toolBar.BtnAdd.Text = "فرد جدید";
            toolBar.ProfileViewClicked += (s, e) => BtnEdit_Click();
            toolBar.BtnProfileView.Width = 156;
            toolBar.BtnProfileView.Text = "مشخصات تاریخچه افراد ";
            toolBar.LblSelectType.Text = "نوع نمایش";
            // The keys 0 and 1 are read back as selectType in BtnView_Click: 0 keeps only today's
            // day and month, and any other value keeps the whole current month.
            toolBar.CmbSelectType.DataSource = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "تولد امروز"),
                new KeyValuePair<int, string>(1, "تولد ماه جاری")
            };
            toolBar.CmbSelectType.DisplayMember = "Value";
            toolBar.CmbSelectType.ValueMember = "Key";
            // Set before the change handler is subscribed, so choosing the initial index does not
            // start a load of its own.
            toolBar.CmbSelectType.SelectedIndex = 0;
            toolBar.CmbSelectTypeIndexChanged += (s, e) => EventHandlerExtensions.RunSafe(() => this.BtnView_Click(), $"{nameof(BtnView_Click)}");
            toolBar.ExitClicked += (s, e) => BtnExit_Click();

            await toolBar.AutoHideUnusedButtonsAsync();
        }

        private void GridViewBuilder()
        {
            DGV_Main.PermanentlyHiddenColumns.Add("Id");

            // Clearing first drops any existing columns, so calling this again does not duplicate
            // them.
            DGV_Main.Columns.Clear();
            DGV_Main.AutoGenerateColumns = false;
            DGV_Main.AllowUserToAddRows = false;
            DGV_Main.ReadOnly = true;
            DGV_Main.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Define columns [Name, DataPropertyName, Visible, Header, FillWeight(optional)]
            var columns = new (string Name, string DataProperty, bool Visible, string Header, int? FillWeight)[]
            {
                ("Id", "Id", false, "Id", 40),
                ("SortIndex", "SortIndex", true, "کد", 50),
                ("PersonCode", "PersonCode", true, "کد", 70),
                ("PersonName", "PersonName", true, "نام شخص", 200),
                ("BirthDate", "BirthDate", true, "تاریخ تولد", 80),
                ("BirthYear", "BirthYear", true, "سال", 60),
                ("BirthMonth", "BirthMonth", true, "ماه", 60),
                ("BirthDay", "BirthDay", true, "روز", 60),
                ("Age", "Age", true, "سن (سال)", 70)
            };

            try
            {
                foreach (var col in columns)
                {
                    var dgvColumn = new DataGridViewTextBoxColumn
                    {
                        Name = col.Name,
                        DataPropertyName = col.DataProperty,
                        Visible = col.Visible,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        FillWeight = col.FillWeight ?? 100,
                        HeaderText = col.Header
                    };
                    DGV_Main.Columns.Add(dgvColumn);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در ایجاد گرید: " + ex.Message);
            }
        }

        /// <summary>
        /// Cancels any earlier load, then queries, converts, filters and binds. Cancellation is
        /// checked after the query and again before binding, so a superseded load never overwrites
        /// the grid.
        /// </summary>
        private async Task BtnView_Click()
        {
            // ===========================
            // Cancel previous operation if still running
            // ===========================
            _loadCts?.Cancel();

            // Create new CancellationTokenSource
            var cts = new CancellationTokenSource();
            // Stored before the first await, so a call that starts while this one waits cancels
            // this source.
            _loadCts = cts;
            var cancellationToken = cts.Token;

            // ===========================
            // Disable UI and clear grid
            // ===========================
            if (!this.IsDisposed)
            {
                DGV_Main.Enabled = false;
                DGV_Main.DataSource = null;
            }

            FrmMain.ShowMarqueeProgress(true, "در حال بارگذاری داده‌ها...");
            // Yields so the form can repaint the disabled grid and progress bar before the
            // database work starts.
            await Task.Yield();

            try
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    await using var context = await dbContextFactory.CreateDbContextAsync(cancellationToken);

                    PersianCalendar pc = new PersianCalendar();
                    DateTime now = DateTime.Now;
                    int currentMonth = pc.GetMonth(now);
                    int currentDay = pc.GetDayOfMonth(now);
                    // Stays 0 (today) when SelectedValue is neither an int nor a short, for
                    // example while it is still null.
                    int selectType = 0;

                    if ((toolBar.CmbSelectType.SelectedValue is int))
                    {
                        var SValue = (int)toolBar.CmbSelectType.SelectedValue;
                        selectType = SValue;
                    }
                    else if (toolBar.CmbSelectType.SelectedValue is short)
                    {
                        var SValue = (short)toolBar.CmbSelectType.SelectedValue;
                        selectType = SValue;
                    }

                    FrmMain.SetProgressStatus("در حال دریافت اطلاعات...");
                    // The database filter only drops null, MinValue and pre-1901 birthdays,
                    // inactive persons and other companies. Day and month matching waits until
                    // after Build has converted each birthday.
                    var query = context.Persons
                        .AsNoTracking()
                        .Where(p => p.CompanyId == Session.Current.CompanyId &&
                                    p.Birthday != null &&
                                    p.Birthday.Value != DateTime.MinValue &&
                                    p.Birthday.Value.Year > 1900 &&
                                    p.IsActive == true)
                        .OrderBy(p => p.SortIndex)
                        .Select(p => new
                        {
                            p.Id,
                            p.SortIndex,
                            PersonCode = p.Code,
                            PersonName = p.Name,
                            Birthday = p.Birthday!.Value
                        });


                    var rawData = await query.ToListAsync(cancellationToken);

                    // Check cancellation before UI-heavy operations
                    cancellationToken.ThrowIfCancellationRequested();

                    if (!IsDisposed)
                    {
                        FrmMain.SetProgressStatus("در حال آماده‌سازی داده‌ها...");
                        // Deferred: Build runs for each row only when the ToList below enumerates
                        // it, so a malformed date throws there and reaches the general catch.
                        var result = rawData.Select(p => Build(p));
                        if (selectType == 0)
                        {
                            // For example, if PersianCalendar gives month 5 and day 12 for now, a
                            // birthday that Build splits into "1370/05/12" is kept. This works
                            // only when Build's parts use the same calendar as pc.
                            result = result.Where(m => m.BirthMonthInt == currentMonth && m.BirthDayInt == currentDay);
                        }
                        else
                        {
                            result = result.Where(m => m.BirthMonthInt == currentMonth);
                        }

                        // Keeps only the properties named by the grid columns; Id stays on each
                        // row so BtnEdit_Click can read it by reflection.
                        var list = result.Select(p => new
                                    {
                                        p.Id,
                                        p.SortIndex,
                                        p.PersonCode,
                                        p.PersonName,
                                        p.BirthDate,
                                        p.BirthYear,
                                        p.BirthMonth,
                                        p.BirthDay,
                                        p.Age
                                    })
                                    .ToList();

                        // Check again before binding
                        cancellationToken.ThrowIfCancellationRequested();

                        if (!IsDisposed)
                        {
                            FrmMain.SetProgressStatus("در حال نمایش اطلاعات...");
                            DGV_Main.DataSource = list;
                            ThemeManager.SetupAlternatingRows(DGV_Main, CurrentTheme);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Previous request was cancelled — ignore silently
                }
                catch (Exception ex)
                {
                    // A failed load that has already been superseded only logs, so an error from
                    // an old request does not pop up over newer results.
                    if (!IsDisposed && _loadCts == cts)
                    {
                        CustomMessageBox.Show("خطا در بارگیری گزارش تولد: " + ex.Message);
                    }

                    AppLogger.LogError(ex, $"{nameof(BtnView_Click)}");
                }
            }
            finally
            {
                // Only reset the UI if this is the current CTS
                if (_loadCts == cts)
                {
                    _loadCts = null;
                    if (!IsDisposed)
                    {
                        DGV_Main.Enabled = true;
                    }
                    // Only the owning load hides the bar and re-enables the grid, so a finishing
                    // stale load cannot hide the progress of the newer one.
                    FrmMain.ShowMarqueeProgress(false);
                }

                // Every load disposes its own source, current or superseded; after _loadCts is
                // reset, nothing else holds a reference to it.
                cts.Dispose();
            }
        }

        private void BtnNew_Click()
        {
            if (IsDisposed) return;

            FrmPerson frm = FormFactory.CreatePersonForm(0, true, false);
            frm.Show();
        }
        private void BtnEdit_Click()
        {
            if (IsDisposed) return;
            // Without a current row, such as an empty result, the button does nothing.
            if (DGV_Main.CurrentRow == null) return;

            try
            {
                var item = DGV_Main.CurrentRow.DataBoundItem;
                if (item == null) return;

                // The rows are anonymous types, so Id is found by reflection; a row type without
                // Id is silently ignored.
                var prop = item.GetType().GetProperty("Id");
                if (prop == null) return;

                var val = prop.GetValue(item);
                // Converting through ToString lets any value that prints as a positive integer
                // through; zero, negatives and non-numbers show the error instead.
                if (val == null || !int.TryParse(val.ToString(), out int personId) || personId <= 0)
                {
                    CustomMessageBox.Show("شماره شخص نامعتبر است", "خطا");
                    return;
                }

                FrmPersonProfileReport frm = new FrmPersonProfileReport(dbContextFactory, personId);
                frm.Show();
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                    CustomMessageBox.Show("خطا در نمایش پروفایل: " + ex.Message, "خطا");
                AppLogger.LogError(ex, $"{nameof(BtnEdit_Click)}");
            }
        }

        private void BtnExit_Click()
        {
            Close();
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Cancels a running load. That load's finally still sees _loadCts matching its
                // source and ends the progress bar.
                _loadCts?.Cancel();
            }
            catch { /* Ignore errors during closing */ }

            // Cancellation is requested first; the running load's finally then restores the
            // progress bar as it unwinds.
            base.OnFormClosing(e);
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
        /// The grid is added before the toolbar, so the toolbar docks to the top first and the
        /// filled grid takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            // DataGridView
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DGV_Main = new DataGridViewTotals();
            toolBar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)DGV_Main).BeginInit();
            SuspendLayout();
            // 
            // DGV_Main
            // 
            DGV_Main.AllowUserToAddRows = false;
            DGV_Main.AllowUserToDeleteRows = false;
            DGV_Main.AllowUserToOrderColumns = true;
            DGV_Main.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DGV_Main.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            DGV_Main.BackgroundColor = Color.FromArgb(168, 203, 216);
            DGV_Main.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new Font("IranSans", 8.28F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DGV_Main.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DGV_Main.ColumnHeadersHeight = 32;
            DGV_Main.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("IranSans", 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DGV_Main.DefaultCellStyle = dataGridViewCellStyle2;
            DGV_Main.Dock = DockStyle.Fill;
            DGV_Main.EnableHeadersVisualStyles = false;
            DGV_Main.Font = new Font("IranSans", 9.2F);
            DGV_Main.Location = new Point(0, 28);
            DGV_Main.Name = "DGV_Main";
            DGV_Main.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new Font("IranSans", 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DGV_Main.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DGV_Main.RowHeadersWidth = 15;
            DGV_Main.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGV_Main.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DGV_Main.RowTemplate.DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);
            DGV_Main.RowTemplate.Height = 26;
            DGV_Main.RowTemplate.Resizable = DataGridViewTriState.True;
            DGV_Main.SelectionMode = DataGridViewSelectionMode.CellSelect;
            DGV_Main.Size = new Size(884, 433);
            DGV_Main.TabIndex = 0;
            DGV_Main.TotalRowBackColor = Color.Empty;
            DGV_Main.TotalRowFont = new Font("IranSans", 9.2F);
            DGV_Main.TotalRowForeColor = Color.Empty;
            DGV_Main.TotalRowHeight = 25;
            // 
            // toolBar
            // 
            toolBar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            toolBar.BackColor = Color.FromArgb(235, 242, 244);
            toolBar.Dock = DockStyle.Top;
            toolBar.Font = new Font("IranSans", 9.2F);
            toolBar.ForeColor = Color.FromArgb(26, 46, 53);
            toolBar.Location = new Point(0, 0);
            toolBar.Margin = new Padding(0);
            toolBar.MinimumSize = new Size(310, 24);
            toolBar.Name = "toolBar";
            toolBar.Size = new Size(884, 28);
            toolBar.TabIndex = 1;
            // 
            // FrmTodayBirthdays
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(884, 461);
            Controls.Add(DGV_Main);
            Controls.Add(toolBar);
            Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Name = "FrmTodayBirthdays";
            Text = "FrmTodayBirthdays";
            ((System.ComponentModel.ISupportInitialize)DGV_Main).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Splits the converted date on '/' into year, month and day. For example "1370/05/12"
        /// gives BirthYear "1370", BirthMonth "05" and BirthMonthInt 5. Fewer than three parts, or
        /// non-numeric month or day text, throws, which ends the whole load.
        /// </summary>
        private dynamic Build(dynamic p)
        {
            string birthDayPersian = DateTimeHelper.ToPersianDate(p.Birthday);
            var parts = birthDayPersian.Split('/');

            string birthYear = parts[0];
            int birthMonth = int.Parse(parts[1]);
            int birthDay = int.Parse(parts[2]);

            // Age is worked out from the stored Gregorian birthday, not from the Persian parts
            // above.
            string age = GetAge(p.Birthday).ToString();

            return new
            {
                p.Id,
                p.SortIndex,
                p.PersonCode,
                p.PersonName,
                BirthDate = birthDayPersian,
                BirthYear = birthYear,
                BirthMonth = parts[1],
                BirthDay = parts[2],
                Age = age,
                BirthMonthInt = birthMonth,
                BirthDayInt = birthDay
            };

        }

        private int GetAge(DateTime birthday)
        {
            var today = DateTime.Today;
            var age = today.Year - birthday.Year;
            // Subtracts one when this year's birthday is still ahead. For example, a birthday of
            // 2000-08-20 on 2024-03-01 gives 24 first, but 2000-08-20 is later than 2000-03-01, so
            // the result is 23.
            if (birthday.Date > today.AddYears(-age)) age--;
            return age;
        }
    }
}
