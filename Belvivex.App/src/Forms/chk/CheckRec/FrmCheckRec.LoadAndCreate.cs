/*
 * Prepares the form's CheckRec before its controls are bound, either as a new record with defaults
 * or as a copy of a stored one. CreateCheckRec branches on IsNew, calls LoadCheckRec for existing
 * records, then runs BindControlsAsync in both cases. LoadCheckRec reads the record, its details
 * with their float accounts, and its inserting and updating users, without change tracking. On any
 * error CreateCheckRec shows the exception text when the form handle exists, then rethrows.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Helpers;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Belvivex.App.Forms.chk.CheckRec
{
    public partial class FrmCheckRec : BaseForm
    {
        public async Task LoadCheckRec()
        {
            await using DBContext dbExc = await _dbFactory.CreateDbContextAsync();
            var checkRec = await dbExc.CheckRecs
                .AsNoTracking()
                .Include(c => c.CheckRecDetails)
                .ThenInclude(a => a.FloatAccount)
                .Include(op => op.InsertedByNavigation)
                .Include(op => op.UpdatedByNavigation)
                .FirstOrDefaultAsync(e => e.Id == CheckRecId);
            // A missing id is an error here, with the id appended to the message.
            if (checkRec == null)
                throw new Exception($"{Resources.Resources.StrIdNotFound}({CheckRecId})");

            // Copies each writable property onto the existing CheckRec object instead of replacing
            // it, so navigation collections such as CheckRecDetails end up as the same references
            // the query loaded.
            foreach (var prop in typeof(CheckRecs).GetProperties())
            {
                if (prop.CanWrite)
                {
                    var value = prop.GetValue(checkRec);
                    prop.SetValue(CheckRec, value);
                }
            }
            // Only the first detail sets the float account; if its account or id is null,
            // FloatAccountId and the text box keep their current values.
            CheckRecDetails checkRecDetail = CheckRec.CheckRecDetails?.FirstOrDefault();
            if (checkRecDetail?.FloatAccount != null && checkRecDetail.FloatAccountId != null)
            {
                FloatAccountId = checkRecDetail.FloatAccountId.Value;
                txtFloatAccount.Text = checkRecDetail.FloatAccount.Name;

            }
            this.Text = IsView ? $"{Resources.Resources.StrView} {checkRec.SerialNumber}" : $"{Resources.Resources.StrEdit} {checkRec.SerialNumber}";
        }

        public async Task CreateCheckRec()
        {
            try
            {
                if (IsNew)
                {
                    using var dbExc = await _dbFactory.CreateDbContextAsync();
                    // سند افتراضي
                    CheckRec.CheckTypeId = 1;
                    CheckRec.CheckFormatId = 1;
                    // تاريخ اليوم
                    CheckRec.DocDate = DateTime.Now;

                    // الرقم اليدوي للمستند
                    CheckRec.DocNo = await SerialNumberGenerator.GetNextNumberAsync(dbExc, Belvivex.Core.Constants.AppEnums.EntityType.CheckRec, null);

                    // Zero or less means no preset float account.
                    if (FloatAccountId > 0)
                        await FillFloatAccount();

                    if (VoucherFormatId > 0)
                    {
                        await FillVoucherFormat();
                        // Fill runs only after the voucher format has been filled in.
                        Fill();
                    }
                }
                else
                {
                    await LoadCheckRec();
                }

                await BindControlsAsync();
            }
            catch (Exception ex)
            {
                // عرض الأخطاء التي تحدث أثناء تنفيذ العملية في مربع نصي
                if (IsHandleCreated)
                    await this.InvokeAsync(() => MessageBox.Show(ex.ToString(), Resources.Resources.StrErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error));
                // Rethrows so the caller also sees the failure after the message.
                throw;
            }
        }

    }
}
