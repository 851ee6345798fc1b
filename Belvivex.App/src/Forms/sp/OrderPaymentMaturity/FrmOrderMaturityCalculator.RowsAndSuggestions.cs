/*
 * Handles the maturity rows of one order, whether entered by hand or suggested, and keeps the
 * status label and footer in step with them. All methods share _displayList, which the grid reads
 * through _bs, and the _isReadOnly and _hasExistingCalculation flags. A manual row goes from
 * BtnAdd_Click to ShowAddRowDialog, which caps the amount at the remaining total, and the row is
 * added as Negotiated. An automatic schedule runs in order through ShowSuggestionSetupDialog,
 * CalculateMaturitySuggestion (which uses SplitIntoRoundedChunks and GenerateReadonlySchedule) and
 * ApplySuggestionToGrid, and its rows are marked Suggested so ClearSuggestions can drop them
 * without touching manual rows.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        /// <summary>
        /// بررسی مغایرت و نمایش میزان اختلاف
        /// </summary>
        private void UpdateStatusDisplay()
        {
            // The remaining amount decides the status text, and the revised total is the upper
            // bound it is compared against.
            decimal remaining = GetRemainingToCalculate();
            decimal totalNegative = GetTotalNegativeAmount();
            // Example: TotalAmount 10,000,000 with negative adjustments summing to -2,000,000
            // gives a revised total of 12,000,000, so a remaining 12,000,000 still counts as
            // nothing spread.
            decimal revisedTotal = _order.TotalAmount;
            if (totalNegative < 0) // در صورت وجود اصلاحیه‌های منفی (برگشت)
                revisedTotal += Math.Abs(totalNegative);
            // Zero remaining counts as balanced. Anything below the revised total shows the gap,
            // and anything else (nothing spread yet) shows the no-calculation text.
            if (remaining == 0)
                lblMaturityStatus.Text = Belvivex.App.Properties.Resources.MaturityBalancedStatus;
            else if (remaining < revisedTotal)
                lblMaturityStatus.Text = $"{Belvivex.App.Properties.Resources.MaturityDifferenceStatusPrefix} {remaining.ToString(Belvivex.App.Properties.Resources.CurrencyFormat)} {Belvivex.App.Properties.Resources.MaturityDifferenceStatusSuffix}";
            else
                lblMaturityStatus.Text = Belvivex.App.Properties.Resources.NoCalculation;
        }

        /// <summary>
        /// بروزرسانی روزهای اختلاف و محاسبه مجدد میانگین سررسید (روز)
        /// </summary>
        private void RecalculateRow(MaturityDetailDisplayModel model)
        {
            // ۱. محاسبه روزهای اختلاف
            DateTime orderDate = GetOrderDate();
            // TimeSpan.Days keeps only whole days, so part of a day is dropped, and a date before
            // the order date gives a negative difference. Example: ten days after the order gives
            // 10, and an amount of 5,000,000 then weighs 50,000,000.
            model.DaysDiff = (model.EffectiveDateValue - orderDate).Days;

            // ۲. محاسبه حاصلضرب مبلغ در روز (برای مخرج و صورت کسر)
            // این فیلد در دیتابیس به عنوان SUM(Amount * DaysDifference) برای محاسبه میانگین استفاده می‌شود
            model.WeightedDays = model.Amount * model.DaysDiff;

            // بروزرسانی مستقیم نمایشگر فوتر بدون نیاز به بازسازی کل جدول
            dgvMaturity.Refresh();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // Read-only forms ignore the button, so no row can be added to a calculation that must
            // not change.
            if (_isReadOnly) return;

            // The remaining amount is both the guard below and the ceiling the dialog enforces on
            // the entered amount.
            decimal remain = GetRemainingToCalculate();

            if (remain <= 0)
            {
                CustomMessageBox.Show(Belvivex.App.Properties.Resources.NoRemainingToCalculate, Belvivex.App.Properties.Resources.MessageTitleInformation);
                return;
            }

            // متد جدید برای دیالوگ سفارشی
            var diagResult = ShowAddRowDialog(remain);
            // Cancel and rejected input both come back unconfirmed, so nothing is added in either
            // case.
            if (!diagResult.Confirmed) return;

            // New rows are numbered one past the current highest, so gaps left by removed rows are
            // not reused. An empty list starts at 1.
            int currentMax = _displayList.Any() ? _displayList.Max(x => x.RowNumber) : 0;
            var nowDate = GetOrderDate();
            // Same whole-day difference as RecalculateRow, so manual rows weigh the same way as
            // recalculated ones.
            int days = (diagResult.SelectedDate - nowDate).Days;

            // Negotiated status keeps this row when suggestions are replaced or rejected, since
            // those only remove Suggested rows.
            _displayList.Add(new MaturityDetailDisplayModel
            {
                RowNumber = currentMax + 1,
                SourceTypeId = (long)diagResult.SelectedPaymentType,
                PaymentType = AppEnumHelper.GetName(diagResult.SelectedPaymentType),
                EffectiveDate = DateTimeHelper.ToPersianDate(diagResult.SelectedDate),
                EffectiveDateValue = diagResult.SelectedDate,
                Amount = diagResult.SelectedAmount,
                DaysDiff = days,
                WeightedDays = diagResult.SelectedAmount * days,
                Status = OrderMaturityDetailStatus.Negotiated,
                IsFromExistingCalculation = false,
                Description = diagResult.Description
            });

            // Same refresh as in ApplySuggestionToGrid. Without it, the new row would not appear.
            _bs.ResetBindings(false);
            // The footer is refreshed after the rebinding so it reflects the row just added.
            UpdateFooterError();
        }

        /// <summary>
        /// Builds its form in code and returns a tuple. Confirmed is true only when OK was pressed
        /// and the amount passed both checks. The other fields hold defaults whenever it is false.
        /// </summary>
        private (bool Confirmed, decimal SelectedAmount, DateTime SelectedDate, InvoiceSettlementType SelectedPaymentType, string Description) ShowAddRowDialog(decimal maxAmount)
        {
            using var frm = new BaseForm { Text = Properties.Resources.MaturityAddRowDialogTitle, Size = new Size(380, 380), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.Sizable, MaximizeBox = false, MinimizeBox = false };

            // selectedDate starts at DateTime.Now, and the only handler that changes it, the
            // current-date button, sets it to DateTime.Now again and refreshes the label.
            DateTime selectedDate = DateTime.Now;
            InvoiceSettlementType selectedPaymentType = InvoiceSettlementType.CashInvoice;
            // The combo items are added in this list's order, so a combo index maps straight back
            // to the enum value at the same position.
            var OptionalTypes = Enum.GetValues(typeof(InvoiceSettlementType))
                .Cast<InvoiceSettlementType>()
                .Select(c => new { Value = c, Description = AppEnumHelper.GetName(c) })
                .ToList();

            var lbl1 = new Label { Text = Belvivex.App.Properties.Resources.MaturityDialogTypeLabel, Location = new Point(10, 40), Size = new Size(130, 25), TextAlign = ContentAlignment.MiddleRight };
            var cmbPayType = new ComboBox
            {
                Location = new Point(140, 40),
                Size = new Size(130, 25),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // لیست کشویی برای انتخاب نوع پرداخت
            foreach (var item in OptionalTypes)
            {
                cmbPayType.Items.Add(item.Description);
            }
            string defaultSelectedType = AppEnumHelper.GetName(InvoiceSettlementType.CashInvoice);
            int selectedIndex = cmbPayType.Items.IndexOf(defaultSelectedType);
            // CashInvoice is chosen by its display name. If that name is not among the items, the
            // first item is selected instead.
            cmbPayType.SelectedIndex = selectedIndex >= 0 ? selectedIndex : 0;
            // The handler is attached after the initial selection, so selectedPaymentType keeps
            // its CashInvoice start value until the user picks another item.
            cmbPayType.SelectedIndexChanged += (s, e) =>
            {
                if (cmbPayType.SelectedIndex >= 0)
                    selectedPaymentType = OptionalTypes[cmbPayType.SelectedIndex].Value;
            };
            //نمایش تاریخ شمسی
            var btnCurrentPersian = new Button
            {
                Text = Belvivex.App.Properties.Resources.MaturityDialogCurrentDateButton,
                BackgroundImage = global::Belvivex.App.Properties.Resources.Calendar24x24,
                BackgroundImageLayout = ImageLayout.None,
                RightToLeft = RightToLeft.No,
                TextAlign = ContentAlignment.MiddleRight,
                Location = new Point(40, 90),
                Size = new Size(95, 28),
                FlatStyle = FlatStyle.Flat
            };
            var lblDateResult = new Label { Text = DateTimeHelper.ToPersianDate(DateTime.Now), Location = new Point(140, 90), Size = new Size(100, 25), ForeColor = Color.DarkRed, TextAlign = ContentAlignment.MiddleLeft };
            btnCurrentPersian.Click += (s, e) =>
            {
                selectedDate = DateTime.Now;
                lblDateResult.Text = DateTimeHelper.ToPersianDate(selectedDate);
            };

            var lbl2 = new Label { Text = Belvivex.App.Properties.Resources.MaturityDialogAmountLabel, Location = new Point(10, 135), Size = new Size(130, 25), Font = Session.FontNormalBold, TextAlign = ContentAlignment.MiddleRight };
            // Shows the ceiling with the currency name so the user sees how much can still be
            // assigned.
            var lblMaxVal = new Label { Location = new Point(140, 135), Size = new Size(150, 25), Font = Session.FontNormalBold, TextAlign = ContentAlignment.MiddleLeft, Text = maxAmount.ToString(Belvivex.App.Properties.Resources.CurrencyFormat) + " " + AppSettingsHolder.GetCurrencyName() };

            var lblInput = new Label { Text = Belvivex.App.Properties.Resources.MaturityDialogValueLabel, Location = new Point(10, 180), Size = new Size(130, 25), Font = Session.FontNormalBold, TextAlign = ContentAlignment.MiddleRight };
            // The box is prefilled with the full remaining amount, and three-digit grouping
            // inserts separators as the user types, which is why the parse below strips them.
            var txtInput = new TextBox { Location = new Point(140, 180), Size = new Size(110, 25), Text = maxAmount.ToString(Belvivex.App.Properties.Resources.CurrencyFormat) };
            ThreeDigitFormatter.EnableThreeDigitGrouping(txtInput);
            var lblDetail = new Label { Text = Belvivex.App.Properties.Resources.MaturityDialogDescriptionLabel, Location = new Point(10, 225), Size = new Size(130, 25), Font = Session.FontNormalBold, TextAlign = ContentAlignment.MiddleRight };
            // The default description is a manual-adjustment prefix followed by today's Persian
            // date. The user may overwrite it.
            var txtDetail = new TextBox { Location = new Point(140, 225), Size = new Size(200, 25), Text = Belvivex.App.Properties.Resources.MaturityManualAdjustmentPrefix + DateTimeHelper.ToPersianDate(DateTime.Now) ,Multiline = false,
            Font = Session.FontNormal
            };

            var btnOk = new Button { Text = Belvivex.App.Properties.Resources.MaturityDialogApplyButton, Location = new Point(150, 275), Size = new Size(90, 28), DialogResult = DialogResult.OK, FlatStyle = FlatStyle.Flat };
            var btnCancel = new Button { Text = Belvivex.App.Properties.Resources.Cancel, Location = new Point(250, 275), Size = new Size(90, 28), DialogResult = DialogResult.Cancel, FlatStyle = FlatStyle.Flat };

            frm.Controls.AddRange(new Control[] { lbl1, cmbPayType, lblDateResult, btnCurrentPersian, lbl2, lblMaxVal, lblInput, txtInput, lblDetail, txtDetail, btnOk, btnCancel });
            // Enter triggers OK and Escape triggers Cancel, and each button's DialogResult closes
            // the form with that result.
            frm.AcceptButton = btnOk; frm.CancelButton = btnCancel;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Separators are removed before parsing. Example: "2,500,000" becomes 2500000.
                // Text that is not a number, zero or a negative amount gives a warning and an
                // unconfirmed result.
                if (!decimal.TryParse(txtInput.Text.Replace(Belvivex.App.Properties.Resources.Comma, string.Empty), out decimal amt) || amt <= 0)
                {
                    CustomMessageBox.Show(Belvivex.App.Properties.Resources.AmountMustBePositive, CommonFormTitles.Warning);
                    return (false, 0, DateTime.Now, InvoiceSettlementType.CashInvoice, string.Empty);
                }

                // An amount equal to the remaining total is accepted, and only a larger one is
                // refused.
                if (amt > maxAmount)
                {
                    // The resource text carries a literal {0} placeholder, which is filled here
                    // with the formatted ceiling.
                    CustomMessageBox.Show(Belvivex.App.Properties.Resources.AmountCannotBeGreaterThanRemaining.Replace("{0}", maxAmount.ToString(Belvivex.App.Properties.Resources.CurrencyFormat)), CommonFormTitles.Warning);
                    return (false, 0, DateTime.Now, InvoiceSettlementType.CashInvoice, string.Empty);
                }

                string desc = txtDetail.Text?.Trim() ?? string.Empty;
                return (true, amt, selectedDate, selectedPaymentType, desc);
            }
            return (false, 0, DateTime.Now, InvoiceSettlementType.CashInvoice, string.Empty);
        }

        private void BtnAutoSuggest_Click(object sender, EventArgs e)
        {
            if (_isReadOnly) return;

            // With an earlier calculation loaded, Suggested rows are cleared before the remaining
            // amount is read.
            if (_hasExistingCalculation)
            {
                ClearSuggestions();
            }

            decimal currentRemaining = GetRemainingToCalculate();

            if (currentRemaining <= 0)
            {
                CustomMessageBox.Show(Belvivex.App.Properties.Resources.NoRemainingToCalculate, Belvivex.App.Properties.Resources.MessageTitleInformation);
                return;
            }

            // ۱. نمایش فرم منفصل جهت دریافت پارامترهای ورودی کاربر
            var dialogParams = ShowSuggestionSetupDialog(currentRemaining);
            // Null means the setup dialog was cancelled, and the grid stays as it is.
            if (dialogParams == null) return;

            // ۲. انجام محاسبات استاندارد حسابداری
            var suggestionResult = CalculateMaturitySuggestion(dialogParams);

            // ۳. به‌روزرسانی نهایی جدول با داده‌های خالص
            ApplySuggestionToGrid(suggestionResult);
            UpdateFooterError();
        }

        /// <summary>
        /// ۱. فرم دریافت پارامتر های ورودی محاسبات
        /// </summary>
        private SuggestionParameters ShowSuggestionSetupDialog(decimal remainingAmount)
        {
            using var dlg = new BaseForm
            {
                Text = Belvivex.App.Properties.Resources.SuggestionSetupDialogTitle,
                Size = new Size(340, 350),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.Sizable,
                MaximizeBox = false,
                MinimizeBox = false
            };

            var lblInfo = new Label { Text = string.Format(Belvivex.App.Properties.Resources.SuggestionRemainingAmountLabel, remainingAmount.ToString(Belvivex.App.Properties.Resources.CurrencyFormat)), Location = new Point(15, 25), Size = new Size(280, 30), Font = Session.FontBigBold, ForeColor = Color.Blue };

            var lblCount = new Label { Text = Belvivex.App.Properties.Resources.SuggestionNewSecurityCountLabel, Location = new Point(25, 70), Size = new Size(150, 25) };
            // Between 1 and 20 new documents may be requested, and this count sets the length of
            // the amount array built later.
            var numCount = new NumericUpDown { Location = new Point(180, 70), Size = new Size(60, 25), Minimum = 1, Maximum = 20, Value = 1 };

            var lblInterval = new Label { Text = Belvivex.App.Properties.Resources.SuggestionIntervalDaysLabel, Location = new Point(25, 110), Size = new Size(150, 25) };
            // The gap between consecutive due dates is 1 to 90 days, with 30 as the default.
            var numInterval = new NumericUpDown { Location = new Point(180, 110), Size = new Size(60, 25), Minimum = 1, Maximum = 90, Value = 30 };

            var lblTarget = new Label { Text = Belvivex.App.Properties.Resources.SuggestionTargetDaysLabel, Location = new Point(25, 150), Size = new Size(150, 25) };
            // Value is set after Minimum and Maximum in the initializer, so a configured default
            // outside 1 to 1825 makes the NumericUpDown setter throw.
            var numTarget = new NumericUpDown { Location = new Point(180, 150), Size = new Size(60, 25), Minimum = 1, Maximum = 1825, Value = AppSettingsHolder.CurrentSettings.DefaultSettellmentDays };
            var lblPaymentType = new Label { Text = Properties.Resources.PaymentType, Location = new Point(25, 190), Size = new Size(150, 25) };
            var OptionalTypes = Enum.GetValues(typeof(InvoiceSettlementType))
                .Cast<InvoiceSettlementType>()
                .Select(c => new { Value = c, Description = AppEnumHelper.GetName(c) })
                .ToList();
            var cmbPaymentType = new ComboBox
            {
                Location = new Point(180, 190),
                Size = new Size(110, 25),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // لیست کشویی برای انتخاب نوع پرداخت
            foreach (var item in OptionalTypes)
            {
                // Here the payment type is kept as its display name, not as the enum. The grid
                // step turns it back into a source type id with ResolveSourceTypeId.
                cmbPaymentType.Items.Add(item.Description);
            }
            string defaultSelectedType = AppEnumHelper.GetName(InvoiceSettlementType.CashInvoice);
            int selectedIndex = cmbPaymentType.Items.IndexOf(defaultSelectedType);
            cmbPaymentType.SelectedIndex = selectedIndex >= 0 ? selectedIndex : 0;
            var btnConfirm = new Button { Text = Belvivex.App.Properties.Resources.SuggestionCalculateButton, Location = new Point(60, 250), Size = new Size(110, 28), DialogResult = DialogResult.OK, BackColor = Color.LightGreen };
            // Despite its name, this button carries the Cancel text and result.
            var btnOptimal = new Button { Text = Belvivex.App.Properties.Resources.Cancel, Location = new Point(190, 250), Size = new Size(100, 28), DialogResult = DialogResult.Cancel };

            dlg.Controls.AddRange(new Control[] { lblInfo, lblCount, numCount, lblInterval, numInterval, lblTarget, numTarget, lblPaymentType, cmbPaymentType, btnConfirm, btnOptimal });

            // Only OK yields parameters. If no payment type is selected, the CashInvoice name is
            // used.
            return dlg.ShowDialog() == DialogResult.OK ? new SuggestionParameters
            {
                NewDocumentCount = (int)numCount.Value,
                IntervalDays = (int)numInterval.Value,
                TargetMaturityDays = (int)numTarget.Value,
                RemainingAmount = remainingAmount,
                PaymentType = cmbPaymentType.SelectedItem?.ToString() ?? AppEnumHelper.GetName(InvoiceSettlementType.CashInvoice),
            } : null;
        }

        /// <summary>
        /// ۲. هسته محاسباتی باقیمانده (خالص‌سازی اعداد)
        /// </summary>
        private MaturitySuggestionResult CalculateMaturitySuggestion(SuggestionParameters param)
        {
            var result = new MaturitySuggestionResult();

            // Current rows take part in the average through their total amount and total weighted
            // days.
            var currentItems = _displayList.ToList();
            decimal currentSumAmount = currentItems.Sum(x => x.Amount);
            decimal currentSumWeight = currentItems.Sum(x => x.WeightedDays);

            // ایجاد لیست مبالغ (گرد شده به مضرب هزار، مانده در مبلغ اول)
            decimal[] calculateAmountForNewItems = SplitIntoRoundedChunks(param.RemainingAmount, param.NewDocumentCount);

            // محاسبه فاصله اولیه
            decimal rawFirstDays = (
                ((decimal)param.TargetMaturityDays * (currentSumAmount + param.RemainingAmount))
                - currentSumWeight
                - ((decimal)param.IntervalDays * calculateAmountForNewItems.Select((c, i) => c * i).Sum())
            ) / calculateAmountForNewItems.Sum();

            int nextFirstDaysDiff;
            // A raw value below 1 becomes 1. A value above twice the target is replaced by half
            // the target, using integer division and never less than 1. Example: target 60 and raw
            // 150 give 30. Any other value is truncated, so 30.7 becomes 30.
            if (rawFirstDays < 1)
                nextFirstDaysDiff = 1;
            else if (rawFirstDays > (param.TargetMaturityDays * 2))
                nextFirstDaysDiff = Math.Max(1, param.TargetMaturityDays / 2);
            else
                nextFirstDaysDiff = (int)(rawFirstDays);

            result.NewSuggestedItems = GenerateReadonlySchedule(
                calculateAmountForNewItems,
                param.IntervalDays,
                nextFirstDaysDiff,
                param.PaymentType);

            // The combined average uses the new weights, so the clamping and truncation above
            // appear here as a gap from the target.
            result.FinalAverageDays =
                (
                currentSumWeight
                + result.NewSuggestedItems.Sum(c => c.Weight)
                )
                / (currentSumAmount + param.RemainingAmount);
            // The gap is rounded to whole days with Math.Round's default rounding to even, and a
            // gap within 3 days either way counts as achievable.
            result.Difference = (int)Math.Round(result.FinalAverageDays - param.TargetMaturityDays);
            result.IsAchievable = Math.Abs(result.Difference) <= 3;

            return result;
        }

        /// <summary>
        /// ۳. فقط تولید ساختار روی تقویم (بدون دستکاری مبالغ)
        /// </summary>
        private List<NewMaturitySuggestion> GenerateReadonlySchedule(decimal[] amounts, int interval, int firstDays, string paymentType)
        {
            var suggestions = new List<NewMaturitySuggestion>();
            DateTime orderDate = GetOrderDate();

            for (int i = 0; i < amounts.Length; i++)
            {
                // Due days rise by the interval from the first day. A value under 1 is raised to
                // 1.
                int targetDays = firstDays + (i * interval);
                if (targetDays < 1) targetDays = 1;

                // Index is 1-based. The date is the order date plus the due days, and the weight
                // is amount times days, the same measure the grid rows use.
                suggestions.Add(new NewMaturitySuggestion
                {
                    Index = i + 1,
                    EffectiveDate = orderDate.AddDays(targetDays),
                    Amount = amounts[i],
                    DaysDiff = targetDays,
                    Weight = amounts[i] * targetDays,
                    PaymentType = paymentType ?? AppEnumHelper.GetName(InvoiceSettlementType.CashInvoice)
                });
            }

            return suggestions;
        }

        decimal[] SplitIntoRoundedChunks(decimal remainingAmount, int documentCount)
        {
            // A single document takes the whole amount unrounded.
            if (documentCount == 1) return new[] { remainingAmount };
            // Every document after the first gets the equal share rounded down to a multiple of
            // 1,000, and the first absorbs the rest so the sum stays exact. Example: 10,000,000 in
            // 3 gives 3,333,000 twice and 3,334,000 first. Below 1,000 per document the later
            // chunks are 0 and the first gets everything.
            decimal baseAmountRaw = Math.Floor(remainingAmount / documentCount / 1_000m) * 1_000m;
            decimal[] calculatedAmounts = new decimal[documentCount];
            calculatedAmounts[0] = remainingAmount - (baseAmountRaw * (documentCount - 1));

            for (int i = 1; i < documentCount; i++)
                calculatedAmounts[i] = baseAmountRaw;

            return calculatedAmounts;
        }

        /// <summary>
        /// ۴. نمایش نهایی اقلام در جدول برای تایید یا ویرایش دستی
        /// </summary>
        private void ApplySuggestionToGrid(MaturitySuggestionResult result)
        {
            // Rows added here are marked Suggested, so a later suggestion and ClearSuggestions
            // remove them; rows added through BtnAdd_Click are Negotiated and stay.
            _displayList.RemoveAll(x => x.Status == OrderMaturityDetailStatus.Suggested);
            // Numbering continues after the highest row left once old suggestions are removed.
            int rowNumberOffset = _displayList.Any() ? _displayList.Max(x => x.RowNumber) : 0;

            foreach (var sugg in result.NewSuggestedItems)
            {
                rowNumberOffset++;
                // Each suggestion becomes a Suggested row, and its Persian date text and the
                // DateTime value are built from the same date.
                _displayList.Add(new MaturityDetailDisplayModel
                {
                    RowNumber = rowNumberOffset,
                    MaturityDetailId = null,
                    SourceTypeId = ResolveSourceTypeId(sugg.PaymentType),
                    PaymentType = sugg.PaymentType,
                    EffectiveDate = DateTimeHelper.ToPersianDate(sugg.EffectiveDate),
                    EffectiveDateValue = sugg.EffectiveDate,
                    Amount = sugg.Amount,
                    DaysDiff = sugg.DaysDiff,
                    WeightedDays = sugg.Weight,
                    Status = OrderMaturityDetailStatus.Suggested,
                    IsFromExistingCalculation = !_hasExistingCalculation,
                    Description = $"{Belvivex.App.Properties.Resources.AutoSuggestedMaturityPrefix}{DateTimeHelper.ToPersianDate(DateTime.Now)}"
                });
            }

            // The list instance is unchanged and List<T> raises no change notifications. Resetting
            // the bindings makes the grid re-read the rows.
            _bs.ResetBindings(false);
            // The footer is updated after the rebinding so it counts the new suggested rows.
            UpdateFooterError();
        }

        private void BtnRejectSuggestion_Click(object sender, EventArgs e)
        {
            // Read-only forms keep their suggestions.
            if (_isReadOnly) return;

            ClearSuggestions();
        }

        /// <summary>
        /// حذف اقلام پیشنهادی از جدول
        /// </summary>
        private void ClearSuggestions()
        {
            // Only Suggested rows are removed, so Negotiated manual rows stay. The rebinding,
            // status label and footer then show the shorter list, and the notes box is emptied.
            _displayList.RemoveAll(x => x.Status == OrderMaturityDetailStatus.Suggested);
            _bs.ResetBindings(false);
            UpdateStatusDisplay();
            UpdateFooterError();
            txtNotes.Text = string.Empty;
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // The save itself runs in SaveAsync, handed to EventHandlerExtensions.RunSafe together
            // with this handler's name.
            EventHandlerExtensions.RunSafe(SaveAsync, nameof(BtnSave_Click));
        }
    }
}
