/*
 * Sets up and drives the settlement allocation form's two grids (invoices and settlement sources),
 * its statistics panel, its exports and its permission checks. Statistics are recomputed from the
 * invoice and source collections into akH, then written to labels and the progress bar. Selection
 * handlers read the single selected row of each grid to fill the detail labels, store the chosen
 * invoice and source ids, and enable akm only when both are chosen. Row colouring in the
 * RowPrePaint handlers uses the same danger, warning and success theme colours as the statistics
 * labels. OnFormClosing detaches the selection handlers and cancels pending work before the base
 * close runs.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.sp.SaleInvoiceSettlements
{
    /// <summary>
    /// فرم تخصیص تسویه فاکتورهای فروش - مدیریت تسویه فاکتورها با منابع مختلف
    /// </summary>
    public partial class FrmSettlementAllocationManager : BaseForm
    {
        #region Methods - Initialization

        /// <summary>
        /// تنظیم DataGridView منابع تسویه
        /// </summary>
        private void InitializeSourcesGridView()
        {
            // With auto-generation off, only the seven columns defined below appear, even though
            // the bound source view models may expose more properties; clearing first keeps
            // repeated calls from stacking duplicate columns.
            akq.AutoGenerateColumns = false;
            akq.Columns.Clear();

            // تنظیمات پایه
            akq.RowHeadersVisible = false;
            akq.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Single full-row selection is what lets UpdateSelectionDetails and
            // SourcesGrid_SelectionChanged read SelectedRows[0] as the one chosen source.
            akq.MultiSelect = false;
            akq.AllowUserToAddRows = false;
            akq.AllowUserToDeleteRows = false;
            akq.ReadOnly = true;
            akq.RowTemplate.Height = 28;
            akq.BorderStyle = BorderStyle.FixedSingle;
            akq.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            akq.ColumnHeadersHeight = 32;

            // شماره سند منبع
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "sourceDocNo",
                HeaderText = "شماره سند",
                DataPropertyName = "sourceDocNo",
                Width = 90
            });

            // تاریخ منبع
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "sourceDate",
                HeaderText = "تاریخ منبع",
                DataPropertyName = "sourceDate",
                Width = 80
            });

            // نوع منبع
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "sourceType",
                HeaderText = "نوع منبع",
                DataPropertyName = "sourceType",
                Width = 65
            });

            // مبلغ کل منبع
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "totalSourceAmount",
                HeaderText = "مبلغ کل",
                DataPropertyName = "totalSourceAmount",
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleRight
                }
            });

            // مبلغ استفاده شده
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "usedAmount",
                HeaderText = "مبلغ استفاده شده",
                DataPropertyName = "usedAmount",
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleRight
                }
            });

            // مبلغ باقیمانده
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "remainingAmount",
                HeaderText = "مبلغ باقیمانده",
                DataPropertyName = "remainingAmount",
                Width = 100,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    Format = "N2",
                    Alignment = DataGridViewContentAlignment.MiddleRight
                }
            });

            // شرح منبع
            akq.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "sourceDescription",
                HeaderText = "شرح",
                DataPropertyName = "sourceDescription",
                Width = 95
            });

            // رویدادهای دیدگاه
            akq.RowPrePaint += SourcesGrid_RowPrePaint;
            // A double-click on a data row reloads the whole form through RefreshFormData.
            akq.CellDoubleClick += Grid_CellDoubleClick;
        }

        /// <summary>
        /// راه‌اندازی BindingSource‌ها برای DataGridViews
        /// </summary>
        private void InitializeBindingSources()
        {
            // Each grid is bound through an intermediate binding source, so a row index in ako
            // lines up with the same index in ake (and akq with akf) as long as no sorting or
            // filtering is applied; the RowPrePaint handlers rely on this.
            akh.DataSource = ake;
            ako.DataSource = akh;

            akI.DataSource = akf;
            akq.DataSource = akI;
        }

        #endregion

        #region Methods - Statistics

        /// <summary>
        /// نمایش آمار محاسبه شده
        /// </summary>
        private void DisplayStatistics()
        {
            // Returns without recalculating when no statistics object has been stored yet.
            if (akH == null) return;

            // Recalculation stores its result in akH, so every label below reads the fresh values
            // rather than the previous snapshot.
            CalculateStatistics();

            // آماده‌سازی متن آمار فاکتورها
            akx.Text = $"  تعداد کل فاکتورها:  {akH.TotalInvoices}";

            // فاکتورهای تسویه نشده با پس‌زمینه قرمز
            akT.Text = $" تسویه نشده:  {akH.UnsettledInvoices}";
            // These three background colours match those used by InvoicesGrid_RowPrePaint, so each
            // label shares its colour with the grid rows of the same status.
            akT.BackColor = Session.CurrentTheme.DangerBackColor;

            // فاکتورهای تسویه جزئی با پس‌زمینه زرد
            akt.Text = $" تسویه جزئی:  {akH.PartiallySettledInvoices}";
            akt.BackColor = Session.CurrentTheme.WarningBackColor;

            // فاکتورهای تسویه کامل با پس‌زمینه سبز
            akU.Text = $" تسویه کامل:  {akH.FullySettledInvoices}";
            akU.BackColor = Session.CurrentTheme.SuccessBackColor;

            aku.Text = $"  مبلغ باقیمانده:  {akH.TotalRemainingDisplay}";
            akV.Text = $"  مبلغ تسویه شده:  {akH.TotalSettledDisplay}";

            akv.Text = $" تعداد منابع موجود:  {akH.TotalAvailableSources}";
            akW.Text = $"  مبلغ موجود:  {akH.TotalSourcesRemainingDisplay}";

            // The progress bar is updated last because it reads the percentage from the akH just
            // recomputed.
            UpdateProgressBar();
        }

        /// <summary>
        /// محاسبه آمار تسویه‌ها
        /// </summary>
        private SettlementStatisticsViewModel CalculateStatistics()
        {
            // A new view model starts with all counts and sums at zero, so a null collection
            // simply leaves its part of the statistics at zero.
            var vm = new SettlementStatisticsViewModel();

            if (ake != null)
            {
                // The three status counts each test a separate flag on the invoice view model;
                // this method does not check whether they add up to TotalInvoices.
                vm.TotalInvoices = ake.Count;
                vm.UnsettledInvoices = ake.Count(x => x.IsFullyUnsettled);
                vm.PartiallySettledInvoices = ake.Count(x => x.IsPartiallySettled);
                vm.FullySettledInvoices = ake.Count(x => x.IsFullySettled);
                vm.TotalRemainingAmount = ake.Sum(x => x.RemainingAmount);
                vm.TotalSettledAmount = ake.Sum(x => x.TotalSettlementAmount);
            }

            if (akf != null)
            {
                // For sources, the remaining and total amounts are summed separately; for example,
                // a source of 1000 with 400 used adds 600 to TotalSourcesRemaining and 1000 to
                // TotalSourcesAmount.
                vm.TotalAvailableSources = akf.Count;
                vm.TotalSourcesRemaining = akf.Sum(x => x.RemainingAmount);
                vm.TotalSourcesAmount = akf.Sum(x => x.TotalSourceAmount);
            }

            // The result is both cached in akH for DisplayStatistics and UpdateProgressBar and
            // returned to the caller.
            akH = vm;
            return vm;
        }

        /// <summary>
        /// به‌روزرسانی نوار پیشرفت تسویه
        /// </summary>
        private void UpdateProgressBar()
        {
            // With no statistics or zero invoices, the bar and its label are reset to zero instead
            // of reading ProgressPercentage.
            if (akH == null || akH.TotalInvoices == 0)
            {
                akw.Value = 0;
                akX.Text = "0%";
                return;
            }

            int percentage = akH.ProgressPercentage;
            // Only the bar value is capped at 100; the label shows the raw percentage, so 120
            // gives a full bar with the text "120%".
            akw.Value = Math.Min(percentage, 100);
            akX.Text = $"{percentage}%";
        }

        #endregion

        #region Methods - Details

        /// <summary>
        /// به‌روزرسانی اطلاعات تفصیلی جزئیات
        /// </summary>
        private void UpdateSelectionDetails()
        {
            // بررسی انتخاب‌های فاکتور و منبع
            bool invoiceSelected = ako.SelectedRows.Count > 0;
            bool sourceSelected = akq.SelectedRows.Count > 0;
            // akm is enabled only when a row is selected in both grids, since an allocation needs
            // both an invoice and a source.
            akm.Enabled = invoiceSelected && sourceSelected;

            if (invoiceSelected)
            {
                // If the selected row's bound item is not an invoice view model, only the label is
                // reset and akJ keeps its earlier value.
                var invoice = ako.SelectedRows[0].DataBoundItem as UnsettledInvoiceViewModel;
                if (invoice != null)
                {
                    akP.Text = $"فاکتور: {invoice.DocNo} - باقیمانده: {invoice.RemainingAmount:N2} {AppSettingsHolder.GetCurrencyName()}";
                    // The selected invoice id is kept in akJ for use by the form's other
                    // operations.
                    akJ = invoice.InvoiceId;
                }
                else
                {
                    akP.Text = "فاکتور انتخاب نشده است";
                }
            }
            else
            {
                akP.Text = "فاکتور انتخاب نشده است";
                // With no invoice selected, akJ is reset to zero, which stands for no selection
                // here.
                akJ = 0;
            }

            if (sourceSelected)
            {
                var source = akq.SelectedRows[0].DataBoundItem as UnusedSourceViewModel;
                if (source != null)
                {
                    akR.Text = $"منبع: {source.SourceType} - {source.SourceDisplayName} - موجود: {source.RemainingAmount:N2} {AppSettingsHolder.GetCurrencyName()}";
                    // As with invoices, akj holds the selected source id and is set back to zero
                    // below when nothing is selected.
                    akj = source.SourceId;
                }
                else
                {
                    akR.Text = "منبع انتخاب نشده است";
                }
            }
            else
            {
                akR.Text = "منبع انتخاب نشده است";
                akj = 0;
            }
        }

        #endregion

        #region Event Handlers - UI Events

        /// <summary>
        /// رویداد انتخاب سطر در جدول فاکتورها
        /// </summary>
        private void InvoicesGrid_SelectionChanged(object? sender, EventArgs e)
        {
            // The selection work runs through RunSafe with an error prefix; that helper receives
            // aA together with the message text.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aA, "خطا در برابر انتخاب سطر:");
        }

        /// <summary>
        /// رویداد انتخاب سطر در جدول منابع
        /// </summary>
        private void SourcesGrid_SelectionChanged(object? sender, EventArgs e)
        {
            // UpdateSelectionDetails already sets akj; the block below sets it again from the same
            // selected row.
            UpdateSelectionDetails();

            // به‌روزرسانی شناسه منبع انتخاب شده
            if (akq.SelectedRows.Count > 0)
            {
                var selectedSource = akq.SelectedRows[0].DataBoundItem as UnusedSourceViewModel;
                if (selectedSource != null)
                {
                    akj = selectedSource.SourceId;
                }
            }
            else
            {
                akj = 0;
            }
        }

        /// <summary>
        /// مدیریت دوبار کلیک روی سطر جدول
        /// </summary>
        private void Grid_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex below zero means the column header was double-clicked, which must not
            // trigger a reload.
            if (e.RowIndex < 0) return;
            RefreshFormData();
        }

        /// <summary>
        /// رویداد دکمه تسویه خودکار
        /// </summary>
        private void BtnAutoSettle_Click(object? sender, EventArgs e)
        {
            // The button handlers pass their work and a Persian error prefix to RunSafe instead of
            // using their own try/catch blocks.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aa, "خطا در واکنش به دکمه تسویه خودکار:");
        }

        /// <summary>
        /// رویداد دکمه حذف تسویه
        /// </summary>
        private void BtnDeleteSettlement_Click(object? sender, EventArgs e)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(aB, "خطا در واکنش به دکمه حذف تسویه:");
        }

        /// <summary>
        /// رویداد خروج از فرم
        /// </summary>
        private void BtnExit_Click(object? sender, EventArgs e)
        {
            // Guards against Close being called on a form that has already been disposed.
            if (IsDisposed) return;
            Close();
        }

        #endregion

        #region Methods - Refresh

        /// <summary>
        /// تعیین نوع تسویه بر اساس نسبت باقیمانده منبع
        /// </summary>
        private long DetermineSettlementType(decimal remainingAmount, decimal originalSourceAmount)
        {
            // Chooses a settlement type from two amounts. For example, remaining 0 gives Discount;
            // remaining 500 with source 0 gives Receipt; remaining 500 with source 1000 gives
            // Discount; remaining 1500 with source 1000 gives Return.
            if (remainingAmount <= 0)
                return (long)AppEnums.InvoiceSettlementType.Discount;

            // Checked only after a positive remaining amount, so a zero or negative source amount
            // yields Receipt.
            if (originalSourceAmount <= 0)
                return (long)AppEnums.InvoiceSettlementType.Receipt;

            // A source that covers the whole remaining amount, including an exact match, falls
            // under Discount.
            if (originalSourceAmount >= remainingAmount)
                return (long)AppEnums.InvoiceSettlementType.Discount;

            return (long)AppEnums.InvoiceSettlementType.Return;
        }

        /// <summary>
        /// به‌روزرسانی داده‌های فرم
        /// </summary>
        private void RefreshFormData()
        {
            // Reloading goes through RunSafe with an error prefix, matching the button handlers
            // above.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(ab, "خطا در به‌روزرسانی داده‌های فرم:");
        }

        #endregion

        #region Methods - Export

        /// <summary>
        /// انتخاب DataGridView فعال برای صادرات
        /// </summary>
        private DataGridView GetActiveGridView()
        {
            // A grid counts as active when it, or a control inside it such as an editing cell, has
            // focus; the invoice grid is checked first.
            if (ako.Focused || ako.ContainsFocus)
                return ako;

            if (akq.Focused || akq.ContainsFocus)
                return akq;

            // With neither grid focused, the first grid that has rows is chosen, the invoice grid
            // before the sources grid; null is returned when both are empty.
            if (ako.Rows.Count > 0)
                return ako;

            if (akq.Rows.Count > 0)
                return akq;

            return null;
        }

        /// <summary>
        /// ارسال به اکسل
        /// </summary>
        private void ExportToExcel()
        {
            if (IsDisposed) return;
            try
            {
                var dgv = GetActiveGridView();
                // Export ends without any message when there is no grid to export; ShowChart, by
                // contrast, warns the user.
                if (dgv == null)
                    return;

                // The current Persian date has its slashes replaced with dashes so it can be part
                // of a file name, then gets the report title added; the result serves as both the
                // file name and the sheet title.
                string currentTime = (DateTimeHelper.GetCurrentPersianDate()).Replace("/", "-").Trim() +
                                     " گزارش تسویه";

                Utilities.DataGridViewExport.ExcelExportHelper.ExportToExcel(
                    dgv, currentTime + ".xlsx", currentTime);
            }
            catch (Exception ex)
            {
                // Errors are logged first, and a message box is shown only if the form still
                // exists, so a form closed mid-export does not try to show UI.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "خطا در صدورات");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در صدورات: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// ارسال به پی دی اف
        /// </summary>
        private void ExportToPdf()
        {
            if (IsDisposed) return;
            try
            {
                var dgv = GetActiveGridView();
                if (dgv == null)
                    return;

                // QuestPDF requires a license type to be set before any document is generated, so
                // it is set on each export just before the helper call.
                QuestPDF.Settings.License = QuestPDF.Infrastructure.LicenseType.Community;

                // The PDF file name is fixed; the third argument is passed as true to the helper.
                Utilities.DataGridViewExport.QuestPdfExportHelper.ExportToPdf(
                    dgv, "گزارش تسویه.pdf", true);
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "خطا در صدورات به پی دی اف");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در صدورات: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// نمایش نمودار آماری
        /// </summary>
        private void ShowChart()
        {
            if (IsDisposed) return;
            try
            {
                var dgv = GetActiveGridView();
                if (dgv == null)
                {
                    // Unlike the exports, charting tells the user when neither grid is focused or
                    // has rows.
                    CustomMessageBox.Show(
                        "لطفاً ابتدا داده‌هایی را انتخاب کنید.",
                        "عدم وجود داده",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                var chartForm = new Belvivex.App.Forms.Common.ChartForm(dgv);
                // The chart opens modeless with this form as its owner, so it stays in front of
                // the form while the form remains usable.
                chartForm.Show(this);
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "خطا در نمایش نمودار");
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "خطا در نمایش نمودار: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Methods - Permissions

        /// <summary>
        /// بررسی دسترسی کاربر
        /// </summary>
        private bool CheckViewPermission()
        {
            // Each permission check shows its own warning and returns false, so the caller only
            // has to stop on false without showing another message.
            if (!Session.PermissionService.Check("SaleInvoice.View"))
            {
                CustomMessageBox.Show("شما مجوز نمایش لیست فاکتورهای فروش را ندارید.", "دسترسی",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// بررسی مجوز کاربر برای عملیات تسویه
        /// </summary>
        private bool CheckAutoSettlePermission()
        {
            // Automatic settlement has its own permission key, separate from the view permission
            // above.
            if (!Session.PermissionService.Check("Settlement.AutoCreate"))
            {
                CustomMessageBox.Show("شما مجوز اجرای تسویه خودکار را ندارید.", "دسترسی",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// بررسی مجوز کاربر برای حذف تسویه
        /// </summary>
        private bool CheckDeleteSettlementPermission()
        {
            // Deleting a settlement is checked against a third key, so a user may view invoices
            // yet not be allowed to delete settlements.
            if (!Session.PermissionService.Check("Settlement.Delete"))
            {
                CustomMessageBox.Show("شما مجوز حذف تسویه را ندارید.", "دسترسی",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// مدیریت خروج از فرم با پاک‌سازی کامل منابع
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Handlers are detached first so that selection changes during teardown do not run
                // UpdateSelectionDetails against controls that are being closed.
                KeyDown -= A;
                ako.SelectionChanged -= InvoicesGrid_SelectionChanged;
                akq.SelectionChanged -= SourcesGrid_SelectionChanged;

                // aki is stopped before it is disposed, and the null-conditional calls skip it
                // when it was never created.
                aki?.Stop();
                aki?.Dispose();

                // Each cancellation source is cancelled, disposed and set to null, so any later
                // null-conditional access skips it instead of touching a disposed object.
                akK?.Cancel();
                akK?.Dispose();
                akK = null;

                akk?.Cancel();
                akk?.Dispose();
                akk = null;
            }
            catch (Exception ex)
            {
                // Errors during cleanup are only logged, so base.OnFormClosing below still runs
                // and the close goes ahead.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "خطا در بستن فرم");
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Only akl is released here, and only on an explicit dispose; everything else is left
            // to the base form's disposal.
            if (disposing && akl != null)
            {
                akl.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// ایجاد متن تسویه بر اساس نوع
        /// </summary>
        private string BuildSettlementRemarks(long settlementType, string docNo)
        {
            // The long is cast back to the enum to pick the Persian remark text. Adjustment also
            // gets an automatic-marker suffix, and any value outside the four listed cases gets
            // the adjustment text without that suffix.
            return (AppEnums.InvoiceSettlementType)settlementType switch
            {
                AppEnums.InvoiceSettlementType.Receipt => "تسویه از طریق رسید مالی " + docNo,
                AppEnums.InvoiceSettlementType.Return => "تسویه از طریق برگشت از فروش  " + docNo,
                AppEnums.InvoiceSettlementType.Discount => "تسویه از طریق تخفیف  " + docNo,
                AppEnums.InvoiceSettlementType.Adjustment => "تسویه از طریق تعدیل  " + docNo + " - خودکار",
                _ => "تسویه از طریق تعدیل  " + docNo
            };
        }

        #endregion

        #region Methods - Events

        /// <summary>
        /// رویداد فرمت سطرهای فاکتور
        /// </summary>
        private void InvoicesGrid_RowPrePaint(object? sender, DataGridViewRowPrePaintEventArgs e)
        {
            // The row index is checked against ake because the grid row is matched to ake by
            // position through the binding chain.
            if (e.RowIndex < 0 || ake == null || e.RowIndex >= ake.Count) return;

            var vm = ake[e.RowIndex];
            if (vm == null) return;

            var row = ako.Rows[e.RowIndex];

            // Statuses other than these three leave the row's current background colour unchanged.
            switch (vm.SettlementStatus)
            {
                case AppEnums.InvoiceSettlementStatus.Pending:
                    row.DefaultCellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
                    break;

                case AppEnums.InvoiceSettlementStatus.PartiallySettled:
                    row.DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
                    break;

                case AppEnums.InvoiceSettlementStatus.FullySettled:
                    row.DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
                    break;
            }
        }

        /// <summary>
        /// رویداد فرمت منابع تسویه
        /// </summary>
        private void SourcesGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Uses the same position-based lookup as the invoice grid, this time into akf.
            if (e.RowIndex < 0 || akf == null || e.RowIndex >= akf.Count) return;

            var vm = akf[e.RowIndex];
            if (vm == null) return;
            var row = akq.Rows[e.RowIndex];

            // Checks run in order: a source with nothing left is marked danger even if it was
            // used; for example, total 1000 with used 400 and remaining 600 is warning, and used 0
            // with remaining 1000 is success.
            if (vm.RemainingAmount <= 0)
            {
                row.DefaultCellStyle.BackColor = Session.CurrentTheme.DangerBackColor;
            }
            else if (vm.UsedAmount > 0)
            {
                row.DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
            }
            else
            {
                row.DefaultCellStyle.BackColor = Session.CurrentTheme.SuccessBackColor;
            }
        }

        #endregion

        #region Methods - Auto Selection

        /// <summary>
        /// انتخاب خودکار فاکتور بر اساس شناسه
        /// </summary>
        private void SelectInvoiceById(long invoiceId)
        {
            try
            {
                // A linear scan stops at the first row whose bound invoice has the requested id;
                // if none matches, the selection and akJ stay as they were.
                foreach (DataGridViewRow row in ako.Rows)
                {
                    var invoice = row.DataBoundItem as UnsettledInvoiceViewModel;

                    if (invoice != null && invoice.InvoiceId == invoiceId)
                    {
                        // Clearing first keeps the single-selection state that SelectedRows[0]
                        // readers expect.
                        ako.ClearSelection();

                        // Selecting the row raises the grid's SelectionChanged event, which may
                        // update the detail labels.
                        row.Selected = true;

                        akJ = invoiceId;

                        // Scrolls so the selected row appears at the top of the visible area.
                        ako.FirstDisplayedScrollingRowIndex = row.Index;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged with the requested id; the user sees no message.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(
                    ex,
                    "خطا در خودکار گزینش فاکتور با شماره " + invoiceId);
            }
        }

        /// <summary>
        /// انتخاب خودکار منبع بر اساس شناسه
        /// </summary>
        private void SelectSourceById(long sourceId)
        {
            try
            {
                // Mirrors SelectInvoiceById for the sources grid, storing the match in akj and
                // leaving everything as it was when no row matches.
                foreach (DataGridViewRow row in akq.Rows)
                {
                    var source = row.DataBoundItem as UnusedSourceViewModel;

                    if (source != null && source.SourceId == sourceId)
                    {
                        akq.ClearSelection();

                        row.Selected = true;

                        akj = sourceId;

                        akq.FirstDisplayedScrollingRowIndex = row.Index;

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogError(
                    ex,
                    "خطا در خودکار گزینش منبع با شماره " + sourceId);
            }
        }

        #endregion

    }
}
