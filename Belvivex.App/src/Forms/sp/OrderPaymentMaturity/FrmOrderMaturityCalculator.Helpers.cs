/*
 * Helper members for the order maturity calculator form: they look up a user's name by id, convert
 * settlement type values to display names and back, set the text and colors of two labels, load an
 * order's issue date, and dispose one field. Each database helper opens its own short-lived
 * context from aIC and returns a fallback value instead of throwing when the lookup fails.
 */
using Belvivex.App.Forms.Common;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using InvoiceSettlementType = Belvivex.Core.Constants.AppEnums.InvoiceSettlementType;

namespace Belvivex.App.Forms.sp.OrderPaymentMaturity
{
    /// <summary>
    /// Order Settlement Type Calculator
    /// </summary>
    public partial class FrmOrderMaturityCalculator : BaseForm
    {
        /// <summary>
        /// Returns the user's name, or the id as text when no row matches, the name is null or the
        /// query throws; for example id 42 with no matching user gives "42".
        /// </summary>
        private string GetFullName(long id)
        {
            long uid = id;
            try
            {
                using var db = aIC.CreateDbContext();
                var user = db.AccessUser.FirstOrDefault(u => u.Id == uid);
                return user?.Name ?? uid.ToString();
            }
            catch { return uid.ToString(); }
        }

        private string GetSettlementTypeDescription(long typeValue)
        {
            try
            {
                long val = typeValue;
                // The check is made on the value cast to int, so only declared enum members get
                // their own name.
                if (Enum.IsDefined(typeof(InvoiceSettlementType), (int)val))
                {
                    return AppEnumHelper.GetName((InvoiceSettlementType)val);
                }
                // Undefined values, and any exception from the name lookup, fall back to the
                // IncalculableMaturity name.
                return AppEnumHelper.GetName(InvoiceSettlementType.IncalculableMaturity);
            }
            catch
            {
                return AppEnumHelper.GetName(InvoiceSettlementType.IncalculableMaturity);
            }
        }

        /// <summary>
        /// Sets the warning label text and colors.
        /// </summary>
        private void SetWarningMessage(string message, Color backColor, Color foreColor, bool visible = true)
        {
            // Does nothing if the label is null, so the call is harmless before the control
            // exists.
            if (aIW == null) return;
            aIW.Text = message;
            aIW.BackColor = backColor;
            aIW.ForeColor = foreColor;
            aIW.Visible = visible;
        }

        /// <summary>Sets the credit alert label text and colors.</summary>
        private void SetCreditAlertMessage(string message, Color backColor, Color foreColor, bool visible = true)
        {
            // Same null guard as the warning label, applied to the credit alert label.
            if (aid == null) return;
            aid.Text = message;
            aid.BackColor = backColor;
            aid.ForeColor = foreColor;
            aid.Visible = visible;
        }

        /// <summary>
        /// Loads the order by ID and returns its issue date.
        /// If the issue date is missing, defaults to today.
        /// </summary>
        private async Task<DateTime> GetOrderPaymentDateAsync(long orderId)
        {
            try
            {
                using var db = aIC.CreateDbContext();
                // Projects only two columns so the full order row is not loaded; only IssueDate is
                // used below.
                var order = await db.SellsOrder
                    .Where(o => o.Id == orderId)
                    .Select(o => new { o.IssueDate, o.SettlementType })
                    .FirstOrDefaultAsync();

                if (order?.IssueDate != null)
                {
                    // Drops the time of day so callers work with a whole date.
                    return order.IssueDate.Value.Date;
                }

                // A missing order or a null issue date both yield today, as does any exception
                // below.
                return DateTime.Today;
            }
            catch
            {
                return DateTime.Today;
            }
        }

        /// <summary>
        /// Maps the combobox selected item text to the corresponding enum value (long).
        /// </summary>
        private static long GetSettlementTypeValue(string? selectedText)
        {
            // Blank text, or text that matches no enum description, falls back to
            // IncalculableMaturity.
            if (!string.IsNullOrWhiteSpace(selectedText))
            {
                var val = AppEnumHelper.FromDescription<InvoiceSettlementType>(selectedText);
                if (val is not null) return (long)val;
            }
            return (long)InvoiceSettlementType.IncalculableMaturity;
        }
        
        protected override void Dispose(bool disposing)
        {
            // aIJ is released only on explicit disposal, before the base form disposes its own
            // resources.
            if (disposing && (aIJ != null))
            {
                aIJ.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
