/*
 * Loads one user's appearance, calendar, startup, dashboard-card and empty-tab background
 * preferences through IUserSettingsService into a dialog, and writes them back when OK is pressed.
 * OnLoad first builds the dashboard checkboxes, filtered by permission, and then LoadDataAsync
 * fills every control while _isLoading keeps the theme and font handlers quiet. After loading, a
 * change in either combo applies the theme or font to the session at once, and Cancel re-applies
 * the values as they were loaded. The background path is only previewed until SaveSettingsAsync
 * stores it, after every other setting is saved, and passes it to the main tab host.
 */
#nullable enable
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Theming;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    /// <summary>
    /// Per-user preferences dialog. Theme and font preview live; everything else takes effect on
    /// save.
    /// </summary>
    public class FrmUserSettings : BaseForm
    {
        /// <summary>
        /// Every read and write in this dialog goes through this service, keyed by _userId.
        /// </summary>
        private readonly IUserSettingsService _userSettingsService;
        private readonly long _userId;
        /// <summary>
        /// These start as new instances, so save never meets null fields even after a failed load.
        /// </summary>
        private AppearanceSettings _settings = new();
        private CalendarSettings _calSettings = new();
        private StartupSettings _startupSettings = new();
        private DashboardSettings _dashSettings = new();
        /// <summary>
        /// Holds the boxes built by BuildDashboardCards, each carrying its card key in Tag. Load
        /// and save read the keys only from this list, so it is the single link between the
        /// checkboxes and VisibleCards.
        /// </summary>
        private readonly List<CheckBox> _dashCheckBoxes = new();

        /// <summary>
        /// True only while LoadDataAsync runs. The theme, font, calendar and startup handlers
        /// return early while it is set.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Filled by load, browse or clear, and written to the service only in SaveSettingsAsync.
        /// Null means no background.
        /// </summary>
        private string? _pendingEmptyBgPath;

        private IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private Label lblFont;
        private Label lblTheme;
        private CustomComboBox cbFont;
        private CustomComboBox cbTheme;
        private GroupBox gbCalendarDays;
        private CheckBox cbShowEvents;
        private CheckBox cbShowNotes;
        private CheckBox cbShowCheckPays;
        private CheckBox cbShowCheckRecsPending;
        private CheckBox cbShowCheckRecsDeposited;
        private GroupBox gbtatups;
        private CheckBox cbDashboardOnStartup;
        private CheckBox cbCalendarOnStartup;
        private GroupBox gbDashboardCards;
        private FlowLayoutPanel flpContainer;
        private GroupBox gbEmptyTabs;
        private PictureBox picBackgroundPreview;
        private Label label1;
        private Button btnBrowseBg;
        private Button btnClearBg;
        private GroupBox groupBox3;
        /// <summary>
        /// InitializeComponent has to run first, because InitControls binds data and handlers to
        /// the controls it creates.
        /// </summary>
        public FrmUserSettings(IUserSettingsService userSettingsService)
        {
            InitializeComponent();

            _userSettingsService = userSettingsService;
            // The user id is captured once here, and every load and save in this dialog uses it.
            _userId = Session.Current.UserId;
            InitControls();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Cards are built before the load starts because LoadDataAsync checks boxes from
            // _dashCheckBoxes. A box missing from that list keeps its built state.
            BuildDashboardCards();
            EventHandlerExtensions.RunSafe(LoadDataAsync);
        }

        private void InitControls()
        {
            cbTheme.DataSource = ThemeManager.GetThemeItems();
            cbTheme.DisplayMember = nameof(ThemeItem.DisplayName);
            cbTheme.ValueMember = nameof(ThemeItem.Key);
            // The handler is attached after the DataSource is set, so binding the list does not
            // live-apply a theme. The same order is used for the font combo.
            cbTheme.SelectedIndexChanged += cbTheme_SelectedIndexChanged;

            cbFont.DataSource = ThemeManager.GetFontItems();
            cbFont.DisplayMember = nameof(FontItem.DisplayName);
            cbFont.ValueMember = nameof(FontItem.Key);
            cbFont.SelectedIndexChanged += cbFont_SelectedIndexChanged;

            cbShowEvents.CheckedChanged += Calendar_CheckedChanged;

            cbDashboardOnStartup.CheckedChanged += Startup_CheckedChanged;
            cbCalendarOnStartup.CheckedChanged += Startup_CheckedChanged;

            btnBrowseBg.Click += btnBrowseBg_Click;
            btnClearBg.Click += btnClearBg_Click;

            btnOK.Click += btnOK_Click;
            btnCancel.Click += btnCancel_Click;
        }

        private async Task LoadDataAsync()
        {
            // This flag stops the theme and font handlers from live-applying while load sets
            // SelectedValue. The finally block clears it even when loading fails.
            _isLoading = true;
            // The sections load in sequence. If one call throws, the sections after it are not
            // read, and their fields keep their earlier values.
            try
            {
                _settings = await _userSettingsService.GetAppearanceSettingsAsync(_userId);

                string thm = _settings.SelectedTheme;
                // An unknown or blank stored theme falls back to the default, so the combo always
                // gets a key it contains.
                if (string.IsNullOrWhiteSpace(thm) || !Themes.ThemeMap.ContainsKey(thm))
                    thm = ThemeManager.Default.Name;
                // Setting SelectedValue raises SelectedIndexChanged, which _isLoading turns into a
                // no-op.
                cbTheme.SelectedValue = thm;

                string fnt = _settings.SelectedFont;
                if (string.IsNullOrWhiteSpace(fnt) || !Themes.Fonts.ContainsKey(fnt))
                    fnt = ThemeManager.DefaultFont.Key;
                cbFont.SelectedValue = fnt;

                _calSettings = await _userSettingsService.GetCalendarSettingsAsync(_userId);
                // The five calendar flags map one to one onto the boxes. SaveSettingsAsync writes
                // them back to the same fields.
                cbShowEvents.Checked = _calSettings.ShowEvents;
                cbShowNotes.Checked = _calSettings.ShowNotes;
                cbShowCheckPays.Checked = _calSettings.ShowCheckPays;
                cbShowCheckRecsPending.Checked = _calSettings.ShowCheckRecsPending;
                cbShowCheckRecsDeposited.Checked = _calSettings.ShowCheckRecsDeposited;

                _startupSettings = await _userSettingsService.GetStartupSettingsAsync(_userId);
                cbDashboardOnStartup.Checked = _startupSettings.ShowDashboardOnStartup;
                cbCalendarOnStartup.Checked = _startupSettings.ShowCalendarOnStartup;

                _dashSettings = await _userSettingsService.GetDashboardSettingsAsync(_userId);
                // An empty VisibleCards set means every card is shown, so a user with no saved
                // choice sees all boxes checked.
                bool all = _dashSettings.VisibleCards.Count == 0;
                foreach (var cb in _dashCheckBoxes)
                {
                    // For example, with VisibleCards {"A"}, box A is checked and box B is
                    // unchecked. With an empty set, both are checked.
                    string key = cb.Tag?.ToString() ?? "";
                    if (!string.IsNullOrEmpty(key))
                        cb.Checked = all || _dashSettings.VisibleCards.Contains(key);
                }

                _pendingEmptyBgPath = await _userSettingsService.GetEmptyTabsBackgroundPathAsync(_userId);
                // A stored path whose file is gone leaves the preview empty, but it stays pending
                // and is saved again on OK.
                PreviewBackground(_pendingEmptyBgPath);
            }
            catch (Exception ex)
            {
                // The dialog stays open, and controls loaded before the failure keep their loaded
                // values.
                AppLogger.LogError(ex);
                MessageBox.Show("A beállítások betöltése sikertelen.", "Hiba",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Only Session.CurrentTheme is changed here. Unlike ApplyFont, no control on any form is
        /// touched directly.
        /// </summary>
        private void ApplyTheme(string themeName)
        {
            // A blank name is ignored and leaves the current theme in place. An unknown name falls
            // back to the default.
            if (string.IsNullOrWhiteSpace(themeName)) return;

            var t = ThemeManager.GetThemeByName(themeName) ?? ThemeManager.Default;
            Session.CurrentTheme = t;
        }

        private void ApplyFont(string fontKey)
        {
            if (string.IsNullOrWhiteSpace(fontKey)) return;

            // An unknown key falls back to the default font.
            var fi = ThemeManager.GetFontByName(fontKey) ?? ThemeManager.DefaultFont;
            // One Font is built per call and passed both to the session, with its key, and to
            // every control of every open form.
            var newFont = fi.ToFont();
            Session.ApplyFont(newFont, fi.Key);

            // This reaches every open form, this dialog too. Disposed forms are skipped.
            foreach (Form form in Application.OpenForms)
            {
                if (form.IsDisposed) continue;
                ApplyFontRecursive(form, newFont);
            }
        }

        /// <summary>
        /// Children are set before their container. All controls share one Font instance.
        /// </summary>
        private static void ApplyFontRecursive(Control container, Font font)
        {
            // The walk is depth first. For form → group box → checkbox, the checkbox is set and
            // refreshed, then the group box, then the form.
            foreach (Control c in container.Controls)
            {
                c.Font = font;
                ApplyFontRecursive(c, font);
                c.Invalidate();
                c.Refresh();
            }
            container.Font = font;
            container.Invalidate();
            container.Refresh();
        }

        /// <summary>
        /// The saves run in a fixed order: appearance, local cache, calendar, startup, dashboard,
        /// then background. If a call fails midway, the earlier saves stay stored and the dialog
        /// stays open.
        /// </summary>
        private async Task SaveSettingsAsync()
        {
            try
            {
                // The value is checked again at save, so a null or unknown selection is stored as
                // the default.
                string themeName = cbTheme.SelectedValue?.ToString();
                if (string.IsNullOrWhiteSpace(themeName) || !Themes.ThemeMap.ContainsKey(themeName))
                    themeName = ThemeManager.Default.Name;

                string fontKey = cbFont.SelectedValue?.ToString();
                if (string.IsNullOrWhiteSpace(fontKey) || !Themes.Fonts.ContainsKey(fontKey))
                    fontKey = ThemeManager.DefaultFont.Key;

                _settings.SelectedTheme = themeName;
                _settings.SelectedFont = fontKey;
                await _userSettingsService.SaveAppearanceSettingsAsync(_userId, _settings);

                // The saved theme and font are mirrored into LocalSettings.
                var local = LocalSettings.Current;
                local.CachedTheme = themeName;
                local.CachedFont = fontKey;
                local.Save();

                _calSettings.ShowEvents = cbShowEvents.Checked;
                _calSettings.ShowNotes = cbShowNotes.Checked;
                _calSettings.ShowCheckPays = cbShowCheckPays.Checked;
                _calSettings.ShowCheckRecsPending = cbShowCheckRecsPending.Checked;
                _calSettings.ShowCheckRecsDeposited = cbShowCheckRecsDeposited.Checked;
                await _userSettingsService.SaveCalendarSettingsAsync(_userId, _calSettings);

                _startupSettings.ShowDashboardOnStartup = cbDashboardOnStartup.Checked;
                _startupSettings.ShowCalendarOnStartup = cbCalendarOnStartup.Checked;
                await _userSettingsService.SaveStartupSettingsAsync(_userId, _startupSettings);

                // Unchecked boxes and boxes without a Tag key are dropped. Keys are compared
                // ignoring case, so duplicates collapse.
                var visible = _dashCheckBoxes
                    .Where(cb => cb.Checked)
                    .Select(cb => cb.Tag?.ToString())
                    .Where(k => !string.IsNullOrEmpty(k))
                    .Cast<string>()
                    .ToHashSet(StringComparer.OrdinalIgnoreCase);
                // The whole set is replaced. Cards without permission were never built, so they
                // are absent from it. If every box is unchecked, the set is empty, and
                // LoadDataAsync reads an empty set as all cards shown.
                _dashSettings.VisibleCards = visible;
                await _userSettingsService.SaveDashboardSettingsAsync(_userId, _dashSettings);

                // The path is saved before it is applied. If any save above throws, nothing after
                // it runs, including the theme and font.
                await _userSettingsService.SetEmptyTabsBackgroundPathAsync(_userId, _pendingEmptyBgPath);
                ApplyEmptyBackground(_pendingEmptyBgPath);

                // The theme and font are applied again even though the combos already previewed
                // them. A value that fell back to the default is applied as stored.
                ApplyTheme(themeName);
                ApplyFont(fontKey);

                // This is reached only when every save succeeded. On an exception the dialog stays
                // open, so the user can retry or cancel.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                MessageBox.Show("A beállítások mentése sikertelen.", "Hiba",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbTheme_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_isLoading) return;

            // A null or empty value is skipped here. ApplyTheme also rejects whitespace.
            string? themeName = cbTheme.SelectedValue?.ToString();
            if (!string.IsNullOrEmpty(themeName))
                ApplyTheme(themeName);
        }

        private void cbFont_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_isLoading) return;

            // Only a string SelectedValue is applied.
            if (cbFont.SelectedValue is string fontKey && !string.IsNullOrWhiteSpace(fontKey))
                ApplyFont(fontKey);
        }

        private void Calendar_CheckedChanged(object? sender, EventArgs e)
        {
            if (_isLoading) return;
        }

        private void btnOK_Click(object? sender, EventArgs e)
        {
            // Closing happens inside SaveSettingsAsync, and only on success.
            EventHandlerExtensions.RunSafe(SaveSettingsAsync);
        }

        private void btnCancel_Click(object? sender, EventArgs e)
        {
            // The combos live-apply their choices, so Cancel restores the values as loaded. A
            // blank stored value leaves the current theme or font in place.
            ApplyTheme(_settings.SelectedTheme);
            ApplyFont(_settings.SelectedFont);
            // Cancel saves nothing. The pending background was only previewed, so the tab host
            // keeps its current background.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Startup_CheckedChanged(object? sender, EventArgs e)
        {
            if (_isLoading) return;
        }

        private void BuildDashboardCards()
        {
            // Both the panel and the list are cleared, so a rebuild does not leave stale boxes or
            // duplicate keys.
            flpContainer.Controls.Clear();
            _dashCheckBoxes.Clear();

            var perm = Session.PermissionService;

            // Each entry gives the card key, its label and the permission it needs. The key goes
            // into Tag and ties the box to VisibleCards.
            foreach (var (key, text, permission) in DashboardCardKeys.All)
            {
                // Cards the user lacks permission for are not built, so they never enter the saved
                // set. With no permission service, every card is offered.
                if (perm is not null && !perm.Check(permission)) continue;

                // The font and text color come from the session at build time. A later font change
                // reaches these boxes through ApplyFontRecursive, but the color is not updated
                // here.
                var cb = new CheckBox
                {
                    Text = text,
                    Tag = key,
                    AutoSize = true,
                    Margin = new Padding(8, 6, 8, 6),
                    Font = Session.FontNormal,
                    ForeColor = Session.CurrentTheme.TextPrimaryColor,
                    RightToLeft = RightToLeft.Yes,
                };
                flpContainer.Controls.Add(cb);
                _dashCheckBoxes.Add(cb);
            }
        }

        private void PreviewBackground(string? path)
        {
            // The old image is detached before it is disposed, so the box never paints a disposed
            // image.
            var oldImg = picBackgroundPreview.Image;
            picBackgroundPreview.Image = null;
            oldImg?.Dispose();

            // A blank or missing path leaves the preview empty without logging.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) return;

            try
            {
                // The bitmap is copied so the stream can close. An Image from Image.FromStream
                // needs its stream open for its whole life, and the copy releases the file.
                using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                using var img = Image.FromStream(fs);
                picBackgroundPreview.Image = new Bitmap(img);
            }

            catch (Exception ex)
            {
                // A decode failure is only logged. The preview stays empty and the pending path is
                // not changed.
                AppLogger.LogError(ex);
            }
        }

        private void btnBrowseBg_Click(object? sender, EventArgs e)
        {
            using var dlg = new OpenFileDialog
            {
                Title = "Válasszon háttérképet",
                Filter = "Képfájlok (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif",
                CheckFileExists = true,
            };
            // A cancelled dialog leaves the pending path and the preview as they were.
            if (dlg.ShowDialog(this) != DialogResult.OK) return;

            try
            {
                // The file is decoded once only to reject non-images before it is accepted.
                using (var probeFs = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var _ = Image.FromStream(probeFs)) { }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                MessageBox.Show("A kiválasztott fájl nem tölthető be képként.", "Hiba",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // A file that does not decode as an image is rejected, and the previous pending
                // path stays in effect.
                return;
            }

            try
            {
                var fi = new FileInfo(dlg.FileName);
                // For example, 7,340,032 bytes / 1,048,576 = 7.0 MB, which is above 5 and asks for
                // confirmation. If the size cannot be read, the empty catch below lets the choice
                // go through.
                double mb = fi.Length / (1024.0 * 1024.0);
                if (mb > 5.0)
                {
                    var confirm = MessageBox.Show(
                        $"A kép mérete {mb:F1} MB. Biztosan ezt választja?",
                        "Nagy fájlméret",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    // Answering No keeps the previous choice.
                    if (confirm != DialogResult.Yes) return;
                }
            }
            catch { }

            // The choice stays pending and is stored only on save. Cancel discards it.
            _pendingEmptyBgPath = dlg.FileName;
            PreviewBackground(_pendingEmptyBgPath);
        }

        private void btnClearBg_Click(object? sender, EventArgs e)
        {
            // Null is saved as-is, so saving after Clear removes the background.
            _pendingEmptyBgPath = null;
            // Only the preview is cleared. The tab host keeps its background until save.
            PreviewBackground(null);
        }

        /// <summary>
        /// With no main tab host this does nothing. A blank, missing or unreadable path passes a
        /// null image, which sets no background.
        /// </summary>
        private static void ApplyEmptyBackground(string? path)
        {
            // The path has already been saved by the time this runs, so with no host it is stored
            // but not shown.
            var host = TabManager.MainTabHost;
            if (host is null) return;

            Image? bg = null;
            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                try
                {
                    using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using var img = Image.FromStream(fs);
                    // The bitmap is copied, as in PreviewBackground, so the file is not held open
                    // after the stream is disposed.
                    bg = new Bitmap(img);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError(ex);
                }
            }

            // A null bg is passed on the same way as an image, with Zoom layout.
            host.SetEmptyBackground(bg, ImageLayout.Zoom);
        }

        /// <summary>
        /// The components container is disposed only when disposing is true and it was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and positions every control with fixed colors and fonts. Handlers are attached
        /// later in InitControls, and OnLoad replaces the children of flpContainer with the
        /// permission-filtered card boxes.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            cbFont = new CustomComboBox();
            lblFont = new Label();
            lblTheme = new Label();
            cbTheme = new CustomComboBox();
            gbCalendarDays = new GroupBox();
            cbShowEvents = new CheckBox();
            cbShowNotes = new CheckBox();
            cbShowCheckPays = new CheckBox();
            cbShowCheckRecsPending = new CheckBox();
            cbShowCheckRecsDeposited = new CheckBox();
            gbtatups = new GroupBox();
            cbDashboardOnStartup = new CheckBox();
            cbCalendarOnStartup = new CheckBox();
            gbDashboardCards = new GroupBox();
            flpContainer = new FlowLayoutPanel();
            groupBox3 = new GroupBox();
            picBackgroundPreview = new PictureBox();
            label1 = new Label();
            btnBrowseBg = new Button();
            btnClearBg = new Button();
            gbEmptyTabs = new GroupBox();
            gbCalendarDays.SuspendLayout();
            gbtatups.SuspendLayout();
            gbDashboardCards.SuspendLayout();
            groupBox3.SuspendLayout();
            ((ISupportInitialize)picBackgroundPreview).BeginInit();
            gbEmptyTabs.SuspendLayout();
            SuspendLayout();
            // btnOK
            btnOK.BackColor = Color.FromArgb(168, 203, 216);
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnOK.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnOK.FlatStyle = FlatStyle.Flat;
            btnOK.Font = new Font("Segoe UI", 9.2F);
            btnOK.ForeColor = Color.FromArgb(26, 46, 53);
            btnOK.Location = new Point(666, 430);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(115, 26);
            btnOK.TabIndex = 30;
            btnOK.Text = "Mentés és bezárás";
            btnOK.UseVisualStyleBackColor = false;
            // btnCancel
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(787, 430);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 26);
            btnCancel.TabIndex = 31;
            btnCancel.Text = "Mégsem";
            btnCancel.UseVisualStyleBackColor = false;
            // cbFont
            cbFont.BackColor = Color.FromArgb(168, 203, 216);
            cbFont.DrawMode = DrawMode.OwnerDrawFixed;
            cbFont.DropDownStyle = ComboBoxStyle.DropDownList;
            cbFont.FlatStyle = FlatStyle.Flat;
            cbFont.Font = new Font("Segoe UI", 9.2F);
            cbFont.ForeColor = Color.FromArgb(26, 46, 53);
            cbFont.FormattingEnabled = true;
            cbFont.IntegralHeight = false;
            cbFont.ItemHeight = 19;
            cbFont.Location = new Point(12, 72);
            cbFont.MaxDropDownItems = 15;
            cbFont.Name = "cbFont";
            cbFont.Size = new Size(165, 25);
            cbFont.TabIndex = 32;
            // lblFont
            lblFont.AutoSize = true;
            lblFont.BackColor = Color.Transparent;
            lblFont.Font = new Font("Segoe UI", 9.2F);
            lblFont.ForeColor = Color.FromArgb(26, 46, 53);
            lblFont.Location = new Point(184, 75);
            lblFont.Margin = new Padding(4, 0, 4, 0);
            lblFont.Name = "lblFont";
            lblFont.Size = new Size(80, 22);
            lblFont.TabIndex = 33;
            lblFont.Text = "Szövegméret:";
            // lblTheme
            lblTheme.AutoSize = true;
            lblTheme.BackColor = Color.Transparent;
            lblTheme.Font = new Font("Segoe UI", 9.2F);
            lblTheme.ForeColor = Color.FromArgb(26, 46, 53);
            lblTheme.Location = new Point(184, 34);
            lblTheme.Margin = new Padding(4, 0, 4, 0);
            lblTheme.Name = "lblTheme";
            lblTheme.Size = new Size(91, 22);
            lblTheme.TabIndex = 29;
            lblTheme.Text = "Téma színpaletta:";
            // cbTheme
            cbTheme.BackColor = Color.FromArgb(168, 203, 216);
            cbTheme.DrawMode = DrawMode.OwnerDrawFixed;
            cbTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTheme.FlatStyle = FlatStyle.Flat;
            cbTheme.Font = new Font("Segoe UI", 9.2F);
            cbTheme.ForeColor = Color.FromArgb(26, 46, 53);
            cbTheme.FormattingEnabled = true;
            cbTheme.IntegralHeight = false;
            cbTheme.ItemHeight = 19;
            cbTheme.Location = new Point(12, 31);
            cbTheme.MaxDropDownItems = 15;
            cbTheme.Name = "cbTheme";
            cbTheme.Size = new Size(165, 25);
            cbTheme.TabIndex = 28;
            // gbCalendarDays
            gbCalendarDays.BackColor = Color.Transparent;
            gbCalendarDays.Controls.Add(cbShowEvents);
            gbCalendarDays.Controls.Add(cbShowNotes);
            gbCalendarDays.Controls.Add(cbShowCheckPays);
            gbCalendarDays.Controls.Add(cbShowCheckRecsPending);
            gbCalendarDays.Controls.Add(cbShowCheckRecsDeposited);
            gbCalendarDays.Font = new Font("Segoe UI", 9.2F);
            gbCalendarDays.ForeColor = Color.FromArgb(26, 46, 53);
            gbCalendarDays.Location = new Point(322, 149);
            gbCalendarDays.Name = "gbCalendarDays";
            gbCalendarDays.Size = new Size(260, 198);
            gbCalendarDays.TabIndex = 34;
            gbCalendarDays.TabStop = false;
            gbCalendarDays.Text = "Naptár cellák megjelenítése";
            // cbShowEvents
            cbShowEvents.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbShowEvents.AutoSize = true;
            cbShowEvents.BackColor = Color.Transparent;
            cbShowEvents.Font = new Font("Segoe UI", 9.2F);
            cbShowEvents.ForeColor = Color.FromArgb(26, 46, 53);
            cbShowEvents.Location = new Point(49, 28);
            cbShowEvents.Name = "cbShowEvents";
            cbShowEvents.RightToLeft = RightToLeft.Yes;
            cbShowEvents.Size = new Size(170, 26);
            cbShowEvents.TabIndex = 0;
            cbShowEvents.Text = "Naplófeljegyzések";
            cbShowEvents.UseVisualStyleBackColor = false;
            // cbShowNotes
            cbShowNotes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbShowNotes.AutoSize = true;
            cbShowNotes.BackColor = Color.Transparent;
            cbShowNotes.Font = new Font("Segoe UI", 9.2F);
            cbShowNotes.ForeColor = Color.FromArgb(26, 46, 53);
            cbShowNotes.Location = new Point(97, 61);
            cbShowNotes.Name = "cbShowNotes";
            cbShowNotes.RightToLeft = RightToLeft.Yes;
            cbShowNotes.Size = new Size(122, 26);
            cbShowNotes.TabIndex = 1;
            cbShowNotes.Text = "Teendő lista";
            cbShowNotes.UseVisualStyleBackColor = false;
            // cbShowCheckPays
            cbShowCheckPays.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbShowCheckPays.AutoSize = true;
            cbShowCheckPays.BackColor = Color.Transparent;
            cbShowCheckPays.Font = new Font("Segoe UI", 9.2F);
            cbShowCheckPays.ForeColor = Color.FromArgb(26, 46, 53);
            cbShowCheckPays.Location = new Point(69, 94);
            cbShowCheckPays.Name = "cbShowCheckPays";
            cbShowCheckPays.RightToLeft = RightToLeft.Yes;
            cbShowCheckPays.Size = new Size(150, 26);
            cbShowCheckPays.TabIndex = 2;
            cbShowCheckPays.Text = "Fizetések esedékesen";
            cbShowCheckPays.UseVisualStyleBackColor = false;
            // cbShowCheckRecsPending
            cbShowCheckRecsPending.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbShowCheckRecsPending.AutoSize = true;
            cbShowCheckRecsPending.BackColor = Color.Transparent;
            cbShowCheckRecsPending.Font = new Font("Segoe UI", 9.2F);
            cbShowCheckRecsPending.ForeColor = Color.FromArgb(26, 46, 53);
            cbShowCheckRecsPending.Location = new Point(72, 127);
            cbShowCheckRecsPending.Name = "cbShowCheckRecsPending";
            cbShowCheckRecsPending.RightToLeft = RightToLeft.Yes;
            cbShowCheckRecsPending.Size = new Size(147, 26);
            cbShowCheckRecsPending.TabIndex = 3;
            cbShowCheckRecsPending.Text = "Bevételek esedékesen";
            cbShowCheckRecsPending.UseVisualStyleBackColor = false;
            // cbShowCheckRecsDeposited
            cbShowCheckRecsDeposited.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbShowCheckRecsDeposited.AutoSize = true;
            cbShowCheckRecsDeposited.BackColor = Color.Transparent;
            cbShowCheckRecsDeposited.Font = new Font("Segoe UI", 9.2F);
            cbShowCheckRecsDeposited.ForeColor = Color.FromArgb(26, 46, 53);
            cbShowCheckRecsDeposited.Location = new Point(29, 160);
            cbShowCheckRecsDeposited.Name = "cbShowCheckRecsDeposited";
            cbShowCheckRecsDeposited.RightToLeft = RightToLeft.Yes;
            cbShowCheckRecsDeposited.Size = new Size(190, 26);
            cbShowCheckRecsDeposited.TabIndex = 4;
            cbShowCheckRecsDeposited.Text = "Beérkezett bevételek napja";
            cbShowCheckRecsDeposited.UseVisualStyleBackColor = false;
            // gbtatups
            gbtatups.BackColor = Color.Transparent;
            gbtatups.Controls.Add(cbDashboardOnStartup);
            gbtatups.Controls.Add(cbCalendarOnStartup);
            gbtatups.Font = new Font("Segoe UI", 9.2F);
            gbtatups.ForeColor = Color.FromArgb(26, 46, 53);
            gbtatups.Location = new Point(322, 14);
            gbtatups.Name = "gbtatups";
            gbtatups.Size = new Size(260, 121);
            gbtatups.TabIndex = 35;
            gbtatups.TabStop = false;
            gbtatups.Text = "Megnyitás indításkor";
            // cbDashboardOnStartup
            cbDashboardOnStartup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbDashboardOnStartup.AutoSize = true;
            cbDashboardOnStartup.BackColor = Color.Transparent;
            cbDashboardOnStartup.Font = new Font("Segoe UI", 9.2F);
            cbDashboardOnStartup.ForeColor = Color.FromArgb(26, 46, 53);
            cbDashboardOnStartup.Location = new Point(114, 28);
            cbDashboardOnStartup.Name = "cbDashboardOnStartup";
            cbDashboardOnStartup.RightToLeft = RightToLeft.Yes;
            cbDashboardOnStartup.Size = new Size(105, 26);
            cbDashboardOnStartup.TabIndex = 0;
            cbDashboardOnStartup.Text = "Áttekintés fül";
            cbDashboardOnStartup.UseVisualStyleBackColor = false;
            // cbCalendarOnStartup
            cbCalendarOnStartup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbCalendarOnStartup.AutoSize = true;
            cbCalendarOnStartup.BackColor = Color.Transparent;
            cbCalendarOnStartup.Font = new Font("Segoe UI", 9.2F);
            cbCalendarOnStartup.ForeColor = Color.FromArgb(26, 46, 53);
            cbCalendarOnStartup.Location = new Point(100, 61);
            cbCalendarOnStartup.Name = "cbCalendarOnStartup";
            cbCalendarOnStartup.RightToLeft = RightToLeft.Yes;
            cbCalendarOnStartup.Size = new Size(119, 26);
            cbCalendarOnStartup.TabIndex = 1;
            cbCalendarOnStartup.Text = "Naptár nézet";
            cbCalendarOnStartup.UseVisualStyleBackColor = false;
            // gbDashboardCards
            gbDashboardCards.BackColor = Color.Transparent;
            gbDashboardCards.Controls.Add(flpContainer);
            gbDashboardCards.Font = new Font("Segoe UI", 9.2F);
            gbDashboardCards.ForeColor = Color.FromArgb(26, 46, 53);
            gbDashboardCards.Location = new Point(597, 14);
            gbDashboardCards.Name = "gbDashboardCards";
            gbDashboardCards.Size = new Size(275, 396);
            gbDashboardCards.TabIndex = 36;
            gbDashboardCards.TabStop = false;
            gbDashboardCards.Text = "Áttekintés kártyák megjelenítése";
            // flpContainer
            flpContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flpContainer.AutoScroll = true;
            flpContainer.BackColor = Color.FromArgb(235, 242, 244);
            flpContainer.FlowDirection = FlowDirection.RightToLeft;
            flpContainer.Font = new Font("Segoe UI", 9.2F);
            flpContainer.ForeColor = Color.FromArgb(26, 46, 53);
            flpContainer.Location = new Point(12, 22);
            flpContainer.Margin = new Padding(2);
            flpContainer.Name = "flpContainer";
            flpContainer.Padding = new Padding(1);
            flpContainer.RightToLeft = RightToLeft.No;
            flpContainer.Size = new Size(251, 362);
            flpContainer.TabIndex = 0;
            // groupBox3
            groupBox3.BackColor = Color.Transparent;
            groupBox3.Controls.Add(picBackgroundPreview);
            groupBox3.Controls.Add(label1);
            groupBox3.Controls.Add(btnBrowseBg);
            groupBox3.Controls.Add(btnClearBg);
            groupBox3.Font = new Font("Segoe UI", 9.2F);
            groupBox3.ForeColor = Color.FromArgb(26, 46, 53);
            groupBox3.Location = new Point(12, 149);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(285, 198);
            groupBox3.TabIndex = 37;
            groupBox3.TabStop = false;
            groupBox3.Text = "Üres fülek háttere";
            // picBackgroundPreview
            picBackgroundPreview.BackColor = Color.FromArgb(235, 242, 244);
            picBackgroundPreview.BorderStyle = BorderStyle.FixedSingle;
            picBackgroundPreview.Font = new Font("Segoe UI", 9.2F);
            picBackgroundPreview.ForeColor = Color.FromArgb(26, 46, 53);
            picBackgroundPreview.Location = new Point(12, 26);
            picBackgroundPreview.Name = "picBackgroundPreview";
            picBackgroundPreview.Size = new Size(131, 90);
            picBackgroundPreview.SizeMode = PictureBoxSizeMode.Zoom;
            picBackgroundPreview.TabIndex = 0;
            picBackgroundPreview.TabStop = false;
            // label1
            label1.BackColor = Color.Transparent;
            label1.Font = new Font("Segoe UI", 9.2F);
            label1.ForeColor = Color.FromArgb(26, 46, 53);
            label1.Location = new Point(12, 122);
            label1.Name = "label1";
            label1.Size = new Size(261, 58);
            label1.TabIndex = 3;
            label1.Text = "A fül háttere csak a nyitott fülek felületén látszik. A felhő ikonokat és a kártyákat nem érinti.";
            // btnBrowseBg
            btnBrowseBg.BackColor = Color.FromArgb(168, 203, 216);
            btnBrowseBg.FlatAppearance.BorderSize = 0;
            btnBrowseBg.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnBrowseBg.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnBrowseBg.FlatStyle = FlatStyle.Flat;
            btnBrowseBg.Font = new Font("Segoe UI", 9.2F);
            btnBrowseBg.ForeColor = Color.FromArgb(26, 46, 53);
            btnBrowseBg.Location = new Point(149, 30);
            btnBrowseBg.Name = "btnBrowseBg";
            btnBrowseBg.Size = new Size(124, 26);
            btnBrowseBg.TabIndex = 1;
            btnBrowseBg.Text = "Kép kiválasztása…";
            btnBrowseBg.UseVisualStyleBackColor = false;
            // btnClearBg
            btnClearBg.BackColor = Color.FromArgb(168, 203, 216);
            btnClearBg.FlatAppearance.BorderSize = 0;
            btnClearBg.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnClearBg.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnClearBg.FlatStyle = FlatStyle.Flat;
            btnClearBg.Font = new Font("Segoe UI", 9.2F);
            btnClearBg.ForeColor = Color.FromArgb(26, 46, 53);
            btnClearBg.Location = new Point(149, 68);
            btnClearBg.Name = "btnClearBg";
            btnClearBg.Size = new Size(124, 26);
            btnClearBg.TabIndex = 2;
            btnClearBg.Text = "Eltávolítás";
            btnClearBg.UseVisualStyleBackColor = false;
            // gbEmptyTabs
            gbEmptyTabs.BackColor = Color.Transparent;
            gbEmptyTabs.Controls.Add(cbTheme);
            gbEmptyTabs.Controls.Add(lblTheme);
            gbEmptyTabs.Controls.Add(lblFont);
            gbEmptyTabs.Controls.Add(cbFont);
            gbEmptyTabs.Font = new Font("Segoe UI", 9.2F);
            gbEmptyTabs.ForeColor = Color.FromArgb(26, 46, 53);
            gbEmptyTabs.Location = new Point(12, 14);
            gbEmptyTabs.Name = "gbEmptyTabs";
            gbEmptyTabs.Size = new Size(285, 121);
            gbEmptyTabs.TabIndex = 38;
            gbEmptyTabs.TabStop = false;
            gbEmptyTabs.Text = "Alkalmazás megjelenítése";
            // FrmUserSettings
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(891, 480);
            Controls.Add(gbEmptyTabs);
            Controls.Add(groupBox3);
            Controls.Add(gbDashboardCards);
            Controls.Add(gbtatups);
            Controls.Add(gbCalendarDays);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(413, 500);
            MinimumSize = new Size(413, 500);
            Name = "FrmUserSettings";
            Text = "Beállítások";
            gbCalendarDays.ResumeLayout(false);
            gbCalendarDays.PerformLayout();
            gbtatups.ResumeLayout(false);
            gbtatups.PerformLayout();
            gbDashboardCards.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ((ISupportInitialize)picBackgroundPreview).EndInit();
            gbEmptyTabs.ResumeLayout(false);
            gbEmptyTabs.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
