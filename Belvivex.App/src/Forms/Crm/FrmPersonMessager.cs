/*
 * Lets the user write a free-text message for one person and stores it as a new PersonsWorksheet
 * row. The row is stamped with the session's company, branch and user and marked as a manual
 * activity of the Sms kind. The button runs SendAsync through RunSafe. Once the row is saved, the
 * onSent callback runs and then the form closes. Nothing is kept in memory between sends, because
 * each send opens its own context.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm
{
    /// <summary>
    /// A message to a person, opened from the person's worksheet: the text is recorded in the
    /// person's worksheet as a hand-recorded message (Sms activity) and the worksheet is shown again
    /// through the callback it passed.
    /// </summary>
    public class FrmPersonMessager : BaseForm
    {
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly long _personId;
        private readonly Action _onSent;
        private readonly TextBox txtMessage;
        private readonly Button btnSend;

        public FrmPersonMessager(IDbContextFactory<DBContext> dbContextFactory, long personId, string personName, Action onSent)
        {
            _dbContextFactory = dbContextFactory;
            _personId = personId;
            _onSent = onSent;
            txtMessage = new TextBox { Name = "txtMessage", Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
            btnSend = new Button { Name = "btnSend", Text = "ثبت پیام", Dock = DockStyle.Bottom, Height = 34 };
            // The callback and Close come after SaveChangesAsync. A save that throws therefore
            // leaves the form open with the typed text still in it.
            btnSend.Click += (_, _) => EventHandlerExtensions.RunSafe(SendAsync, "ثبت پیام");
            Controls.Add(txtMessage);
            Controls.Add(btnSend);
            ClientSize = new Size(520, 260);
            RightToLeft = RightToLeft.Yes;
            Name = nameof(FrmPersonMessager);
            Text = "پیام به " + personName;
        }

        private async Task SendAsync()
        {
            // Empty or whitespace-only text saves nothing and leaves the form open. Text that is
            // saved is trimmed first.
            if (string.IsNullOrWhiteSpace(txtMessage.Text)) return;
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // DateTime.Now is read separately for ActivityDate and for InsertServerDateTime, so
            // both hold the client's local time.
            db.PersonsWorksheet.Add(new PersonsWorksheet
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                PersonId = _personId,
                Source = (int)AppEnums.WorksheetSource.Manual,
                ActivityType = (int)AppEnums.WorksheetActivityType.Sms,
                ActivityDate = DateTime.Now,
                Note = txtMessage.Text.Trim(),
                Summary = string.Empty,
                ReferenceNo = string.Empty,
                ReferenceDatePersian = string.Empty,
                InsertedBy = Session.Current.UserId,
                InsertServerDateTime = DateTime.Now
            });
            await db.SaveChangesAsync();
            // The callback runs before Close, so the caller reloads while this form still exists.
            _onSent();
            Close();
        }
    }
}
