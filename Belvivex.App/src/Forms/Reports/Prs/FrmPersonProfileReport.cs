/*
 * Builds a Windows Forms report that shows one person's profile and related data in several grids,
 * only one of which is visible at a time inside pnlContent. The constructor stores the injected
 * DBContext factory and an optional person id, starts initial loading, wires the selection buttons
 * and applies export permissions, then either loads that person or disables the report buttons
 * until one is chosen. ShowGrid and HideAllGrids switch between grids, and GetActiveDataGridView
 * finds the visible one so the PDF, Excel and chart actions export whatever the user is looking
 * at. The profile grid is a two-column title/value list filled row by row through _resultTable.
 */
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using System;
using Belvivex.App.Utilities.Logger;
using System.Data;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Threading;

namespace Belvivex.App.Forms.Reports.Prs
{
    public partial class FrmPersonProfileReport : BaseForm
    {
        /// <summary>
        /// Factory used to create DBContext instances; it is stored here in the constructor and not
        /// replaced afterwards.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Backing table for the title/value profile grid. AddProfileRow writes into it only while
        /// it is non-null, and ClearProfileGrid sets it back to null, so rows added after a clear
        /// are dropped until a new table is assigned.
        /// </summary>
        private DataTable _resultTable;
        /// <summary>
        /// Currently selected person. A null or non-positive value means no person, which the
        /// constructor treats as the case that disables the report buttons.
        /// </summary>
        private long? _selectedPersonFloatAccountId;
        private string _currentFilterText = string.Empty;
        // کنترل‌های UI
        private IContainer _container;
        /// <summary>
        /// The label created by this initializer is replaced by the configured one in
        /// InitializeRecordCountLabel, which also adds it to pnlContent.
        /// </summary>
        private Label lblCount = new Label();
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenSource _refreshCancellationTokenSource;
        private FlowLayoutPanel flowButtons;
        private Button btnNationalCode;
        private Button btnFingerCode;
        private Button btnPersonName;
        private Button btnBankAccountNumber;
        private Button btnShabaNumber;
        private Button btnCardNumber;
        private Button btnMobileNumber;
        private Button btnPersonCode;
        private Button btnAll;
        private Button btnSelectPerson;
        private TableLayoutPanel tableLayoutMain;
        private Panel pnlTop;
        private BaseToolbar toolbar;
        private Panel pnlContent;
        private Panel pnlProfile;
        private DataGridViewTotals personProfileGrid1;
        private DataGridViewTotals dgvBaseInfo;
        private DataGridViewTotals dgvSystemicHistory;
        private DataGridViewTotals dgvPersonnelChange;
        private DataGridViewTotals dgvAllDatas;
        private DataGridViewTotals dgvAdvantage;
        private DataGridViewTotals dgvDeadlyDisease;
        private DataGridViewTotals dgvDisease;
        private DataGridViewTotals dgvFamily;
        private DataGridViewTotals dgvPersons;

        /// <summary>
        /// The optional personFloatAccountId lets the form open with a person already chosen;
        /// without it the user must pick one before any report button can be used.
        /// </summary>
        public FrmPersonProfileReport(IDbContextFactory<DBContext> dbContextFactory,
            long? personFloatAccountId = null)
        {
            InitializeComponent();

            _selectedPersonFloatAccountId = personFloatAccountId;
            this._dbContextFactory = dbContextFactory;

            // Initial data loading goes through RunWithHiddenLoading, and the events and
            // permissions below are set up after this call returns.
            this.RunWithHiddenLoading(LoadInitialDataAsync);

            InitializeEvents();


            ConfigurePermissions();
            // Comparing the nullable id with 0 is false for null, so a null id goes to the else
            // branch just like 0 or a negative id and leaves the buttons disabled.
            if (_selectedPersonFloatAccountId > 0)
            {
                this.RunWithHiddenLoading(DisplayPersonInfoAsync);
            }
            else
            {
                // Report buttons stay disabled until a person is chosen; btnSelectPerson is not
                // among the buttons this toggles, so selection remains possible.
                SetReportButtonsEnabled(false);
            }
        }

