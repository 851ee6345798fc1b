/*
 * Loads a check payment and its related entities into _checkPay, titling the form with its check
 * book's name, and resolves the code typed in txtFloatAccountCode to a float account. Each method
 * opens and disposes its own context.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.chk.CheckPay;

public partial class FrmCheckPay : BaseForm
{
    private async Task LoadDataCheckPay()
    {
        await using var context = await _contextFactory.CreateDbContextAsync();
        _checkPay = await context.CheckPays
            .Include(x => x.FloatAccount)
            .Include(x => x.CheckPayDetails)
            .Include(x => x.CheckPage)
                .ThenInclude(x => x.CheckBook)
                    .ThenInclude(x => x.BankAccount)
            .FirstOrDefaultAsync(x => x.Id == _Id);

        if (_checkPay == null)
        {
            CustomMessageBox.Show("اطلاعات چک یافت نشد", AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // With no matching record, the form closes instead of showing empty data.
            Close();
            return;
        }

        Text = _headerform + _checkPay.CheckPage.CheckBook.Name;
    }

    private async Task LoadFloatAccounts()
    {
        using var context = _contextFactory.CreateDbContext();
        var result = await context.FloatAccounts
            .Where(x => x.Code == txtFloatAccountCode.Text)
            .Select(x => new { x.Id, x.Name })
            .FirstOrDefaultAsync();
        // When no account has this code, _Flotid and the name box keep their earlier values.
        if (result != null)
        {
            _Flotid = result.Id;
            txtFloatAccountName.Text = result.Name ?? string.Empty;
        }
    }
}
