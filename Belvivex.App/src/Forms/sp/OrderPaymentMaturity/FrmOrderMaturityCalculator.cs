/*
 * Calculates and shows a payment maturity for one order, weighing payment detail rows against the
 * amount still payable after the customer's balance is applied. A positive _customerBalance is
 * credit and a negative one is debt. The signed amount actually used lives in _usedCustomerBalance
 * and in txtUsedBalance.Tag, together with chkUseFullCredit.Checked. The Leave handler, the
 * refresh button and the full-credit checkbox change that usage, mostly through ApplyUsedBalance,
 * and then call ShowPayableAmount, RecalculateTotals and UpdateStatusDisplay in that order,
 * because the payable methods read the state those handlers just wrote. RecalculateTotals turns
 * the rows in _displayList into an average day count and adds it to the base date from
 * GetEffectiveFromDate, while ShowStoredCalculation and LoadStoredDetails fill the same controls
 * and list from a saved calculation.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    public partial class FrmOrderMaturityCalculator : Belvivex.App.Forms.Common.BaseForm
    {
        /// <summary>
        /// Restores a saved calculation into the controls. It reads _customerBalance, _order,
        /// _maturityBaseDate, _lastInvoiceDate and _displayList, so these must be set before it
        /// runs. Maturity date and days come from the stored record rather than being recomputed
        /// from the rows.
        /// </summary>
        private void ShowStoredCalculation(Belvivex.Core.Data.Models.OrderMaturityCalculations calculation)
        {
            // Any nonzero stored usage, positive or negative, takes this branch. Zero takes the
            // else branch, which clears the text and stores a zero Tag.
            if (calculation.UsedCustomerBalance != decimal.Zero)
            {
                // The text shows the absolute value while the Tag keeps the sign. A stored -200
                // shows 200 with Tag -200, and the payable methods then add 200 to the order
                // total.
                this.txtUsedBalance.Text = System.Math.Abs(calculation.UsedCustomerBalance).ToString(ela.jfo.hK());
                this.txtUsedBalance.Tag = calculation.UsedCustomerBalance;
                // With credit available and positive stored usage, the amount is locked only when that
                // usage covers the whole balance or the order total. The other branches hide the checkbox and only report.
                if (this._customerBalance > decimal.Zero && calculation.UsedCustomerBalance > decimal.Zero)
                {
                    this.chkUseFullCredit.Visible = true;
                    this.chkUseFullCredit.Enabled = true;
                    // With credit 500 and order total 1000, a stored usage of 500 ticks the box
                    // because 500 >= 500. A usage of 300 leaves it unticked and the amount
                    // editable. _usedCustomerBalance is not assigned here.
                    this.chkUseFullCredit.Checked = calculation.UsedCustomerBalance >= this._customerBalance || calculation.UsedCustomerBalance >= this._order.TotalAmount;
                    // The box is read-only exactly when full-credit mode is on, and LightYellow
                    // marks that locked state.
                    this.txtUsedBalance.ReadOnly = this.chkUseFullCredit.Checked;
                    this.txtUsedBalance.BackColor = this.chkUseFullCredit.Checked ? System.Drawing.Color.LightYellow : System.Drawing.Color.White;
                    // The two constructor numbers only size the buffer (literal length and count
                    // of formatted holes). The message is just the appended pieces in order.
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler usedMessage = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(39, 1);
                    usedMessage.AppendLiteral(ela.jfo.aNa());
                    usedMessage.AppendFormatted<decimal>(System.Math.Abs(calculation.UsedCustomerBalance), ela.jfo.fF());
                    usedMessage.AppendLiteral(ela.jfo.aNB());
                    this.SetCreditAlertMessage(usedMessage.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
                }
                else if (this._customerBalance < decimal.Zero)
                {
                    this.chkUseFullCredit.Visible = false;
                    this.chkUseFullCredit.Checked = false;
                    // Reports both the absolute debt and the absolute stored usage, each formatted
                    // with ela.jfo.fF().
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler debtMessage = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(55, 2);
                    debtMessage.AppendLiteral(ela.jfo.aNb());
                    debtMessage.AppendFormatted<decimal>(System.Math.Abs(this._customerBalance), ela.jfo.fF());
                    debtMessage.AppendLiteral(ela.jfo.aNC());
                    debtMessage.AppendLiteral(ela.jfo.aNc());
                    debtMessage.AppendFormatted<decimal>(System.Math.Abs(calculation.UsedCustomerBalance), ela.jfo.fF());
                    this.SetCreditAlertMessage(debtMessage.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor, System.Drawing.Color.Black, true);
                }
                else
                {
                    // Reached with a zero balance but nonzero stored usage. The checkbox is hidden
                    // and the usage is only reported. ReadOnly and BackColor are not reset here.
                    this.chkUseFullCredit.Visible = false;
                    this.chkUseFullCredit.Checked = false;
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler balanceMessage = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(60, 1);
                    balanceMessage.AppendLiteral(ela.jfo.aND());
                    balanceMessage.AppendFormatted<decimal>(System.Math.Abs(calculation.UsedCustomerBalance), ela.jfo.fF());
                    balanceMessage.AppendLiteral(ela.jfo.aNd());
                    this.SetCreditAlertMessage(balanceMessage.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor, System.Drawing.Color.Black, true);
                }
            }
            else
            {
                // With no stored usage the box shows ela.jfo.eb() and the Tag is zero, so
                // GetUsedBalance returns 0 unless full-credit mode is on.
                this.txtUsedBalance.Text = ela.jfo.eb();
                this.txtUsedBalance.Tag = decimal.Zero;
                // Credit is available but was not used, so the checkbox is offered unticked and
                // the amount stays editable.
                if (this._customerBalance > decimal.Zero)
                {
                    this.chkUseFullCredit.Visible = true;
                    this.chkUseFullCredit.Enabled = true;
                    this.chkUseFullCredit.Checked = false;
                    this.txtUsedBalance.ReadOnly = false;
                    this.txtUsedBalance.BackColor = System.Drawing.Color.White;
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler creditMessage = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(70, 1);
                    creditMessage.AppendLiteral(ela.jfo.amx());
                    creditMessage.AppendFormatted<decimal>(this._customerBalance, ela.jfo.fF());
                    creditMessage.AppendLiteral(ela.jfo.aNE());
                    this.SetCreditAlertMessage(creditMessage.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor, System.Drawing.Color.Black, true);
                }
                else if (this._customerBalance < decimal.Zero)
                {
                    this.chkUseFullCredit.Visible = false;
                    this.chkUseFullCredit.Checked = false;
                    this.txtUsedBalance.ReadOnly = false;
                    this.txtUsedBalance.BackColor = System.Drawing.Color.White;
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler debtMessage = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(34, 1);
                    debtMessage.AppendLiteral(ela.jfo.aNb());
                    debtMessage.AppendFormatted<decimal>(System.Math.Abs(this._customerBalance), ela.jfo.fF());
                    debtMessage.AppendLiteral(ela.jfo.gE());
                    this.SetCreditAlertMessage(debtMessage.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor, System.Drawing.Color.Black, true);
                }
                else
                {
                    this.chkUseFullCredit.Visible = false;
                    this.chkUseFullCredit.Checked = false;
                    this.txtUsedBalance.ReadOnly = false;
                    this.txtUsedBalance.BackColor = System.Drawing.Color.White;
                    this.SetCreditAlertMessage(ela.jfo.aNe(), Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
                }
            }
            // The base-date notice formats _maturityBaseDate through DateTimeHelper.ToPersianDate,
            // whatever value that field holds at this point.
            this.SetWarningMessage(ela.jfo.aNF() + Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(this._maturityBaseDate)), Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
            // Runs after the branches above because GetPayableAmount() reads chkUseFullCredit.Checked and the Tag they set.
            decimal payableAmount = this.GetPayableAmount();
            this.txtPayableAmount.Text = payableAmount.ToString(ela.jfo.hK());
            // Without a last invoice date, mtbLastInvoiceDate keeps whatever text it already had.
            if (this._lastInvoiceDate.HasValue)
            {
                this.mtbLastInvoiceDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(this._lastInvoiceDate.Value));
            }
            this.txtNotes.Text = calculation.Description;
            // Shows the stored MaturityDate as saved. A later RecalculateTotals replaces it with
            // base date plus the rounded average of the rows.
            this.txtMaturityDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(calculation.MaturityDate));
            // Shows the stored integer day count. RecalculateTotals later writes the unrounded
            // average using format ela.jfo.aNs().
            this.txtMaturityDays.Text = calculation.MaturityDays.ToString();
            // Sums whatever rows _displayList holds at this moment. With none, the total is zero and the
            // remainder equals the payable amount.
            decimal detailsTotal = System.Linq.Enumerable.Sum<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList, detail => detail.DetailAmount);
            this.txtDetailsTotal.Text = detailsTotal.ToString(ela.jfo.hK());
            // This subtracts all rows, unlike GetRemainingToCalculate(). A zero or negative remainder shows ela.jfo.eb()
            // instead of a number.
            decimal remaining = payableAmount - detailsTotal;
            this.txtRemainingAmount.Text = remaining > decimal.Zero ? remaining.ToString(ela.jfo.hK()) : ela.jfo.eb();
            int customerDays;
            // The terms value is the integer parsed from txtSettlementDays and must be above zero.
            if (int.TryParse(this.txtSettlementDays.Text, out customerDays) && customerDays > 0)
            {
                // This uses the same five-day band as RecalculateTotals(), but compares the stored MaturityDays.
                // An unparsable or non-positive terms value leaves the box untouched rather than
                // clearing it.
                int daysDifference = calculation.MaturityDays - customerDays;
                this.txtDaysDifference.Text = daysDifference.ToString();
                // With stored 35 days and terms of 30, the difference 5 is green. A difference of
                // 6 or -6 is red.
                this.txtDaysDifference.ForeColor = System.Math.Abs(daysDifference) <= 5 ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Appends the saved detail rows of _existingCalculation to _displayList.
        /// _existingCalculation must be non-null. The query runs on the DbContext the caller passes
        /// in.
        /// </summary>
        private void LoadStoredDetails(Belvivex.Core.Data.DBContext context)
        {
            // Where and OrderBy go through Queryable, so the provider filters and orders before
            // ToList materialises the rows.
            System.Collections.Generic.List<Belvivex.Core.Data.Models.OrderMaturityDetails> list = System.Linq.Enumerable.ToList<Belvivex.Core.Data.Models.OrderMaturityDetails>((System.Collections.Generic.IEnumerable<Belvivex.Core.Data.Models.OrderMaturityDetails>)System.Linq.Queryable.OrderBy<Belvivex.Core.Data.Models.OrderMaturityDetails, long>(System.Linq.Queryable.Where<Belvivex.Core.Data.Models.OrderMaturityDetails>(context.OrderMaturityDetails, detail => detail.OrderMaturityCalculationId == this._existingCalculation.Id), detail => detail.Id));
            // Row numbers follow Id order and start at 1. Details with Ids 7, 9 and 12 become rows
            // 1, 2 and 3.
            int rowNumber = 1;
            // Each row is flagged IsFromExistingCalculation. StatusId is cast to the enum without
            // a range check, so an undefined number passes through as a raw enum value.
            foreach (Belvivex.Core.Data.Models.OrderMaturityDetails detail in list)
            {
                // GetPaymentTypeName supplies the display text for the row's SourceTypeId.
                string paymentType = this.GetPaymentTypeName(detail.SourceTypeId);
                // Appends to _displayList without clearing it first. RowNumber starts at 1, and a missing
                // WeightedDays becomes 0.
                this._displayList.Add(new Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel
                {
                    RowNumber = rowNumber++,
                    MaturityDetailId = new long?(detail.Id),
                    SourceTypeId = detail.SourceTypeId,
                    PaymentType = paymentType,
                    EffectiveDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(detail.EffectiveDate)),
                    EffectiveDateValue = detail.EffectiveDate,
                    Amount = detail.Amount,
                    DaysDiff = detail.DaysDifference,
                    WeightedDays = detail.WeightedDays.GetValueOrDefault(),
                    Status = (Belvivex.Core.Constants.AppEnums.OrderMaturityDetailStatus)detail.StatusId,
                    Description = detail.Description,
                    IsFromExistingCalculation = true
                });
            }
        }

        /// <summary>
        /// Used by GetRemainingToCalculate, GetPayableAmount and ShowPayableAmount, which act on
        /// its result only when it is negative. With credit 500 in full-credit mode it returns
        /// _usedCustomerBalance. With a debt and Tag -200 it returns -200.
        /// </summary>
        private decimal GetUsedBalance()
        {
            // Full-credit mode reads _usedCustomerBalance; every other case reads the Tag. A Tag that is null or
            // not a boxed decimal counts as zero.
            if (this._customerBalance > decimal.Zero && this.chkUseFullCredit.Checked)
            {
                return this._usedCustomerBalance;
            }
            // A boxed value of another type, such as an int, makes the as-cast yield null, so the
            // result is 0.
            decimal? tag = this.txtUsedBalance.Tag as decimal?;
            return tag.GetValueOrDefault();
        }

        /// <summary>
        /// Central path for a new non-negative usage amount. Both callers pass values of zero or
        /// more. It validates the amount against the balance sign, stores it signed in
        /// _usedCustomerBalance and the Tag, then refreshes payable, totals and status.
        /// </summary>
        private void ApplyUsedBalance(decimal amount)
        {
            // Nothing changes while aIe is true or the form is read-only. The Leave handler is not
            // detached on this path.
            if (this.aIe || this._isReadOnly)
            {
                return;
            }
            // Detaching Leave stops TxtUsedBalance_Leave from running again while a dialog takes
            // focus or the text is rewritten. The finally block reattaches it on every exit, early
            // returns included.
            this.txtUsedBalance.Leave -= this.TxtUsedBalance_Leave;
            try
            {
                // The absolute balance is the limit in both the credit and the debt branches, so a
                // debt of -400 gives a limit of 400.
                decimal oldBalance = System.Math.Abs(this._customerBalance);
                if (this._customerBalance > decimal.Zero)
                {
                    if (this.chkUseFullCredit.Checked)
                    {
                        // In full-credit mode the typed value is discarded and the box reverts to
                        // _usedCustomerBalance.
                        this.txtUsedBalance.Text = System.Math.Abs(this._usedCustomerBalance).ToString(ela.jfo.hK());
                        return;
                    }
                    // An amount above the credit is refused, and _usedCustomerBalance and the Tag keep their
                    // previous values.
                    if (amount > oldBalance)
                    {
                        // With credit 500, an entry of 600 shows this warning and returns. The
                        // text is not reset, but the Tag still holds the previous usage.
                        System.Runtime.CompilerServices.DefaultInterpolatedStringHandler warning = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(46, 2);
                        warning.AppendLiteral(ela.jfo.aNG());
                        warning.AppendFormatted<decimal>(amount, ela.jfo.fF());
                        warning.AppendLiteral(ela.jfo.aNg());
                        warning.AppendFormatted<decimal>(oldBalance, ela.jfo.fF());
                        warning.AppendLiteral(ela.jfo.amw());
                        Belvivex.App.Forms.Common.FrmCustomMessageBox.Show(warning.ToStringAndClear(), ela.jfo.Fu(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    // Credit usage is stored positive. With credit 500, an entry of 300 and an
                    // order total of 1000, the payable amount becomes 1000 - 300 = 700.
                    this._usedCustomerBalance = amount;
                }
                else if (this._customerBalance < decimal.Zero)
                {
                    // Taking more than the debt is allowed only after confirmation. Declining
                    // restores the text from _usedCustomerBalance and changes nothing else.
                    if (amount > oldBalance)
                    {
                        // With a debt of 400, an entry of 600 asks for confirmation before the
                        // larger amount is accepted.
                        System.Runtime.CompilerServices.DefaultInterpolatedStringHandler question = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(45, 2);
                        question.AppendLiteral(ela.jfo.aNG());
                        question.AppendFormatted<decimal>(amount, ela.jfo.fF());
                        question.AppendLiteral(ela.jfo.aNH());
                        question.AppendFormatted<decimal>(oldBalance, ela.jfo.fF());
                        question.AppendLiteral(ela.jfo.aNh());
                        // Continues only when DialogHelper.ShowQuestion returns true.
                        if (!Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(question.ToStringAndClear() + ela.jfo.aNI(), ela.jfo.afh()))
                        {
                            this.txtUsedBalance.Text = System.Math.Abs(this._usedCustomerBalance).ToString(ela.jfo.hK());
                            return;
                        }
                    }
                    // Debt usage is stored negative. GetUsedBalance() returns it with that sign, and the
                    // payable methods add its absolute value.
                    this._usedCustomerBalance = -amount;
                }
                else
                {
                    // With a zero balance the amount is stored positive. No payable branch handles
                    // positive usage without credit, so the payable amount stays at the order
                    // total.
                    this._usedCustomerBalance = amount;
                }
                // The Tag must be written before ShowPayableAmount, RecalculateTotals and UpdateStatusDisplay run, because GetUsedBalance() and the payable
                // methods read it.
                this.txtUsedBalance.Text = amount.ToString(ela.jfo.hK());
                this.txtUsedBalance.Tag = this._usedCustomerBalance;
                // RecalculateTotals calls ShowPayableAmount again itself. UpdateStatusDisplay also
                // runs inside it when rows exist, and runs once more here.
                this.ShowPayableAmount();
                this.RecalculateTotals();
                this.UpdateStatusDisplay();
            }
            finally
            {
                // Reattached in finally so an exception in the recalculation calls cannot leave
                // the box without its Leave handler.
                this.txtUsedBalance.Leave += this.TxtUsedBalance_Leave;
            }
        }

        /// <summary>
        /// Runs when focus leaves txtUsedBalance. It parses the typed text and, when the value is
        /// valid, passes it to ApplyUsedBalance, which does the rest.
        /// </summary>
        private void TxtUsedBalance_Leave(object sender, System.EventArgs e)
        {
            if (this.aIe || this._isReadOnly)
            {
                return;
            }
            decimal amount;
            // Empty, unparsable or negative input clears the box and leaves _usedCustomerBalance and the Tag as
            // they were. Parsing follows the current culture, after the string replacement.
            if (!decimal.TryParse(this.txtUsedBalance.Text?.Replace(ela.jfo.fe(), ela.jfo.Y()) ?? ela.jfo.eb(), out amount) || amount < decimal.Zero)
            {
                this.txtUsedBalance.Text = ela.jfo.eb();
                return;
            }
            // A valid entry such as 300 reaches ApplyUsedBalance(300), which applies the sign for
            // debt.
            this.ApplyUsedBalance(amount);
        }

        /// <summary>
        /// Fills the usage with the whole absolute current balance through the same validation path
        /// as typed input.
        /// </summary>
        private void BtnRefreshValue_Click(object sender, System.EventArgs e)
        {
            if (this.aIe || this._isReadOnly)
            {
                return;
            }
            // In full-credit mode the amount is managed by the checkbox handler, and with a zero
            // balance there is nothing to apply.
            if (this.chkUseFullCredit.Checked || this._customerBalance == decimal.Zero)
            {
                return;
            }
            // This reads _currentCustomerBalance, while the guard above tests _customerBalance.
            decimal balance = System.Math.Abs(this._currentCustomerBalance);
            // ApplyUsedBalance then tests this value against Math.Abs(_customerBalance) and, for
            // debt, stores it negated.
            this.ApplyUsedBalance(balance);
        }

        private void BtnConfirm_Click(object sender, System.EventArgs e)
        {
            // Saving is handed to SaveAsync as a Func<Task> through
            // EventHandlerExtensions.RunSafe, together with the text from ela.jfo.aNi().
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new System.Func<System.Threading.Tasks.Task>(this.SaveAsync), ela.jfo.aNi());
        }

        /// <summary>
        /// Switches full-credit mode on or off and rebuilds usage, the Tag, the box lock, the
        /// credit message and the totals. Without credit the box is forced back to unticked.
        /// </summary>
        private void ChkUseFullCredit_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.aIe)
            {
                return;
            }
            // With zero or debt balance full-credit mode is not allowed. If this handler is
            // attached to CheckedChanged, the untick re-enters it and returns here again because
            // Checked is then false.
            if (this._customerBalance <= decimal.Zero)
            {
                if (this.chkUseFullCredit.Checked)
                {
                    this.chkUseFullCredit.Checked = false;
                }
                return;
            }
            if (this.chkUseFullCredit.Checked)
            {
                decimal customerBalance = this._customerBalance;
                // A credit larger than the order total asks before capping usage at the total.
                // Credit 1500 against 1000 asks; credit 400 uses 400 directly.
                if (customerBalance > this._order.TotalAmount)
                {
                    System.Runtime.CompilerServices.DefaultInterpolatedStringHandler question = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(108, 3);
                    question.AppendLiteral(ela.jfo.aNJ());
                    question.AppendFormatted<decimal>(customerBalance, ela.jfo.fF());
                    question.AppendLiteral(ela.jfo.aNj());
                    question.AppendFormatted<decimal>(this._order.TotalAmount, ela.jfo.fF());
                    question.AppendLiteral(ela.jfo.aNK());
                    question.AppendLiteral(ela.jfo.aNk());
                    question.AppendFormatted<decimal>(this._order.TotalAmount, ela.jfo.fF());
                    question.AppendLiteral(ela.jfo.aNL());
                    if (Belvivex.App.Utilities.Helpers.DialogHelper.ShowQuestion(question.ToStringAndClear(), ela.jfo.afh()))
                    {
                        // The capped usage goes into _usedCustomerBalance. The payable methods in
                        // full-credit mode still subtract _customerBalance and floor the result at
                        // 0, so 1000 - 1500 gives 0.
                        this._usedCustomerBalance = this._order.TotalAmount;
                        this.txtUsedBalance.Text = this._order.TotalAmount.ToString(ela.jfo.hK());
                    }
                    else
                    {
                        // Declining unticks the box, and the return skips the recalculation calls
                        // at the end of this method.
                        this.chkUseFullCredit.Checked = false;
                        return;
                    }
                }
                else
                {
                    this._usedCustomerBalance = customerBalance;
                    this.txtUsedBalance.Text = customerBalance.ToString(ela.jfo.hK());
                }
                // Locks the box so typed values cannot conflict with the applied credit.
                // ApplyUsedBalance also reverts typed text in this mode.
                this.txtUsedBalance.ReadOnly = true;
                this.txtUsedBalance.BackColor = System.Drawing.Color.LightYellow;
                // The Tag mirrors _usedCustomerBalance, so any code reading the Tag sees the
                // applied amount.
                this.txtUsedBalance.Tag = this._usedCustomerBalance;
                System.Runtime.CompilerServices.DefaultInterpolatedStringHandler message = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(38, 2);
                message.AppendLiteral(ela.jfo.aNl());
                message.AppendFormatted<decimal>(this._usedCustomerBalance, ela.jfo.fF());
                message.AppendLiteral(ela.jfo.Z());
                message.AppendFormatted(Belvivex.Core.Dtos.AppSettingsHolder.GetCurrencyName());
                message.AppendLiteral(ela.jfo.aNM());
                this.SetCreditAlertMessage(message.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
            }
            else
            {
                // Unticking clears usage entirely, so the payable amount returns to the full order
                // total, such as 1000.
                this._usedCustomerBalance = decimal.Zero;
                this.txtUsedBalance.Text = ela.jfo.eb();
                this.txtUsedBalance.Tag = decimal.Zero;
                this.txtUsedBalance.ReadOnly = false;
                this.txtUsedBalance.BackColor = System.Drawing.Color.White;
                this.SetCreditAlertMessage(ela.jfo.aNm(), Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor, System.Drawing.Color.Black, true);
            }
            // Same refresh order as ApplyUsedBalance: payable text first, then row totals, then
            // status.
            this.ShowPayableAmount();
            this.RecalculateTotals();
            this.UpdateStatusDisplay();
        }

        /// <summary>
        /// Moves the order date back toward the customer maturity in proportion to the balance, and
        /// shows the result in mtbEffectiveFromDate.
        /// </summary>
        private void ShiftBaseDateByBalance(decimal balance)
        {
            // With the customer maturity 60 days before the order date, a balance of 500 and an
            // order of 1000, totalRequired is 1500. The shift is 60 * 500 / 1500 = 20 days.
            decimal absBalance = System.Math.Abs(balance);
            decimal orderAmount = this._order.TotalAmount;
            decimal totalRequired = absBalance + orderAmount;
            // This needs a nonzero amount to divide by and a _maturityBaseDate that is set. Otherwise ShowOrderDateAsBase() falls
            // back to the order date.
            if (totalRequired > decimal.Zero && this._maturityBaseDate != System.DateTime.MinValue)
            {
                System.DateTime resolvedOrderDate = this._order.DocDate.Date;
                // _lastInvoiceDate takes precedence over _maturityBaseDate when both are present.
                System.DateTime resolvedCustomerMaturity = this._lastInvoiceDate ?? this._maturityBaseDate;
                System.TimeSpan dateSpan = resolvedOrderDate - resolvedCustomerMaturity.Date;
                // TotalDays is truncated to whole days. A maturity after the order date gives a
                // negative span, which becomes 0, so there is no shift.
                long totalDays = (long)dateSpan.TotalDays;
                if (totalDays < 0L)
                {
                    totalDays = 0L;
                }
                // The decimal-to-long cast truncates toward zero, so 61 * 500 / 1500 = 20.33
                // becomes 20.
                long adjustmentDays = (long)((decimal)totalDays * absBalance / totalRequired);
                System.DateTime adjustedOrderDate = resolvedOrderDate.AddDays((double)(-adjustmentDays));
                // Clamps the result so the new date is never earlier than the customer maturity
                // date.
                if (adjustedOrderDate < resolvedCustomerMaturity.Date)
                {
                    adjustedOrderDate = resolvedCustomerMaturity.Date;
                }
                this.mtbEffectiveFromDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(adjustedOrderDate));
                // The DateTime goes into the Tag, which GetEffectiveFromDate checks before any
                // other source.
                this.mtbEffectiveFromDate.Tag = adjustedOrderDate;
                // The message names the last invoice date when one exists, and the order date
                // otherwise.
                string maturitySource = this._lastInvoiceDate.HasValue ? ela.jfo.aNn() + Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(this._lastInvoiceDate.Value)) + ela.jfo.gE() : ela.jfo.aNN() + Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(resolvedOrderDate)) + ela.jfo.gE();
                System.Runtime.CompilerServices.DefaultInterpolatedStringHandler message = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(57, 4);
                message.AppendLiteral(ela.jfo.aNO());
                message.AppendFormatted(Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(adjustedOrderDate)));
                message.AppendLiteral(ela.jfo.Z());
                message.AppendLiteral(ela.jfo.aNo());
                message.AppendFormatted<decimal>(absBalance, ela.jfo.fF());
                message.AppendLiteral(ela.jfo.sA());
                message.AppendFormatted<long>(totalDays);
                message.AppendLiteral(ela.jfo.aNP());
                message.AppendFormatted(maturitySource);
                message.AppendLiteral(ela.jfo.gE());
                this.SetWarningMessage(message.ToStringAndClear(), Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
                return;
            }
            // Reached when totalRequired is zero or less, or when _maturityBaseDate is
            // DateTime.MinValue.
            this.ShowOrderDateAsBase();
        }

        /// <summary>
        /// Resets the base date to the order date, with its time part, in both the text and the
        /// Tag. It picks one of three messages: full credit in use, credit not in full use, or any
        /// other case.
        /// </summary>
        private void ShowOrderDateAsBase()
        {
            this.mtbEffectiveFromDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(this._order.DocDate));
            this.mtbEffectiveFromDate.Tag = this._order.DocDate;
            string message = this._customerBalance > decimal.Zero && this.chkUseFullCredit.Checked ? ela.jfo.aNq() : (this._customerBalance > decimal.Zero ? ela.jfo.aNQ() : ela.jfo.aNp());
            this.SetWarningMessage(message, Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
        }

        /// <summary>
        /// Lets the user pick a base date. The picker opens on _maturityBaseDate when it is set,
        /// otherwise on the order date, otherwise on the current time; the null-conditional covers
        /// a missing _order.
        /// </summary>
        private void BtnCalendar_Click(object sender, System.EventArgs e)
        {
            try
            {
                System.DateTime initialDateToUse = (this._maturityBaseDate != System.DateTime.MinValue) ? this._maturityBaseDate : (this._order?.DocDate ?? System.DateTime.Now);
                string persianDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(initialDateToUse));
                // A null or empty result means no date was chosen, and the method then changes
                // nothing.
                string selectedPersianDate = FrmPersianDatePicker.ShowDatePickerDialog(this, persianDate, FrmPersianDatePicker.DatePickerMode.Default, null);
                if (!string.IsNullOrEmpty(selectedPersianDate))
                {
                    System.DateTime gregorianDate = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToGregorianDate(selectedPersianDate);
                    // _maturityBaseDate changes only after the conversion succeeds, so a failure in the picker
                    // or the conversion keeps the previous date. RecalculateTotals() then recomputes from the new
                    // base.
                    this._maturityBaseDate = gregorianDate;
                    this.mtbEffectiveFromDate.Text = selectedPersianDate;
                    this.mtbEffectiveFromDate.Tag = gregorianDate;
                    this.SetWarningMessage(ela.jfo.aNR() + selectedPersianDate, Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor, System.Drawing.Color.Black, true);
                    this.RecalculateTotals();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in the picker or the conversion is logged and shown with the
                // exception text. The form's fields stay as they were.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                Belvivex.App.Forms.Common.FrmCustomMessageBox.Show(ela.jfo.aNr() + ex.Message, ela.jfo.Fu(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Base date precedence is a DateTime in mtbEffectiveFromDate.Tag, then _maturityBaseDate, then the order date, then the
        /// current time.
        /// </summary>
        private System.DateTime GetEffectiveFromDate()
        {
            // The null-conditional tolerates a missing control. A Tag that is not a DateTime falls
            // through to the next source.
            if (this.mtbEffectiveFromDate?.Tag != null)
            {
                object tag = this.mtbEffectiveFromDate.Tag;
                if (tag is System.DateTime)
                {
                    System.DateTime tagDate = (System.DateTime)tag;
                    return tagDate;
                }
            }
            if (this._maturityBaseDate != System.DateTime.MinValue)
            {
                return this._maturityBaseDate;
            }
            if (this._order != null && this._order.DocDate != System.DateTime.MinValue)
            {
                return this._order.DocDate;
            }
            // The last fallback includes the current time of day, unlike the Date-only values used
            // in ShiftBaseDateByBalance.
            return System.DateTime.Now;
        }

        /// <summary>
        /// Recomputes the remaining amount, detail total, maturity date, maturity days, day
        /// difference and the confirm button state from _displayList. If the rows' WeightedSum
        /// totals 36000 and their DetailAmount totals 1000, the average is 36 days and the maturity
        /// date is the base date plus 36.
        /// </summary>
        private void RecalculateTotals()
        {
            try
            {
                // The aIe check sits inside the try, so returning here still passes through no
                // other code.
                if (this.aIe)
                {
                    return;
                }
                // Only editable rows are subtracted here, while the detail total below counts
                // every row.
                decimal remainingAmount = this.GetRemainingToCalculate();
                this.txtRemainingAmount.Text = remainingAmount.ToString(ela.jfo.hK());
                // ShowPayableAmount writes txtRemainingAmount only when there are no rows. It then
                // agrees with the line above, because editableTotal is zero.
                this.ShowPayableAmount();
                if (!System.Linq.Enumerable.Any<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList))
                {
                    this.txtMaturityDate.Text = ela.jfo.BK();
                    this.txtDetailsTotal.Text = ela.jfo.eb();
                    this.txtMaturityDays.Text = ela.jfo.eb();
                    this.txtDaysDifference.Text = ela.jfo.eb();
                    // With no rows, btnConfirm is disabled only when _isEditingExisting is set; otherwise its state
                    // stays as it was.
                    if (this._isEditingExisting)
                    {
                        this.btnConfirm.Enabled = false;
                    }
                }
                else
                {
                    decimal detailsTotal = System.Linq.Enumerable.Sum<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList, detail => detail.DetailAmount);
                    // If the rows' DetailAmount sums to zero, decimal division throws
                    // DivideByZeroException, which the outer catch logs and reports. Controls not
                    // yet written keep their old text.
                    decimal averageDays = System.Linq.Enumerable.Sum<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList, detail => detail.WeightedSum) / detailsTotal;
                    // AwayFromZero rounds 36.5 to 37 and -2.5 to -3, where the default banker's
                    // rounding would give 36 and -2.
                    int roundedDays = (int)System.Math.Round(averageDays, System.MidpointRounding.AwayFromZero);
                    this.txtDetailsTotal.Text = detailsTotal.ToString(ela.jfo.hK());
                    try
                    {
                        // The inner try keeps a date failure, such as AddDays going out of range,
                        // from stopping the rest. It shows ela.jfo.aNS() instead.
                        System.DateTime baseDate = this.GetEffectiveFromDate();
                        System.DateTime maturityDate = baseDate.AddDays((double)roundedDays);
                        this.txtMaturityDate.Text = Belvivex.App.Utilities.Helpers.DateTimeHelper.ToPersianDate(new System.DateTime?(maturityDate));
                    }
                    catch (System.Exception ex)
                    {
                        Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                        this.txtMaturityDate.Text = ela.jfo.aNS();
                    }
                    // The unrounded average is displayed, while the day difference below uses the
                    // rounded value.
                    this.txtMaturityDays.Text = averageDays.ToString(ela.jfo.aNs());
                    int customerDays;
                    if (int.TryParse(this.txtSettlementDays.Text, out customerDays) && customerDays > 0)
                    {
                        // With 36 rounded days and terms of 30, the difference 6 is shown in red.
                        // 34 days gives 4 in green.
                        int daysDifference = roundedDays - customerDays;
                        this.txtDaysDifference.Text = daysDifference.ToString();
                        this.txtDaysDifference.ForeColor = System.Math.Abs(daysDifference) <= 5 ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                    }
                    else
                    {
                        // Unlike ShowStoredCalculation, invalid or non-positive terms clear the
                        // difference box here.
                        this.txtDaysDifference.Text = ela.jfo.eb();
                    }
                    this.UpdateStatusDisplay();
                    // The required amount is the full payable amount, compared against all rows
                    // rather than only the editable ones.
                    decimal requiredAmount = this.GetPayableAmount();
                    // Rows covering the required amount enable btnConfirm. When they fall short and _isEditingExisting
                    // is not set, its state is left unchanged.
                    if (detailsTotal >= requiredAmount)
                    {
                        // With a payable of 1000, rows totalling 1000 or more mark the status with
                        // ela.jfo.aNT() and enable confirmation.
                        this.lblMaturityStatus.Text = ela.jfo.aNT();
                        this.btnConfirm.Enabled = true;
                    }
                    else if (this._isEditingExisting && System.Linq.Enumerable.Any<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList))
                    {
                        // When editing a saved calculation, existing rows keep confirmation
                        // enabled even if they total less than the payable amount.
                        this.btnConfirm.Enabled = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged and shown with its message, and the controls keep
                // whatever was already written.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex);
                Belvivex.App.Forms.Common.FrmCustomMessageBox.Show(ela.jfo.aNt() + ex.Message, ela.jfo.Fu());
            }
        }

        /// <summary>
        /// Returns how much of the payable amount is not yet covered by editable rows, never below
        /// zero. Credit 300 unticked with Tag 300, a total of 1000 and editable rows of 500 give
        /// 200. A debt Tag of -200 with the same rows gives 1200 - 500 = 700.
        /// </summary>
        private decimal GetRemainingToCalculate()
        {
            decimal usedBalance = this.GetUsedBalance();
            decimal payable = this._order.TotalAmount;
            if (this._customerBalance > decimal.Zero && this.chkUseFullCredit.Checked)
            {
                // With credit applied in full, the whole balance is subtracted, not _usedCustomerBalance. The floor
                // at zero covers a balance above the order total: 1500 against 1000 gives 0.
                payable = System.Math.Max(decimal.Zero, payable - this._customerBalance);
            }
            else if (this._customerBalance > decimal.Zero && !this.chkUseFullCredit.Checked)
            {
                // Reads the Tag directly. In this branch GetUsedBalance would return the same Tag
                // value.
                decimal presentTotal = (this.txtUsedBalance.Tag as decimal?).GetValueOrDefault();
                payable = System.Math.Max(decimal.Zero, payable - presentTotal);
            }
            else if (usedBalance < decimal.Zero)
            {
                // Debt usage increases what must be covered: total 1000 with usage -200 gives
                // 1200.
                payable += System.Math.Abs(usedBalance);
            }
            // Rows with IsEditable false are not subtracted, so they do not reduce the remainder.
            decimal editableTotal = System.Linq.Enumerable.Sum<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(System.Linq.Enumerable.Where<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList, detail => detail.IsEditable), detail => detail.DetailAmount);
            return System.Math.Max(decimal.Zero, payable - editableTotal);
        }

        /// <summary>
        /// Largest amount a row may be given. An editable row's own Amount is added back, because
        /// the remainder already has it subtracted. A remainder of 200 with an editable row of 300
        /// allows 500; a non-editable row allows 200.
        /// </summary>
        private decimal GetRowAmountCeiling(Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel detail)
        {
            decimal available = this.GetRemainingToCalculate();
            if (detail.IsEditable)
            {
                available += detail.Amount;
            }
            return System.Math.Max(decimal.Zero, available);
        }

        /// <summary>
        /// Same three-way payable rule as ShowPayableAmount and the start of
        /// GetRemainingToCalculate, so a change to the rule has to be made in all three. Credit 500
        /// in full-credit mode against 1000 gives 500.
        /// </summary>
        private decimal GetPayableAmount()
        {
            decimal payable = this._order.TotalAmount;
            decimal usedBalance = this.GetUsedBalance();
            if (this._customerBalance > decimal.Zero && this.chkUseFullCredit.Checked)
            {
                payable = System.Math.Max(decimal.Zero, payable - this._customerBalance);
            }
            else if (this._customerBalance > decimal.Zero && !this.chkUseFullCredit.Checked)
            {
                decimal presentTotal = (this.txtUsedBalance.Tag as decimal?).GetValueOrDefault();
                payable = System.Math.Max(decimal.Zero, payable - presentTotal);
            }
            else if (usedBalance < decimal.Zero)
            {
                // Positive usage with a zero balance matches no branch, so the payable amount
                // stays at the order total.
                payable += System.Math.Abs(usedBalance);
            }
            return payable;
        }

        /// <summary>
        /// Recomputes the payable amount with the same rule as GetPayableAmount and writes it to
        /// txtPayableAmount, and to txtRemainingAmount when there are no rows.
        /// </summary>
        private void ShowPayableAmount()
        {
            decimal payable = this._order.TotalAmount;
            decimal usedBalance = this.GetUsedBalance();
            if (this._customerBalance > decimal.Zero && this.chkUseFullCredit.Checked)
            {
                payable = System.Math.Max(decimal.Zero, payable - this._customerBalance);
            }
            else if (this._customerBalance > decimal.Zero && !this.chkUseFullCredit.Checked)
            {
                decimal presentTotal = (this.txtUsedBalance.Tag as decimal?).GetValueOrDefault();
                payable = System.Math.Max(decimal.Zero, payable - presentTotal);
            }
            else if (usedBalance < decimal.Zero)
            {
                payable += System.Math.Abs(usedBalance);
            }
            this.txtPayableAmount.Text = payable.ToString(ela.jfo.hK());
            // With rows present, the remainder is left to RecalculateTotals(), which subtracts them.
            if (!System.Linq.Enumerable.Any<Belvivex.App.Forms.sp.OrderPaymentMaturity.FrmOrderMaturityCalculator.MaturityDetailDisplayModel>(this._displayList))
            {
                // With an empty list nothing is covered yet, so the remainder is the whole payable
                // amount: 700 payable shows 700 remaining.
                this.txtRemainingAmount.Text = payable.ToString(ela.jfo.hK());
            }
        }
    }
}