        /// <summary>
        /// Export actions the current user lacks permission for are hidden rather than disabled;
        /// each of the three toolbar buttons is checked against its own permission code.
        /// </summary>
        private void ConfigurePermissions()
        {
            toolbar.BtnToPDF.Visible = PermissionService.Check(PermissionCodes.cnfg_wg_PerProReport_ToPdf);
            toolbar.BtnToExcel.Visible = PermissionService.Check(PermissionCodes.cnfg_wg_PerProReport_ToExcel);
            toolbar.BtnToChart.Visible = PermissionService.Check(PermissionCodes.cnfg_wg_PerProReport_ChartOperation);
        }

        #region رویدادها
        /// <summary>
        /// Each of the ten selection and filter buttons gets one Click handler here, so this must
        /// run only once per form or every click would fire its handler twice.
        /// </summary>
        private void InitializeEvents()
        {
            btnNationalCode.Click += BtnNationalCode_Click;
            btnFingerCode.Click += btnFingerCode_Click;
            btnPersonName.Click += BtnPersonName_Click;
            btnBankAccountNumber.Click += BtnBankAccountNumber_Click;
            btnShabaNumber.Click += BtnShabaNumber_Click;
            btnCardNumber.Click += BtnCardNumber_Click;
            btnMobileNumber.Click += BtnMobileNumber_Click;
            btnPersonCode.Click += BtnPersonCode_Click;
            btnSelectPerson.Click += BtnSelectPerson_Click;
            btnAll.Click += BtnAll_Click;
        }

        /// <summary>
        /// Replaces the field-initialized label with a bottom-docked, initially hidden count label
        /// and adds it to pnlContent after pnlProfile.
        /// </summary>
        private void InitializeRecordCountLabel()
        {
            lblCount = new Label
            {
                Name = "lblCount",
                Dock = DockStyle.Bottom,
                Height = 26,
                RightToLeft = RightToLeft.No,
                TextAlign = ContentAlignment.MiddleRight,
                Padding = new Padding(10, 0, 10, 0),
                BorderStyle = BorderStyle.None,
                Visible = false,
                Text = ""
            };
            pnlContent.Controls.Add(pnlProfile);
            pnlContent.Controls.Add(lblCount);
            // Sending the label to the back gives it the lowest z-order, so it is docked first and
            // keeps its bottom strip before fill-docked controls take the rest.
            lblCount.SendToBack();
            // The Shown handler is subscribed here, so this method has to run before the form is
            // first displayed for that handler to fire.
            Shown += FrmPersonProfileReport_Shown;
        }

