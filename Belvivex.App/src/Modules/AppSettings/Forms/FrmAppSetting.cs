/*
 * Builds a settings window with a vertical menu docked on the left and a tab host filling the
 * rest. Each menu click opens a form in the tab host under a CompanySettingTabs key, passing a
 * lambda so the form is only built when OpenTab calls it. The constructor lays out the controls
 * first, then stores the context factory, then hands OnLoadAsync to RunWithHiddenLoading; that
 * hides admin-only entries and opens the user settings tab. Colors come from Session.CurrentTheme
 * once the form is shown, and admin rights from Session.Current.
 */
using System.ComponentModel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Utilities.UI;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App.Modules.AppSettings.Forms;

/// <summary>
/// Settings window: a left-docked menu opens each settings form as a keyed tab in tabHost.
/// </summary>
public class FrmAppSetting : BaseForm
{
    /// <summary>
    /// Passed to every tab form except the user settings and log viewer forms.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private IContainer? components = null;
    private ToolStrip? tsrMenu;
    private ToolStripButton? tbtnUserSetting;
    private ToolStripButton? tbtnMessages;
    private ToolStripButton? tbtnAdminSettings;
    private ToolStripButton? tbtnAssignPermissions;
    private ToolStripButton? tbtnMobileSettings;
    private ToolStripButton? tbtnCusomFileds;
    private Belvivex.App.Controls.TabHost tabHost;

    /// <summary>
    /// When disposing is true, this disposes the components container if it was set; child controls
    /// are left to base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    public FrmAppSetting(IDbContextFactory<DBContext> dbContextFactory)
    {
        // Must come first, because ApplyPermissions and ApplyAppTheme dereference the menu buttons
        // and tabHost with the null-forgiving operator.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        this.RunWithHiddenLoading(OnLoadAsync);
        tabHost.ShowShortcuts = false;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // This runs after base.OnShown, so theme colors replace the designer colors.
        this.ApplyAppTheme();
    }

    private void ApplyAppTheme()
    {
        // Read when the form is shown, so a theme change made later does not recolor this open
        // window.
        var theme = Session.CurrentTheme;
        // With no current theme, the designer colors from InitializeComponent stay.
        if (theme != null)
        {
            // The menu background is set to the secondary color on the result of Clone, not on
            // Session.CurrentTheme itself.
            var toolStripTheme = theme.Clone();
            toolStripTheme.BackgroundColor = theme.SecondaryColor;
            ThemeManager.ApplytoolStripTheme(tsrMenu!, toolStripTheme);
            tabHost!.ApplyCustomColors(
                theme.ControlBackgroundColor,
                theme.BackgroundColor);
            // Forces a repaint so the new colors show; Invalidate(true) also repaints the tab
            // host's child controls.
            tsrMenu!.Invalidate();
            tabHost.Invalidate(true);
       }

    }

    /// <summary>
    /// Has no await, so its body runs to the end on the caller's thread before the returned task
    /// completes.
    /// </summary>
    private async Task OnLoadAsync()
    {
        ApplyPermissions();
        // Permissions are applied first, then the user's own settings open for every user, admin
        // or not.
        OpenUserSettings();
    }

    private void ApplyPermissions()
    {
        // The three admin-only entries share the same IsAdmin flag, so they are shown or hidden
        // together.
        tbtnCusomFileds!.Visible = Session.Current.IsAdmin;
        tbtnAdminSettings!.Visible = Session.Current.IsAdmin;
        tbtnAssignPermissions!.Visible = Session.Current.IsAdmin;
        // The mobile entry needs both admin rights and a licence for at least one mobile user; a
        // MaxMobileUsers of zero or less hides it even for admins.
        tbtnMobileSettings!.Visible = Session.Current.IsAdmin &&
                                      Session.Current.MaxMobileUsers > 0;
    }

    #region Events

    /// <summary>
    /// Bound to the "User Settings" button; unlike the other handlers, it has no admin check.
    /// </summary>
    private void TbtnUserSetting_Click(object? sender, EventArgs e) => OpenUserSettings();

