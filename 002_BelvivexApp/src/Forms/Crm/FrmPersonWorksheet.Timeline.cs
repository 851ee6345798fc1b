using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Crm;

/// <summary>
/// A person's worksheet: the timeline of their worksheet activities (newest first) and the quick
/// add of a new one. The first-commit pieces of this form (FrmPersonWorksheet.cs, .2 to .13) come
/// from other programs (toll lanes, other enums and field names) and stay out of the build.
/// </summary>
public partial class FrmPersonWorksheet : BaseForm
{
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly long _personId;
    private readonly string _personName;
    private readonly long? _floatAccountId;
    private readonly string? _contactInfo;

    private System.ComponentModel.IContainer? components;
    private DataGridView dgvTimeline;
    private FlowLayoutPanel pnlTop;
    private Label lblPerson;
    private Button btnNewActivity;
    private Button btnRefresh;
    private Button btnClose;

    public FrmPersonWorksheet(IDbContextFactory<DBContext> dbContextFactory, long personId, string personName, string? personMobile = null, string? personPhone = null, long? floatAccountId = null)
    {
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _personId = personId;
        _personName = personName;
        _floatAccountId = floatAccountId;

        var contactParts = new List<string>();
        if (!string.IsNullOrWhiteSpace(personMobile)) contactParts.Add("همراه: " + MobileNumberFormatter.Format(personMobile));
        if (!string.IsNullOrWhiteSpace(personPhone)) contactParts.Add("تماس: " + PhoneNumberFormatter.Format(personPhone));
        _contactInfo = string.Join(" | ", contactParts);
        var headerExtra = string.IsNullOrWhiteSpace(_contactInfo) ? string.Empty : " — " + _contactInfo;
        lblPerson.Text = "خلاصه وضعیت فرد: " + _personName + headerExtra;
        Text = "کاربرگ فرد: " + _personName + headerExtra;

        btnRefresh.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(LoadTimelineAsync, "بازخوانی");
        btnNewActivity.Click += (_, _) => AddActivity();
        btnClose.Click += (_, _) => Close();
        Load += (_, _) => _ = EventHandlerExtensions.RunSafe(LoadTimelineAsync, "کاربرگ");
    }

    private void AddActivity()
    {
        using var frm = new FrmWorksheetQuickAdd(_dbContextFactory, _personId, _personName,
            string.IsNullOrWhiteSpace(_contactInfo) ? null : _contactInfo,
            _floatAccountId);
        if (frm.ShowDialog(this) == DialogResult.OK)
            _ = EventHandlerExtensions.RunSafe(LoadTimelineAsync, "افزودن");
    }

    /// <summary>The person's activities in this company and branch, newest first.</summary>
    private async Task LoadTimelineAsync()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var companyId = Session.Current.CompanyId;
        var branchId = Session.Current.BranchId;
        var items = await context.PersonsWorksheet.AsNoTracking()
            .Where(w => w.PersonId == _personId && w.CompanyId == companyId && w.BranchId == branchId && !w.IsDeleted)
            .OrderByDescending(w => w.ActivityDate).ThenByDescending(w => w.Id)
            .Select(w => new { w.Id, w.ActivityDate, w.ActivityType, w.Source, w.Summary, w.Note, w.Amount, w.NextContactDate, w.IsReminderDismissed })
            .ToListAsync();
        if (IsDisposed) return;

        dgvTimeline.DataSource = items.Select(w =>
        {
            var type = (AppEnums.WorksheetActivityType)w.ActivityType;
            return new
            {
                w.Id,
                تاریخ = w.ActivityDate.ToPersianDate(),
                نوع = type.GetIcon() + " " + AppEnumHelper.GetName(type),
                منبع = AppEnumHelper.GetName((AppEnums.WorksheetSource)w.Source),
                شرح = string.IsNullOrWhiteSpace(w.Summary) ? w.Note : w.Summary,
                مبلغ = w.Amount,
                پیگیری_بعدی = w.NextContactDate?.ToPersianDate() ?? string.Empty,
                یادآوری_بسته = w.IsReminderDismissed
            };
        }).ToList();
        if (dgvTimeline.Columns.Contains("Id")) dgvTimeline.Columns["Id"].Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        dgvTimeline = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Name = "dgvTimeline" };
        pnlTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, FlowDirection = FlowDirection.RightToLeft, Name = "pnlTop" };
        lblPerson = new Label { AutoSize = true, Padding = new Padding(0, 8, 0, 0), Name = "lblPerson" };
        btnNewActivity = new Button { Text = "فعالیت جدید", AutoSize = true, Name = "btnNewActivity" };
        btnRefresh = new Button { Text = "بازخوانی", AutoSize = true, Name = "btnRefresh" };
        btnClose = new Button { Text = "بستن", AutoSize = true, Name = "btnClose" };
        pnlTop.Controls.AddRange(new Control[] { btnNewActivity, btnRefresh, btnClose, lblPerson });
        Controls.Add(dgvTimeline);
        Controls.Add(pnlTop);
        ClientSize = new Size(900, 500);
        RightToLeft = RightToLeft.Yes;
        Name = "FrmPersonWorksheet";
    }
}