        /// <summary>
        /// The picker is opened with the box's current text, so it can start from the date already
        /// entered; the chosen value comes back through OnFromDateSelected.
        /// </summary>
        private void ShowFromDatePicker()
        {
            var currentText = toolbar.TxtFromDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtFromDate, OnFromDateSelected, this, true, 10, currentText, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        /// <summary>
        /// Same as ShowFromDatePicker but for the end date, reporting back through
        /// OnToDateSelected.
        /// </summary>
        private void ShowToDatePicker()
        {
            var currentText = toolbar.TxtToDate.Text;
            FrmPersianDatePicker.ShowDatePicker(toolbar.TxtToDate, OnToDateSelected, this, true, 10, currentText, FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        /// <summary>
        /// Empties the toolbar's live search box.
        /// </summary>
        private void btnClearText_Click()
        {
            toolbar.TxtLiveSearch.Text = string.Empty;
        }
        #endregion

        #region عملیات گزارش‌گیری

        /// <summary>
        /// Hides every report grid and the record count label; ShowGrid calls this before revealing
        /// a single grid so that at most one stays visible.
        /// </summary>
        private void HideAllGrids()
        {
            // Suspending layout batches all the visibility changes into one layout pass when
            // ResumeLayout runs in the finally block.
            pnlContent.SuspendLayout();
            try
            {
                personProfileGrid1.Visible = false;
                dgvBaseInfo.Visible = false;
                dgvSystemicHistory.Visible = false;
                dgvPersonnelChange.Visible = false;
                dgvAllDatas.Visible = false;
                dgvAdvantage.Visible = false;
                dgvDeadlyDisease.Visible = false;
                dgvDisease.Visible = false;
                dgvFamily.Visible = false;

                // شمارنده رکورد را هم مخفی کن
                if (lblCount != null)
                {
                    lblCount.Visible = false;
                    // Keeps the label at the back of the z-order even while hidden, so it docks at
                    // the bottom before any fill-docked grid when it is shown again.
                    lblCount.SendToBack();
                }
            }
            finally
            {
                pnlContent.ResumeLayout();
            }
        }

        /// <summary>
        /// Shows the row count of the given grid in the bottom label, or hides the label when the
        /// grid has no rows; for example a grid with 12 rows shows the label with the number 12.
        /// </summary>
        private void UpdateRecordCount(DataGridView dgv)
        {
            if (lblCount == null)
                return;

            // AllowUserToAddRows is set to false on the grids configured in this form, so for them
            // no blank new-row entry is added to this count.
            var count = dgv.Rows.Count;
            if (count == 0)
            {
                lblCount.Visible = false;
                return;
            }

            lblCount.Text = $"تعداد رکورد‌ها: {count}";
            lblCount.Visible = true;
            // The label is sent back when it is shown, as when HideAllGrids hides it, so it docks
            // before the fill-docked grid and keeps its own bottom strip.
            lblCount.SendToBack();
        }

        /// <summary>
        /// Exports the grid currently in view to PDF, refusing when no grid is visible or the
        /// visible one has no data source yet.
        /// </summary>
        private void BtnPdfReport_Click()
        {
            try
            {
                var dgv = GetActiveDataGridView();
                // The property pattern fails both for null, when no grid is visible, and for a
                // grid that is not visible.
                if (dgv is not { Visible: true })
                {
                    CustomMessageBox.Show(Resources.Resources.RunReportFirst);
                    return;
                }

                if (dgv.DataSource == null)
                {
                    CustomMessageBox.Show(Resources.Resources.RunReportFirst);
                    return;
                }
                var reportName = GetReportName(dgv);
                // The QuestPDF license type is set before exporting, since QuestPDF requires a
                // license setting before it generates a document.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;

                // روش جدید (QuestPDF) - سریع و مناسب برای حجم‌های زیاد
                QuestPdfExportHelper.ExportToPdf(dgv, reportName, true);
            }
            catch (Exception ex)
            {
                // Any export failure is reported to the user with the resource prefix followed by
                // the exception message.
                CustomMessageBox.Show(Resources.Resources.ExportPDFErrorPrefix+ ex.Message);
            }
        }

        /// <summary>
        /// Exports the visible grid to an .xlsx file whose name is the current Persian date
        /// followed by the report name.
        /// </summary>
        private void BtnExcelReport_Click()
        {
            try
            {
                var dgv = GetActiveDataGridView();
                if (dgv is not { Visible: true })
                {
                    CustomMessageBox.Show(Resources.Resources.RunReportFirst);
                    return;
                }

                // Slashes in the date are replaced with hyphens because a slash cannot appear in a
                // file name; the result is then joined to the report name with another hyphen.
                var fileName = DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim() + "-" + GetReportName(dgv);
                ExcelExportHelper.ExportToExcel(dgv, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                // The exception is logged before the message is shown, so the details stay
                // available after the user closes the dialog.
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در خروجی اکسل: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens a chart of the visible grid in a separate, non-modal ChartForm, but only when that
        /// grid has a data source.
        /// </summary>
        private void BtnChartReport_Click()
        {
            var dgv = GetActiveDataGridView();
            if (dgv is not { Visible: true })
            {
                CustomMessageBox.Show(Resources.Resources.RunReportFirst);
                return;
            }

            if (dgv.DataSource != null)
            {
                var chartForm = new ChartForm(dgv);
                chartForm.Show();
                return;
            }

            CustomMessageBox.Show(Resources.Resources.RunReportFirst);
        }

        /// <summary>
        /// Wraps HideAllGrids in one more layout suspension; suspensions nest, so the layout pass
        /// happens only when the outermost ResumeLayout runs.
        /// </summary>
        private void HideAllGridsWithLayout()
        {
            pnlContent.SuspendLayout();
            try
            {
                HideAllGrids();
            }
            finally
            {
                pnlContent.ResumeLayout();
            }
        }

        /// <summary>
        /// Returns the first visible grid in this fixed order, or null when none is visible.
        /// Because ShowGrid hides all the others before showing one, this is normally the single
        /// grid on screen.
        /// </summary>
        private DataGridView GetActiveDataGridView()
        {
            if (personProfileGrid1.Visible)
                return personProfileGrid1;
            if (dgvBaseInfo.Visible)
                return dgvBaseInfo;
            if (dgvSystemicHistory.Visible)
                return dgvSystemicHistory;
            if (dgvPersonnelChange.Visible)
                return dgvPersonnelChange;
            if (dgvAllDatas.Visible)
                return dgvAllDatas;
            if (dgvAdvantage.Visible)
                return dgvAdvantage;
            if (dgvDeadlyDisease.Visible)
                return dgvDeadlyDisease;
            if (dgvDisease.Visible)
                return dgvDisease;
            if (dgvFamily.Visible)
                return dgvFamily;
            return null;
        }

        /// <summary>
        /// Makes the given grid the only visible one and fills pnlContent with it; a null grid
        /// leaves the current display untouched.
        /// </summary>
        private void ShowGrid(DataGridView dgv)
        {
            if (dgv == null)
                return;

            // Both the panel and the form are suspended so that hiding the other grids, showing
            // this one and docking it produce a single layout pass.
            pnlContent.SuspendLayout();
            SuspendLayout();
            try
            {
                HideAllGridsWithLayout();
                dgv.Visible = true;
                // Bringing the grid to the front gives it the highest z-order, so it is docked
                // last and fills only the space the bottom-docked count label leaves free.
                dgv.BringToFront();
                dgv.Dock = DockStyle.Fill;
            }
            finally
            {
                pnlContent.ResumeLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Enables or disables all nine report buttons together; btnSelectPerson is left as it is.
        /// </summary>
        private void SetReportButtonsEnabled(bool enabled)
        {
            btnNationalCode.Enabled = enabled;
            btnFingerCode.Enabled = enabled;
            btnPersonName.Enabled = enabled;
            btnBankAccountNumber.Enabled = enabled;
            btnShabaNumber.Enabled = enabled;
            btnCardNumber.Enabled = enabled;
            btnMobileNumber.Enabled = enabled;
            btnPersonCode.Enabled = enabled;
            btnAll.Enabled = enabled;
        }

        #endregion

        #region به‌روزرسانی نتایج

        /// <summary>
        /// Configures personProfileGrid1 as a read-only two-column list of titles and values; it
        /// returns at once if the grid has not been created.
        /// </summary>
        private void SetupProfileGrid()
        {
            if (personProfileGrid1 == null)
                return;

            personProfileGrid1.ShowTotals = false;
            // With AutoGenerateColumns off, only the two columns added below are shown, so the
            // bound table must name its columns ElaText.Name and ElaText.Value for their cells to
            // fill.
            personProfileGrid1.AutoGenerateColumns = false;
            personProfileGrid1.AllowUserToAddRows = false;
            personProfileGrid1.AllowUserToDeleteRows = false;
            personProfileGrid1.ReadOnly = true;
            personProfileGrid1.RowHeadersVisible = false;
            personProfileGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            personProfileGrid1.EnableHeadersVisualStyles = false;
            personProfileGrid1.Dock = DockStyle.Fill;
            personProfileGrid1.DefaultCellStyle.Font = Session.CurrentFont;
            personProfileGrid1.ColumnHeadersDefaultCellStyle.Font = Session.FontNormalBold;
            personProfileGrid1.RightToLeft = RightToLeft.Yes;
            // DoubleBuffered is a protected property of DataGridView, so it is set through
            // reflection to cut flicker while rows are redrawn; the null-conditional skips this if
            // the property cannot be found.
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(personProfileGrid1, true);
            personProfileGrid1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            personProfileGrid1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            personProfileGrid1.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders);
            personProfileGrid1.RowTemplate.Height = 30;
            personProfileGrid1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            personProfileGrid1.ColumnHeadersHeight = 32;
            // Clearing first means calling this method again rebuilds the two columns instead of
            // adding duplicates.
            personProfileGrid1.Columns.Clear();
            personProfileGrid1.Columns.AddRange(
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.Name,
                    HeaderText = "عنوان",
                    DataPropertyName = ElaText.Name,
                    Width = 150,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleRight,
                        Font = Session.FontNormalBold,
                        Padding = new Padding(5, 2, 5, 2),
                        WrapMode = DataGridViewTriState.True
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.Value,
                    HeaderText = "مقدار",
                    DataPropertyName = ElaText.Value,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Padding = new Padding(5, 5, 15, 5),
                        WrapMode = DataGridViewTriState.True
                    }
                }
            );
        }

        /// <summary>
        /// Appends one title/value row to the profile table, writing "-" when the value is null;
        /// nothing happens while _resultTable is null.
        /// </summary>
        private void AddProfileRow(string title, string value)
        {
            if (_resultTable == null)
                return;

            var row = _resultTable.NewRow();
            row[ElaText.Name] = title;
            row[ElaText.Value] = value ?? "-";
            _resultTable.Rows.Add(row);
        }

        /// <summary>
        /// Unbinds and discards the profile table, then hides every grid. It returns without
        /// touching controls once the form is disposed.
        /// </summary>
        private void ClearProfileGrid()
        {
            if (IsDisposed)
                return;

            if (personProfileGrid1 != null)
            {
                pnlProfile.SuspendLayout();
                try
                {
                    // The grid is unbound before the table reference is dropped, so the grid never
                    // stays bound to a table this form has already let go of.
                    personProfileGrid1.DataSource = null;
                    _resultTable = null;
                }
                finally
                {
                    pnlProfile.ResumeLayout();
                }
                personProfileGrid1.Visible = false;
            }

            HideAllGrids();
        }

        /// <summary>
        /// Rebuilds the seven fixed columns of dgvBaseInfo and binds it to the given table. Columns
        /// are cleared first, so repeated calls do not stack duplicate columns.
        /// </summary>
        private void SetupDataGridView(DataTable dataTable)
        {
            dgvBaseInfo.ShowTotals = false;
            dgvBaseInfo.Columns.Clear();
            dgvBaseInfo.AutoGenerateColumns = false;
            dgvBaseInfo.AllowUserToAddRows = false;
            dgvBaseInfo.ReadOnly = true;
            dgvBaseInfo.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvBaseInfo.Columns.AddRange(
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.Id,
                    HeaderText = Resources.Resources.ID,
                    DataPropertyName = ElaText.Id,
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.FullName,
                    HeaderText = Resources.Resources.FullName,
                    DataPropertyName = ElaText.FullName,
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.Balance,
                    HeaderText = Resources.Resources.BalanceAmount,
                    DataPropertyName = ElaText.Balance,
                    Width = 150,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.AccountNumber,
                    HeaderText = Resources.Resources.AccountNumber,
                    DataPropertyName = ElaText.AccountNumber,
                    Width = 150,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.ShebaNumber,
                    HeaderText = Resources.Resources.ShebaNumber,
                    DataPropertyName = ElaText.ShebaNumber,
                    Width = 230,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.CardNumber,
                    HeaderText = Resources.Resources.CardNumber,
                    DataPropertyName = ElaText.CardNumber,
                    Width = 550,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        WrapMode = DataGridViewTriState.True
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ElaText.MobileNumber,
                    HeaderText = Resources.Resources.MobileNumber,
                    DataPropertyName = ElaText.MobileNumber,
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                }
            );
            // The data source is assigned only after the columns exist, so binding fills them by
            // DataPropertyName; any table column without a matching name is not displayed.
            dgvBaseInfo.DataSource = dataTable;

            ThemeManager.SetupAlternatingRows(dgvBaseInfo, CurrentTheme);
        }

        /// <summary>
        /// Rebuilds the eight columns of dgvSystemicHistory and binds it to the given table, with
        /// the balance and debit columns shown as whole numbers with group separators.
        /// </summary>
        private void SetupDataGridViewDetail(DataTable dataTable)
        {
            dgvSystemicHistory.ShowTotals = false;
            dgvSystemicHistory.Columns.Clear();
            dgvSystemicHistory.AutoGenerateColumns = false;
            dgvSystemicHistory.AllowUserToAddRows = false;
            dgvSystemicHistory.ReadOnly = true;

            // اضافه کردن ستون‌ها
            dgvSystemicHistory.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn()
                {
                    // Each column's Name and DataPropertyName come from the same ElaText constant,
                    // so the table's column names must match these constants for the cells to
                    // fill.
                    Name = ElaText.Id,
                    HeaderText = Resources.Resources.ID,
                    DataPropertyName = ElaText.Id,
                    Width = 50,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter,
                    }
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.FullName,
                    HeaderText = Resources.Resources.FullName,
                    DataPropertyName = ElaText.FullName,
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }

                },

                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.PersonalCode,
                    HeaderText = Resources.Resources.PersonnelCode,
                    DataPropertyName = ElaText.PersonalCode,
                    Width = 80,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.MobileNumber,
                    HeaderText = Resources.Resources.MobileNumber,
                    DataPropertyName = ElaText.MobileNumber,
                    Width = 500,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.Balance,
                    HeaderText = Resources.Resources.Balance,
                    DataPropertyName = ElaText.Balance,
                    Width = 110,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N0"
                    }
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.DebitAmountTitle,
                    HeaderText = Resources.Resources.Debit,
                    DataPropertyName = ElaText.DebitAmountTitle,
                    Width = 110,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Format = "N0"
                    }
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.AccountNumber,
                    HeaderText = Resources.Resources.AccountNumber,
                    DataPropertyName = ElaText.AccountNumber,
                    Width = 110,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft
                    }
                },
                new DataGridViewTextBoxColumn()
                {
                    Name = ElaText.ApprovalStatus,
                    HeaderText = Resources.Resources.ApprovalStatus,
                    DataPropertyName = ElaText.ApprovalStatus,
                    Width = 100,
                    ReadOnly = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleCenter
                    }
                }
            });

            // Binding happens after the columns are added, so these columns are the ones bound and
            // no extra columns are generated.
            dgvSystemicHistory.DataSource = dataTable;

            // Style grid
            ThemeManager.SetupAlternatingRows(dgvSystemicHistory, CurrentTheme);
            // The handler is attached after DataSource is set, so it runs on later binding
            // completions of this grid.
            dgvSystemicHistory.DataBindingComplete += dgvFingerPrintReport_DataBindingComplete;
        }

        /// <summary>
        /// Sets row heights in the profile grid: the row titled "آدرس" grows 20 pixels for every
        /// line after the first, and all other rows are 30 pixels. It returns at once when the grid
        /// is null or has no rows.
        /// </summary>
        private void UpdateAutoSize()
        {
            if (personProfileGrid1 == null || personProfileGrid1.Rows.Count == 0) return;

            try
            {
                // Suspending layout keeps each row height change from triggering its own layout
                // pass; ResumeLayout in the finally block runs even if a height assignment throws.
                personProfileGrid1.SuspendLayout();

                // محاسبه مجدد ارتفاع ردیف‌ها برای متن‌های چند خطی
                foreach (DataGridViewRow row in personProfileGrid1.Rows)
                {
                    // The address row is found by its title text in the Name column, so changing
                    // that title in the code that adds rows would make it fall back to the plain
                    // 30-pixel height.
                    if (row.Cells[ElaText.Name].Value?.ToString() == "آدرس")
                    {
                        // برای ستون‌های متنی (مثل آدرس با چند خط)
                        var lines = (row.Cells[ElaText.Value].Value?.ToString() ?? "").Split('\n').Length;
                        var baseHeight = 30; // ارتفاع پایه
                        // For example, an address with 3 lines gives (3 - 1) * 20 = 40 extra
                        // pixels, so the row becomes 70 pixels high; an empty or null value splits
                        // into a single line and stays at 30.
                        var extraHeight = Math.Max(0, (lines - 1) * 20); // ارتفاع اضافی برای هر خط بعدی
                        row.Height = baseHeight + extraHeight;
                    }
                    else
                    {
                        row.Height = 30;
                    }
                }

                // به‌روزرسانی نمایش
                personProfileGrid1.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
            }
            finally
            {
                // Resumes the grid's layout after the height loop and the resize above.
                personProfileGrid1.ResumeLayout();
            }
        }

        #endregion
    }
}
