/*
 * Shows two grids: users with their mobile client id above, and mobile sessions newest first
 * below. Each grid is filled from a fresh DbContext taken from the factory and read without
 * tracking. The constructor builds the controls and refuses to create the form when the session
 * allows no mobile users. It then wires Load and Refresh to reload both grids, and wires the three
 * action buttons to act on the Id of the grid's current row. Deleting a session and unlinking a
 * user need a Yes first; revoking does not.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.AppSettings.Forms;

/// <summary>
/// Mobile sessions page: lists the sessions the mobile API's registration creates (mob.MobileSessions)
/// and the users that can pair (AccessUser.MobileClientId). Revoking, deleting and unlinking are in
/// FrmMobileSettings.SessionActions.cs. The other pieces of this form come from other programs and
/// stay out of the build.
/// </summary>
public partial class FrmMobileSettings : BaseForm
{
    /// <summary>
    /// Each load creates and disposes its own context, so no context outlives one query or is
    /// shared between the grids.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _contextFactory;
    private string _pairingToken = string.Empty;

    private System.ComponentModel.IContainer components;
    private DataGridView dgvSessions;
    private DataGridView dgvUsers;
    private FlowLayoutPanel pnlButtons;
    private Button btnRefresh;
    private Button btnRevokeSession;
    private Button btnDeleteSession;
    private Button btnUnlinkUser;
    private PictureBox picQrCode;
    private Label lblQrStatus;
    private SplitContainer splitMain;

    public FrmMobileSettings(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Must run before the handler wiring below, which dereferences the buttons created here.
        InitializeComponent();
        _contextFactory = dbContextFactory;
        // Without concurrent mobile licences the form is refused (callers catch the exception).
        if (Session.Current.MaxMobileUsers <= 0)
        {
            DialogHelper.ShowError("برای استفاده همزمان موبایل مجوزی وجود ندارد", "برنامه موبایل");
            throw new UnauthorizedAccessException($"{nameof(FrmMobileSettings)}: no concurrent mobile licence");
        }

        // The returned task is discarded, so the handler returns at once and the load finishes
        // later on the UI thread.
        Load += (_, _) => _ = EventHandlerExtensions.RunSafe(RefreshAllAsync, nameof(FrmMobileSettings));
        btnRefresh.Click += (_, _) => _ = EventHandlerExtensions.RunSafe(RefreshAllAsync, nameof(btnRefresh));
        btnRevokeSession.Click += (_, _) =>
        {
            if (SelectedId(dgvSessions) is long id)
                _ = EventHandlerExtensions.RunSafe(() => RestartRegistrationAsync(id), nameof(btnRevokeSession));
        };
        btnDeleteSession.Click += (_, _) =>
        {
            if (SelectedId(dgvSessions) is not long id) return;
            if (CustomMessageBox.Show("جلسه انتخاب‌شده حذف شود؟", "تأیید حذف", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            _ = EventHandlerExtensions.RunSafe(() => DeleteSessionAsync(id), nameof(btnDeleteSession));
        };
        btnUnlinkUser.Click += (_, _) =>
        {
            if (SelectedId(dgvUsers) is not long id) return;
            if (CustomMessageBox.Show("اتصال موبایل این کاربر قطع و جلسه‌های فعال او لغو شود؟", "تأیید", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            _ = EventHandlerExtensions.RunSafe(() => UnlinkMobileClientAsync(id), nameof(btnUnlinkUser));
        };
    }

    /// <summary>
    /// Returns null when there is no current row, or when the Id cell does not hold a boxed long.
    /// The cell is found by the column name Id, which the anonymous rows of both loads supply.
    /// </summary>
    private static long? SelectedId(DataGridView grid) =>
        grid.CurrentRow?.Cells["Id"].Value is long id ? id : null;

    private async Task RefreshAllAsync()
    {
        // The loads run one after the other. Each resumes on the UI thread after its awaits, which
        // is why the grids and the label can be set directly.
        await LoadUsersAsync();
        await LoadSessionsAsync();
    }

    /// <summary>All sessions, newest first, with their user's name.</summary>
    private async Task LoadSessionsAsync()
    {
        await using var context = await _contextFactory.CreateDbContextAsync();
        // The projection selects only these columns and reads the user name through the navigation
        // in the same query. The anonymous type's properties become the grid's columns.
        var rows = await context.MobileSessions.AsNoTracking()
            .OrderByDescending(s => s.CreatedDate)
            .Select(s => new
            {
                s.Id,
                UserName = s.AccessUser.Username,
                s.DeviceName,
                s.IsActive,
                s.CreatedDate,
                s.LastUsedDate,
                s.RevokedDate,
                s.RevokedReason,
                s.CreatedIp
            })
            .ToListAsync();
        dgvSessions.DataSource = rows;
    }

    /// <summary>Users with their mobile pairing id (the ClientId the mobile app registers with).</summary>
    private async Task LoadUsersAsync()
    {
        await using var context = await _contextFactory.CreateDbContextAsync();
        var rows = await context.AccessUser.AsNoTracking()
            .OrderBy(u => u.Username)
            .Select(u => new { u.Id, u.Username, u.IsActive, u.MobileClientId })
            .ToListAsync();
        dgvUsers.DataSource = rows;
        // Counts, in memory, the loaded users whose MobileClientId is neither null nor empty. For
        // example, five users with two paired gives 2 before the text.
        lblQrStatus.Text = $"{rows.Count(r => !string.IsNullOrEmpty(r.MobileClientId))} کاربر با موبایل مرتبط";
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            picQrCode?.Image?.Dispose();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The top panel is added after the fill container. WinForms docks from the end of the Controls
    /// collection first, so the panel takes its strip before splitMain fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        splitMain = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 220 };
        dgvUsers = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Name = "dgvUsers" };
        dgvSessions = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Name = "dgvSessions" };
        pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        btnRefresh = new Button { Text = "بازخوانی", AutoSize = true, Name = "btnRefresh" };
        btnRevokeSession = new Button { Text = "لغو جلسه", AutoSize = true, Name = "btnRevokeSession" };
        btnDeleteSession = new Button { Text = "حذف جلسه", AutoSize = true, Name = "btnDeleteSession" };
        btnUnlinkUser = new Button { Text = "قطع اتصال کاربر", AutoSize = true, Name = "btnUnlinkUser" };
        picQrCode = new PictureBox { Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom, Name = "picQrCode" };
        lblQrStatus = new Label { AutoSize = true, Padding = new Padding(0, 8, 0, 0), Name = "lblQrStatus" };
        pnlButtons.Controls.AddRange(new Control[] { btnRefresh, btnRevokeSession, btnDeleteSession, btnUnlinkUser, picQrCode, lblQrStatus });
        splitMain.Panel1.Controls.Add(dgvUsers);
        splitMain.Panel2.Controls.Add(dgvSessions);
        Controls.Add(splitMain);
        Controls.Add(pnlButtons);
        ClientSize = new Size(800, 500);
        RightToLeft = RightToLeft.Yes;
        Name = "FrmMobileSettings";
        Text = "تنظیمات موبایل";
    }
}