    private void TbtnCustomFields_Click(object? sender, EventArgs e)
    {
        // Each admin handler checks IsAdmin again, so a click from a non-admin opens nothing, not
        // only a hidden button.
        if (!Session.Current.IsAdmin)
            return;

        // The service is resolved on every click; the form itself is only built by the lambda
        // passed to OpenTab.
        var customFieldsService =
            Program.ServiceProvider.GetRequiredService<ICustomFieldsService>();

        tabHost.OpenTab(CompanySettingTabs.CusomFileds,
            () => new FrmManageCustomFields(_dbContextFactory, customFieldsService),
            false);
    }

    private void TbtnDefaultSetting_Click(object? sender, EventArgs e)
    {
        if (!Session.Current.IsAdmin)
            return;

        var settingsService =
            Program.ServiceProvider.GetRequiredService<ISettingsService>();

        tabHost.OpenTab(CompanySettingTabs.CommonSetting,
            () => new FrmDefaultSettings(_dbContextFactory, settingsService),
            false);
    }

    private void TbtnAdmSettings_Click(object? sender, EventArgs e)
    {
        if (!Session.Current.IsAdmin)
            return;

        tabHost.OpenTab(CompanySettingTabs.AdminSettings,
            () => new FrmAdminTools(_dbContextFactory),
            false);
    }

    private void TbtnMobileSetting_Click(object? sender, EventArgs e)
    {
        if (!Session.Current.IsAdmin) return;
        tabHost.OpenTab(
            CompanySettingTabs.MobileSetting,
            () => new FrmMobileSettings(_dbContextFactory),
            false);
    }

