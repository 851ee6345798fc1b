/*
 * Copies the open accounting document's rows into a chosen document template, and checks a
 * document before saving. The apply handler refuses in View mode or when the document has no rows.
 * Otherwise it lets the user pick a template and confirm, then in one database transaction deletes
 * every existing row of that template, inserts the document rows and updates the template's audit
 * fields. Both methods read the shared in-memory row list _allDetails, and the database calls pass
 * _search.Token for cancellation. The validator shows the first failed rule and returns false: no
 * rows, unbalanced totals, or a date outside the session's fiscal year.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Belvivex.Core.Constants;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppConstants;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        private async Task BtnApplyAccTemplate_OnClick(object? sender, EventArgs e)
        {
            if (_currentMode == Belvivex.Core.Constants.AppEnums.FormMode.View)
            {
                CustomMessageBox.Show(
                    "این سند در حالت مشاهده سند و برای شما قفل است./n/r" +
                    "برای اعمال تغییرات ابتدا باز کنید.",
                    "هشدار",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                return;
            }

            // Stopping here also means the delete below can never leave the template with no rows.
            if (_allDetails.Count == 0)
            {
                CustomMessageBox.Show(
                @"در حالتی که سندی وجود ندارد قادر به اعمال الگو نمی باشید.
                ابتدا سند را ذخیره کنید یا سطرهای سند را انتخاب نمایید",
                "هشدار",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
                );
                return;
            }

            try
            {
                using var frmSelector = new FrmAccDocTemplateSelector(_dbContextFactory, Session.Current.FiscalYearId, false);

                if (await FormDialogHelper.ShowDialogAsync(frmSelector, this) != DialogResult.OK)
                {
                    return;
                }
                var selectedTemplate = frmSelector.SelectedTemplate;

                // An OK result with no selection is treated the same as cancelling.
                if (selectedTemplate == null)
                {
                    return;
                }

                var confirmMessage = $"آیا می‌خواهید قالب '{selectedTemplate.Name}' را روی این سند اعمال کنید؟\nتعداد سطرهای سند: {_allDetails.Count:N0}." + "\nمحتوای فعلی سند حفظ شده و به آن اضافه می‌شود.";
                if (CustomMessageBox.Show(
                        confirmMessage,
                        "تایید عملیات",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning
                    ) != DialogResult.Yes)
                {
                    return;
                }

                await using var db = await _dbContextFactory.CreateDbContextAsync(_search.Token);
                await using var tx = await db.Database.BeginTransactionAsync(_search.Token);
                try
                {
                    // The template is reloaded through this context so that its audit fields are
                    // tracked and saved. If the template no longer exists, the exception leads to
                    // the rollback below.
                    var selectedTemplateDb = await db.AccDocTemplates.FirstOrDefaultAsync(t => t.Id == selectedTemplate.Id, _search.Token);
                    if (selectedTemplateDb is null) throw new Exception("قالب انتخاب شده معتبر نیست.");


                    // Existing template rows are removed rather than merged, so after saving the
                    // template holds exactly the document's rows.
                    var details = await db.AccDocTemplateDetails.Where(d => d.TemplateId == selectedTemplateDb.Id).ToListAsync(_search.Token);
                    if (details.Any()) db.AccDocTemplateDetails.RemoveRange(details);

                    long nextSortIndex = 1;

                    // Rows are renumbered from 1 in SortIndex order, which closes gaps: document
                    // rows with SortIndex 2, 5, 9 become template rows 1, 2, 3. Debit and Credit
                    // are not copied, so the template keeps accounts and descriptions only.
                    foreach (var item in _allDetails.OrderBy(x => x.SortIndex))
                    {
                        // تبدیل ViewModel به Entity دیتابیس (بدون Id، تا همه رکوردها جدید ثبت شوند)
                        var entity = new AccDocTemplateDetails
                        {
                            TemplateId = selectedTemplateDb.Id,
                            SortIndex = nextSortIndex++,
                            ChartOfAccountId = item.ChartOfAccountId,
                            FloatAccountId = item.FloatAccountId,
                            DepartmentAccountId = item.DepartmentAccountId,
                            ProjectAccountId = item.ProjectAccountId,
                            Description = item.Description
                        };

                        await db.AccDocTemplateDetails.AddAsync(entity, _search.Token);
                    }

                    // آپدیت سربرگ قالب
                    selectedTemplateDb.UpdatedBy = Session.Current.UserId;
                    // The timestamp comes from the database server through this context, not from
                    // the local clock.
                    selectedTemplateDb.UpdateServerDateTime = DateTimeHelper.GetServerDateTime(db);
                    // Each successful apply raises the version by exactly one.
                    selectedTemplateDb.UpdateVersion++;

                    // The deletes, inserts and header update are saved together and committed as
                    // one unit, so a failure leaves the old template rows in place.
                    await db.SaveChangesAsync(_search.Token);
                    await tx.CommitAsync(_search.Token);

                    var infoMessage = $"قالب '{selectedTemplateDb.Name}' با موفقیت بر روی سند اعمال شد.\nتعداد {_allDetails.Count:N0} سطر به سند اضافه گردید.";

                    DialogHelper.ShowSuccessAuto(infoMessage, "عملیات موفق", 2);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex, "خطا در اتصال قالب به سند");
                    // Rolling back and then rethrowing hands the error to the outer catch, which
                    // logs it again and reports it to the user.
                    await tx.RollbackAsync(_search.Token);
                    throw;
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "خطا در اتصال قالب به سند ");
                // Skips the message when the form was closed while an await was pending.
                if (!IsDisposed)
                {
                    CustomMessageBox.Show(
                        "عملیات با خطا مواجه شد: " + ex.Message,
                        "خطا",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }
            }
        }

        /// <summary>
        /// Checks run in this order and stop at the first failure, so the user sees one error at a
        /// time. True means all three checks passed.
        /// </summary>
        private async Task<bool> ValidateDocumentAsync()
        {
            // 1. بررسی وجود حداقل یک ردیف
            if (_allDetails.Count == 0)
            {
                CustomMessageBox.Show("سند نمی‌تواند خالی باشد. حداقل یک سطر وارد کنید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // 2. بررسی تراز بودن مبالغ
            decimal totalDebit = _allDetails.Sum(x => x.Debit);
            decimal totalCredit = _allDetails.Sum(x => x.Credit);
            // The tolerance is 0.01. Totals of 100.005 and 100.000 differ by 0.005 and pass, while
            // 100.02 against 100.00 fails.
            if (Math.Abs(totalDebit - totalCredit) > 0.01m)
            {
                CustomMessageBox.Show("جمع مبالغ بدهکار و بستانکار با هم برابر نیست.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // 3. بررسی بازه تاریخ
            DateTime docDate = DateTimeHelper.ToGregorianDate(_maskedTextDate.Text);
            // The date text is converted with ToGregorianDate before comparing. Both fiscal-year
            // bounds are inclusive.
            if (docDate < Session.Current.FiscalYearStartDate || docDate > Session.Current.FiscalYearEndDate)
            {
                CustomMessageBox.Show($"تاریخ سند باید بین {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearStartDate)} و {DateTimeHelper.ToPersianDate(Session.Current.FiscalYearEndDate)} باشد.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
    }
}
