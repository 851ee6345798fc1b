/*
 * A dashboard form that lays out a three-by-three grid of string-keyed cards, colors them and
 * opens a related list tab when a card is clicked. The first Shown event builds the cards, applies
 * colors, sets the loaded flag, starts a one-minute auto-refresh timer and then loads the
 * dashboard data. Activated and VisibleChanged events only queue a repaint. A click on the
 * last-update label marks every card as loading and reloads them. Repeated clicks on the same card
 * within 500 ms are ignored.
 */
using ela;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Common
{
    public partial class FrmDashboard : BaseForm
    {
        /// <summary>
        /// Passed on to several of the forms that card clicks open.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IReportService _reportService;
        /// <summary>
        /// The same string keys are used by the color map, the icon map, the click switch and the
        /// permission lookup; the cards are filled in by the loading step that
        /// InitializeDashboardAsync awaits first.
        /// </summary>
        private readonly Dictionary<string, Controls.DashboardCard> _cards;
        /// <summary>
        /// Stays false until the cards exist and have been colored, so RefreshCardsView and
        /// OnVisibleChanged do nothing before the first load.
        /// </summary>
        private bool _isLoaded;
        private System.ComponentModel.IContainer? components;
        private TableLayoutPanel tlpMain;
        private Panel pnlHeader;
        private TableLayoutPanel tlpCards;
        private Label lblTitle;
        private Label lblLastUpdate;
        private System.Windows.Forms.Timer _refreshTimer;
        private string _lastClickedCardKey;
        /// <summary>
        /// DateTime.MinValue makes the very first card click pass the 500 ms check.
        /// </summary>
        private DateTime _lastClickTime;
        /// <summary>
        /// Four of the keys map to the same icon value.
        /// </summary>
        private readonly Dictionary<string, string> _cardIcons;
        public FrmDashboard(IDbContextFactory<DBContext> dbContextFactory, IReportService reportService)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;
            _cards = new Dictionary<string, Controls.DashboardCard>();
            _refreshTimer = new System.Windows.Forms.Timer();
            _lastClickedCardKey = jfo.Y();
            _lastClickTime = DateTime.MinValue;
            _cardIcons = new Dictionary<string, string>
            {
                { jfo.Im(), jfo.In() },
                { jfo.IO(), jfo.In() },
                { jfo.Ir(), jfo.In() },
                { jfo.Is(), jfo.It() },
                { jfo.IQ(), jfo.IR() },
                { jfo.IU(), jfo.IV() },
                { jfo.IX(), jfo.IY() },
                { jfo.IP(), jfo.In() },
                { jfo.Iv(), jfo.Iw() }
            };
            // Shown starts the full initialization, while Activated and VisibleChanged only
            // request a repaint.
            Shown += FrmDashboard_Shown;
            Activated += FrmDashboard_Activated;
            VisibleChanged += FrmDashboard_VisibleChanged;
            lblLastUpdate.Click += LblLastUpdate_Click;
        }
        /// <summary>
        /// Tries three candidate paths in order, two subfolders of the startup directory and then
        /// the directory itself, and loads the first file that exists; it returns null if none
        /// exists or if any step throws.
        /// </summary>
        private Image? LoadCardImage(string fileName)
        {
            try
            {
                string startupPath = System.Windows.Forms.Application.StartupPath;
                string[] paths =
                [
                    Path.Combine(startupPath, jfo.BJV(), fileName), Path.Combine(startupPath, jfo.BJv(), fileName), Path.Combine(startupPath, fileName)
                ];
                foreach (string path in paths)
                {
                    if (File.Exists(path))
                    {
                        return Image.FromFile(path);
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        private void ApplyCardColors()
        {
            // Cards whose key is not in this map keep their current color.
            Dictionary<string, Color> colors = new Dictionary<string, Color>
            {
                { jfo.Im(), Color.FromArgb(235, 80, 80) }, { jfo.IO(), Color.FromArgb(255, 107, 107) }, { jfo.IP(), Color.FromArgb(220, 53, 69) }, { jfo.IQ(), Color.FromArgb(60, 190, 90) }, { jfo.Ir(), Color.FromArgb(23, 162, 184) }, { jfo.Is(), Color.FromArgb(138, 92, 215) }, { jfo.IU(), Color.FromArgb(255, 193, 7) }, { jfo.Iv(), Color.FromArgb(255, 159, 67) }, { jfo.IX(), Color.FromArgb(255, 69, 0) }
            };
            foreach (var card in _cards)
            {
                if (colors.TryGetValue(card.Key, out Color color))
                {
                    card.Value.Color = color;
                }
            }
        }
        private void FrmDashboard_Shown(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(InitializeDashboardAsync, jfo.BJW());
        }
        private void FrmDashboard_Activated(object? sender, EventArgs e)
        {
            RequestRefresh();
        }
        private void FrmDashboard_VisibleChanged(object? sender, EventArgs e)
        {
            if (Visible)
            {
                RequestRefresh();
            }
        }
        private void RequestRefresh()
        {
            // BeginInvoke queues the repaint to run after the current event handler returns
            // instead of painting inside it.
            BeginInvoke(new Action(RefreshCardsView));
        }
        private void StartAutoRefreshTimer()
        {
            _refreshTimer = new System.Windows.Forms.Timer();
            // 60000 ms means AutoRefreshAsync is started once a minute.
            _refreshTimer.Interval = 60000;
            _refreshTimer.Tick += RefreshTimer_Tick;
            _refreshTimer.Start();
        }
        private void UpdateLastUpdateLabel()
        {
            if (lblLastUpdate != null)
            {
                lblLastUpdate.Text = jfo.BJw() + DateTime.Now.ToString(jfo.dI());
            }
        }
        private void LblLastUpdate_Click(object? sender, EventArgs e)
        {
            foreach (Controls.DashboardCard card in _cards.Values)
            {
                // Cards are flagged as loading before the reload is started, so the flag is
                // visible at once.
                card.IsLoading = true;
            }
            EventHandlerExtensions.RunSafe(() => ReloadCardsAsync(), jfo.BJX());
        }
        private void SetCardDescription(string key, string description)
        {
            if (_cards.TryGetValue(key, out Controls.DashboardCard? card))
            {
                // Invoke runs the assignment on the thread that owns the card and waits for it;
                // keys with no card are ignored.
                card.Invoke(new Action(delegate
                {
                    card.Description = description;
                }));
            }
        }
        private void OnCardClicked(string key)
        {
            // Example: clicking the same card at 0 ms and again at 300 ms gives 300 < 500, so the
            // second click is dropped; a different key, or a gap of 500 ms or more, goes through.
            // The time is updated only for accepted clicks.
            if (_lastClickedCardKey == key && (DateTime.Now - _lastClickTime).TotalMilliseconds < 500)
            {
                return;
            }
            _lastClickedCardKey = key;
            _lastClickTime = DateTime.Now;
            // Pattern guards are used because the keys come from method calls rather than
            // constants; each case gives TabManager.OpenTab a title and a lambda that builds the
            // form.
            switch (key)
            {
                case var k when k == jfo.Im():
                    TabManager.OpenTab(jfo.IN(), () => new sp.SaleInvoiceSettlements.FrmOverdueInvoices(_dbContextFactory, _reportService, isOverDue: true));
                    return;
                case var k when k == jfo.IO():
                    TabManager.OpenTab(jfo.Io(), () => new sp.SaleInvoiceSettlements.FrmOverdueInvoices(_dbContextFactory, _reportService, isOverDue: false));
                    return;
                case var k when k == jfo.IP():
                    TabManager.OpenTab(jfo.ni(), () => new Reports.Prs.FrmDebtorCustomersList(_dbContextFactory));
                    return;
                case var k when k == jfo.IQ():
                    TabManager.OpenTab(jfo.BJx(), () => FormFactory.CreateSaleOrderListForm());
                    return;
                case var k when k == jfo.Ir():
                    TabManager.OpenTab(jfo.nK(), () => FormFactory.CreateSaleInvoiceListForm());
                    return;
                case var k when k == jfo.Is():
                    TabManager.OpenTab(jfo.nl(), () => FormFactory.CreatePurchaseInvoiceListForm());
                    return;
                case var k when k == jfo.IU():
                    TabManager.OpenTab(jfo.Iu(), () => new Reports.Prs.FrmTodayBirthdays(_dbContextFactory, _reportService));
                    return;
                case var k when k == jfo.Iv():
                    TabManager.OpenTab(jfo.BJY(), () => FormFactory.CreateCheckRecListForm());
                    return;
                // This card has no target form, so an accepted click opens nothing.
                case var k when k == jfo.IX():
                    return;
                default:
                    // Any other key shows a message built around the card's title; the indexer
                    // requires the key to be present in _cards.
                    CustomMessageBox.Show(jfo.BJy() + _cards[key].Title + jfo.BJZ());
                    return;
            }
        }
        private bool HasCardPermission(string key)
        {
            // With no permission service, every card is allowed.
            if (Session.PermissionService == null)
            {
                return true;
            }
            var entry = Services.ops.DashboardCardKeys.All.FirstOrDefault(p => p.Key == key);
            // An entry with no Permission set needs no check.
            if (entry.Permission == null)
            {
                return true;
            }
            return Session.PermissionService.Check(entry.Permission);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Colors are applied again whenever the form becomes visible after the first load.
            if (Visible && _isLoaded)
            {
                ApplyCardColors();
            }
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stopping the timer keeps a tick from starting a refresh while the form closes.
            _refreshTimer?.Stop();
            base.OnFormClosing(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            pnlHeader = new Panel();
            lblTitle = new Label();
            lblLastUpdate = new Label();
            tlpCards = new TableLayoutPanel();
            tlpMain.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.BackColor = Color.FromArgb(232, 240, 242);
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMain.Controls.Add(pnlHeader, 0, 0);
            tlpMain.Controls.Add(tlpCards, 0, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Font = new Font(jfo.aq(), 9.2F);
            tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
            tlpMain.Location = new Point(0, 0);
            tlpMain.Margin = new Padding(1);
            tlpMain.Name = jfo.BJz();
            tlpMain.Padding = new Padding(1);
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.Size = new Size(884, 461);
            tlpMain.TabIndex = 0;
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = Color.FromArgb(232, 240, 242);
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblLastUpdate);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Font = new Font(jfo.aq(), 9.2F);
            pnlHeader.ForeColor = Color.FromArgb(26, 46, 53);
            pnlHeader.Location = new Point(2, 2);
            pnlHeader.Margin = new Padding(1);
            pnlHeader.Name = jfo.aDm();
            pnlHeader.Padding = new Padding(20, 0, 20, 0);
            pnlHeader.Size = new Size(880, 28);
            pnlHeader.TabIndex = 0;
            // 
            // lblTitle
            // 
            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Font = new Font(jfo.aq(), 9.2F);
            lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblTitle.Location = new Point(747, 6);
            lblTitle.Name = jfo.aDN();
            lblTitle.Size = new Size(110, 16);
            lblTitle.TabIndex = 0;
            lblTitle.Text = jfo.BjA();
            // 
            // lblLastUpdate
            // 
            lblLastUpdate.AutoSize = true;
            lblLastUpdate.BackColor = Color.Transparent;
            lblLastUpdate.Font = new Font(jfo.aq(), 9.2F);
            lblLastUpdate.ForeColor = Color.FromArgb(26, 46, 53);
            lblLastUpdate.Location = new Point(23, 6);
            lblLastUpdate.Name = jfo.Bja();
            lblLastUpdate.Size = new Size(165, 16);
            lblLastUpdate.TabIndex = 1;
            lblLastUpdate.Text = jfo.BjB();
            // 
            // tlpCards
            // 
            tlpCards.BackColor = Color.FromArgb(232, 240, 242);
            tlpCards.ColumnCount = 3;
            tlpCards.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpCards.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33F));
            tlpCards.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.34F));
            tlpCards.Dock = DockStyle.Fill;
            tlpCards.Font = new Font(jfo.aq(), 9.2F);
            tlpCards.ForeColor = Color.FromArgb(26, 46, 53);
            tlpCards.Location = new Point(4, 34);
            tlpCards.Name = jfo.Bjb();
            tlpCards.Padding = new Padding(5);
            tlpCards.RowCount = 3;
            tlpCards.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33F));
            tlpCards.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33F));
            tlpCards.RowStyles.Add(new RowStyle(SizeType.Percent, 33.34F));
            tlpCards.Size = new Size(876, 423);
            tlpCards.TabIndex = 1;
            // 
            // FrmDashboard
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(240, 242, 245);
            ClientSize = new Size(884, 461);
            Controls.Add(tlpMain);
            Font = new Font(jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = jfo.BjC();
            Text = jfo.BjA();
            WindowState = FormWindowState.Maximized;
            tlpMain.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            ResumeLayout(false);
        }
        /// <summary>
        /// Cards must exist before they can be colored, and _isLoaded is set afterwards so that
        /// refresh handlers paint colored cards; the timer is already running when the first data
        /// load is awaited.
        /// </summary>
        private async Task InitializeDashboardAsync()
        {
            await LoadDashboardCardsAsync();
            ApplyCardColors();
            _isLoaded = true;
            StartAutoRefreshTimer();
            await LoadDashboardAsync();
        }
        private void RefreshCardsView()
        {
            if (_cards.Count > 0 && _isLoaded)
            {
                ApplyCardColors();
                Refresh();
                // DoEvents handles pending window messages so the repaint shows immediately.
                Application.DoEvents();
            }
        }
        private void RefreshTimer_Tick(object? s, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => AutoRefreshAsync(), jfo.Bjc());
        }
        /// <summary>
        /// Names of up to 30 characters are returned unchanged; a 35-character name keeps its first
        /// 30 characters followed by a suffix. An empty string is returned as it is.
        /// </summary>
        internal static string TruncateName(string name)
        {
            if (name.Length <= 30)
            {
                return name;
            }
            return name.Substring(0, 30) + jfo.sa();
        }
    }
}