    /// <summary>
    /// Bound to the "Messages" button in InitializeComponent; it opens the log viewer, which takes
    /// no context factory.
    /// </summary>
    private void TbtnOpenLog_Click(object? sender, EventArgs e)
    {
        if (!Session.Current.IsAdmin)
            return;
        tabHost.OpenTab(
            CompanySettingTabs.LogViews,
            () => new FrmLogViewer(),
            false);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Resolves the service on every call, whether from the load path or the menu button.
    /// </summary>
    private void OpenUserSettings()
    {
        var userSettingsService = Program.ServiceProvider.GetRequiredService<IUserSettingsService>();

        tabHost.OpenTab(
            CompanySettingTabs.UserSettings,
            () => new FrmUserSettings(userSettingsService),
            false
        );
    }

    #endregion

    #region Designer

    /// <summary>
    /// Lays out a 200-pixel menu of six 40-pixel text buttons stacked vertically with overflow off,
    /// beside a tab host 684 pixels wide in an 884-pixel client area. The tab host is added before
    /// the menu, so the menu docks left first and Fill takes the remaining space.
    /// </summary>
    private void InitializeComponent()
    {
        this.tsrMenu = new ToolStrip();
        this.tbtnUserSetting = new ToolStripButton();
        this.tbtnAssignPermissions = new ToolStripButton();
        this.tbtnAdminSettings = new ToolStripButton();
        this.tbtnMobileSettings = new ToolStripButton();
        this.tbtnCusomFileds = new ToolStripButton();
        this.tbtnMessages = new ToolStripButton();
        this.tabHost = new Belvivex.App.Controls.TabHost();
        this.tsrMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // tsrMenu
        // 
        this.tsrMenu.AutoSize = false;
        this.tsrMenu.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tsrMenu.CanOverflow = false;
        this.tsrMenu.Dock = System.Windows.Forms.DockStyle.Left;
        this.tsrMenu.Font = new System.Drawing.Font("Segoe UI", 9.2F);
        this.tsrMenu.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tsrMenu.GripStyle = ToolStripGripStyle.Hidden;
        this.tsrMenu.Items.AddRange(new ToolStripItem[] {
        this.tbtnUserSetting,
        this.tbtnAssignPermissions,
        this.tbtnAdminSettings,
        this.tbtnMobileSettings,
        this.tbtnCusomFileds,
        this.tbtnMessages});
        this.tsrMenu.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
        this.tsrMenu.Location = new System.Drawing.Point(0, 0);
        this.tsrMenu.Name = "tsrMenu";
        this.tsrMenu.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
        this.tsrMenu.Size = new System.Drawing.Size(200, 461);
        this.tsrMenu.TabIndex = 0;
        this.tsrMenu.Text = "tsrMenu";
        // 
        // tbtnUserSetting
        // 
        this.tbtnUserSetting.AutoSize = false;
        this.tbtnUserSetting.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnUserSetting.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tbtnUserSetting.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnUserSetting.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnUserSetting.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnUserSetting.Name = "tbtnUserSetting";
        this.tbtnUserSetting.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnUserSetting.Size = new System.Drawing.Size(200, 40);
        this.tbtnUserSetting.Text = "User Settings";
        this.tbtnUserSetting.Click += this.TbtnUserSetting_Click;
        // 
        // tbtnAssignPermissions
        // 
        this.tbtnAssignPermissions.AutoSize = false;
        this.tbtnAssignPermissions.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnAssignPermissions.DisplayStyle =ToolStripItemDisplayStyle.Text;
        this.tbtnAssignPermissions.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnAssignPermissions.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnAssignPermissions.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnAssignPermissions.Name = "tbtnAssignPermissions";
        this.tbtnAssignPermissions.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnAssignPermissions.Size = new System.Drawing.Size(200, 40);
        this.tbtnAssignPermissions.Text = "General Settings";
        this.tbtnAssignPermissions.Click += this.TbtnDefaultSetting_Click;
        // 
        // tbtnAdminSettings
        // 
        this.tbtnAdminSettings.AutoSize = false;
        this.tbtnAdminSettings.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnAdminSettings.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tbtnAdminSettings.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnAdminSettings.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnAdminSettings.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnAdminSettings.Name = "tbtnAdminSettings";
        this.tbtnAdminSettings.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnAdminSettings.Size = new System.Drawing.Size(200, 40);
        this.tbtnAdminSettings.Text = "Admin Settings";
        this.tbtnAdminSettings.Click += this.TbtnAdmSettings_Click;
        // 
        // tbtnMobileSettings
        // 
        this.tbtnMobileSettings.AutoSize = false;
        this.tbtnMobileSettings.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnMobileSettings.DisplayStyle =ToolStripItemDisplayStyle.Text;
        this.tbtnMobileSettings.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnMobileSettings.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnMobileSettings.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnMobileSettings.Name = "tbtnMobileSettings";
        this.tbtnMobileSettings.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnMobileSettings.Size = new System.Drawing.Size(200, 40);
        this.tbtnMobileSettings.Text = "Mobile Settings";
        this.tbtnMobileSettings.Click += this.TbtnMobileSetting_Click;
        // 
        // tbtnCusomFileds
        // 
        this.tbtnCusomFileds.AutoSize = false;
        this.tbtnCusomFileds.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnCusomFileds.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tbtnCusomFileds.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnCusomFileds.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnCusomFileds.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnCusomFileds.Name = "tbtnCusomFileds";
        this.tbtnCusomFileds.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnCusomFileds.Size = new System.Drawing.Size(200, 40);
        this.tbtnCusomFileds.Text = "Manage Custom Fields";
        this.tbtnCusomFileds.Click += this.TbtnCustomFields_Click;
        // 
        // tbtnMessages
        // 
        this.tbtnMessages.AutoSize = false;
        this.tbtnMessages.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        this.tbtnMessages.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tbtnMessages.Font = new System.Drawing.Font("Segoe UI", 10.12F);
        this.tbtnMessages.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tbtnMessages.Margin = new System.Windows.Forms.Padding(0);
        this.tbtnMessages.Name = "tbtnMessages";
        this.tbtnMessages.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
        this.tbtnMessages.Size = new System.Drawing.Size(200, 40);
        this.tbtnMessages.Text = "Messages";
        this.tbtnMessages.Click += this.TbtnOpenLog_Click;
        // 
        // tabHost
        // 
        this.tabHost.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        this.tabHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabHost.Font = new System.Drawing.Font("Segoe UI", 9.2F);
        this.tabHost.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        this.tabHost.Location = new System.Drawing.Point(200, 0);
        this.tabHost.Name = "tabHost";
        this.tabHost.Size = new System.Drawing.Size(684, 461);
        this.tabHost.TabIndex = 1;
        // 
        // FrmAppSetting
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(884, 461);
        this.Controls.Add(this.tabHost);
        this.Controls.Add(this.tsrMenu);
        this.Text = MessageConstant.AppSettingsText;
        this.MinimumSize = new System.Drawing.Size(816, 489);
        this.MinimumFormSize = new System.Drawing.Size(816, 489);
        this.Name = "FrmAppSetting";
        this.tsrMenu.ResumeLayout(false);
        this.tsrMenu.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion


}
