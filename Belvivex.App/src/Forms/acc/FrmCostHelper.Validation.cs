/*
 * Validates the cost helper form and returns true only when every check passes; the first failing
 * check shows a message box and returns false. The checks run in order: helper id, required text,
 * positive amount, float accounts on required rows, the optional cash amount, and an expense
 * account lookup in the database.
 */
using ela;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.acc;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.acc;

public partial class FrmCostHelper : BaseForm
{
    private async Task<bool> ValidateInputAsync()
    {
        if (_costHelperId == 0)
        {
            CustomMessageBox.Show(jfo.bYU());
            return false;
        }

        if (string.IsNullOrEmpty(BhK.Text))
        {
            CustomMessageBox.Show(jfo.bYu());
            return false;
        }

        // The text has one substring swapped for another before parsing; the parsed amount is
        // reused later as the upper bound for the cash amount.
        if (string.IsNullOrEmpty(BhH.Text) || !decimal.TryParse(BhH.Text.Replace(jfo.fe(), jfo.Y()), out decimal amount) || amount <= 0)
        {
            CustomMessageBox.Show(jfo.bYV());
            return false;
        }

        foreach (var item in _expenseAccounts.Where(x => x.IsRequired))
        {
            if (item.FloatAccountId == 0)
            {
                // The message includes a text chosen by the row's IsDebit flag.
                string accountType = item.IsDebit ? jfo.b() : jfo.C();
                CustomMessageBox.Show(jfo.bYv() + accountType + jfo.bYW());
                return false;
            }
        }

        // If this field is empty, all three cash checks are skipped.
        if (!string.IsNullOrEmpty(Bht.Text))
        {
            if (!decimal.TryParse(Bht.Text.Replace(jfo.fe(), jfo.Y()), out decimal cashAmount) || cashAmount < 0)
            {
                CustomMessageBox.Show(jfo.byL());
                return false;
            }

            // For example, an amount of 100 with cash of 150 fails, while cash of exactly 100
            // passes.
            if (cashAmount > amount)
            {
                CustomMessageBox.Show(jfo.byl());
                return false;
            }

            if (!Bhc.HasValue || Bhc.Value == 0)
            {
                CustomMessageBox.Show(jfo.byM());
                return false;
            }
        }

        // Only the first required row is checked against the chart of accounts.
        var expenseHelper = _expenseAccounts.FirstOrDefault(x => x.IsRequired);
        if (expenseHelper != null && expenseHelper.IsRequired)
        {
            if (expenseHelper.ExpenseAccountId == 0)
            {
                CustomMessageBox.Show(jfo.bym());
                return false;
            }

            // The context is created here, so the database is queried only after every earlier
            // check has passed.
            await using var db = await _dbFactory.CreateDbContextAsync();
            var expenseAccountExists = await db.ChartOfAccounts
                .AnyAsync(c => c.Id == expenseHelper.ExpenseAccountId);

            if (!expenseAccountExists)
            {
                CustomMessageBox.Show(jfo.byN());
                return false;
            }
        }

        return true;
    }
}
