/*
 * Hosts a set of sales and purchase report forms as tabs in _tabHost, with a vertical toolstrip in
 * the left split panel acting as the menu. The constructor builds the designer controls, stores
 * the two injected services, opens a default tab and restyles the toolstrip from Session, and
 * OnShown later applies the full theme. Each toolstrip click passes a title and a factory method
 * to _tabHost.OpenTab. Each factory creates a new report form and hands it the shared
 * _dbContextFactory. The narrow right-hand button shows and hides the toolstrip panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Services;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Reports.SP;
using Belvivex.App.Dtos;
using Belvivex.App.Controls;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.Core.Data;

namespace Belvivex.App.Forms.Reports.Goods
{
    /// <summary>
    /// Sales and Purchase Report Panel
    /// </summary>
    public partial class FrmSpReportPanel : Form
    {
        #region Private Fields

        /// <summary>
        /// Passed on only to the overdue-invoices form built in CreateOverdueInvoicesControl.
        /// </summary>
        private readonly IReportService _reportService;
        /// <summary>
        /// Shared by every report form the factory methods create; each form receives the same
        /// factory instance.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private System.ComponentModel.IContainer components = null;

        // Controls
        private Belvivex.App.Controls.TabHost _tabHost;
        private SplitContainer _splitContainer;
        private Panel _panelTree;
        private Button _btnTreeHeader;
        private Panel _panelMenu;
        private ToolStrip toolStrip0;
        private ToolStripButton tsbtnNewTab;
        private ToolStripButton tsbtnPersonOpenStatus;
        private ToolStripButton tsbtnDeleteAllTabs;
        private ToolStripButton tsbtnRefresh;
        private ToolStripButton tsbtnUserPermission;
        private ToolStripButton tsbtnUser;
        private ToolStripButton tsbtnWarehouseType;
        private ToolStripButton tsbtnCategory;
        private ToolStripButton tsbtnWarehouse;

        #endregion

        #region Constructor

        public FrmSpReportPanel(
            IDbContextFactory<DBContext> dbContextFactory,
            IReportService reportService)
        {
            // Must run first: it creates _tabHost and toolStrip0, which the lines below
            // dereference.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _reportService = reportService;

            // Called after both services are assigned, because the default tab's factory,
            // CreateLastSaleReport, reads _dbContextFactory.
            InitializeTreeview();

            // Replaces the designer's font and color with the current session values.
            toolStrip0.Font = Session.FontNormal;
            toolStrip0.BackColor = Session.CurrentTheme.SecondaryColor;
            _tabHost.ShowShortcuts = false;
        }

        #endregion

        #region Overrides

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the constructor's styling, so the theme colors set here take precedence
            // over it.
            ApplyThemeToToolStrip();

        }
        /// <summary>
        /// اعمال تم روی ToolStrip
        /// </summary>
        private void ApplyThemeToToolStrip()
        {
            var theme = Session.CurrentTheme;
            // With no theme, the designer and constructor colors stay as they are.
            if (theme == null) return;

            // Works on a clone so that changing BackgroundColor here leaves the session theme's
            // own value alone; the toolstrip is then drawn with the secondary color as its
            // background.
            var secondaryTheme = theme.Clone();
            secondaryTheme.BackgroundColor = theme.SecondaryColor;
            ThemeManager.ApplytoolStripTheme(toolStrip0, secondaryTheme);
            PreserveControlStyle.PreserveStyle(_panelTree, true);
            // Set after PreserveStyle so the panel behind the toolstrip gets the same secondary
            // color.
            _panelTree.BackColor = theme.SecondaryColor;

            // Tabs use the control background color, and the host uses the page background color.
            _tabHost.ApplyCustomColors(theme.ControlBackgroundColor, theme.BackgroundColor);
            // Forces a repaint so the new colors show without waiting for another paint event.
            toolStrip0.Invalidate();
            _tabHost.Invalidate(true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Open the default report tab
        /// </summary>
        private void InitializeTreeview()
        {
            // Skips opening a tab if the form has already been disposed; each click handler below
            // uses the same guard.
            if (IsDisposed) return;

            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"تاریخچه معاملات مشتری"],
                CreateLastSaleReport);
        }

        #endregion

        #region Event Handlers



        private void ExpandCollapse_Click(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // Flips Panel1, which holds the toolstrip, between hidden and shown; Panel2 with the
            // tabs then takes the freed width.
            _splitContainer.Panel1Collapsed = !_splitContainer.Panel1Collapsed;
        }

        #endregion

        #region Event Handlers

        private void tsbtnNewTab_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            // CreateSaleReport builds the same form type as the default tab's
            // CreateLastSaleReport, so this button opens another instance of that report.
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"تاریخچه معاملات مشتری"],
                CreateSaleReport);
        }

        private void tsbtnPersonOpenStatus_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            _tabHost.OpenTab(My[lang: "fa", code: "002", mode: Belvivex.App.My.ContextLanguageMode.PerCallSite, text: "فاکتورها و تسویه مشتری"],
                CreateOverdueInvoicesControl);
        }
        private void tsbtnDeleteAllTabs_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            // Opens FrmSpReportDetail; tsbtnRefresh_Click below opens the same form type with the
            // same title.
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"تاریخچه معاملات کالا"],
                CreateSaleSummaryControl);
        }

        private void tsbtnRefresh_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"تاریخچه معاملات کالا"],
                CreateSaleDetailControl);
        }

        private void tsbtnUserPermission_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;

            // The factory is passed through the named formFactory parameter of OpenTab.
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"گزارش فروش و خرید دوره‌ای"],
                formFactory: CreateSalePeriodicReport);
        }

        private void tsbtnUser_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"جزئیات فروش و خرید دوره‌ای"],
                formFactory: CreateSalePeriodicDetailReport);
        }

        private void tsbtnWarehouseType_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"گزارش فروش و خرید خالص دوره‌ای"],
                formFactory: CreateNetSalePeriodicReport);
        }

        private void tsbtnWarehouse_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"چک‌های تسویه شده و سررسید"],
                formFactory: CreateSettlementsMaturityReport);
        }

        private void tsbtnCategory_Click(object? sender, EventArgs e)
        {
            if (IsDisposed) return;
            _tabHost.OpenTab(My[lang:"fa", code:"001" , mode:Belvivex.App.My.ContextLanguageMode.PerCallSite, text:"چک‌های تسویه شده و سررسید پیش‌فاکتور و سفارش فروش"],
                formFactory: CreatePrsSettleMaturityReport);
        }

        #endregion

        #region Form Creation Methods
        /// <summary>
        /// Each factory returns a new Form on every call, so no instance is shared between tabs.
        /// </summary>
        private Form CreateLastSaleReport()
        {
            return new FrmLastSalePerCustomerReport(_dbContextFactory);
        }

        private Form CreateSaleReport()
        {
            return new FrmLastSalePerCustomerReport(_dbContextFactory);
        }
        private Form CreateOverdueInvoicesControl()
        {
            // The only factory that also passes _reportService; its third argument is the literal
            // false.
            return new Belvivex.App.Forms.sp.SaleInvoiceSettlements.FrmOverdueInvoices(_dbContextFactory, _reportService, false);
        }

        private Form CreateSaleSummaryControl()
        {
            return new FrmSpReportDetail(_dbContextFactory);
        }

        private Form CreateSaleDetailControl()
        {
            return new FrmSpReportDetail(_dbContextFactory);
        }

        private Form CreateSalePeriodicReport()
        {
            return new FrmSalePurchasePeriodicReport(_dbContextFactory);
        }

        private Form CreateSalePeriodicDetailReport()
        {
            return new FrmSpPeriodicReportDetail(_dbContextFactory);
        }
        private Form CreateNetSalePeriodicReport()
        {
            return new FrmNetSalePurchasePeriodicReport(_dbContextFactory);
        }
        private Form CreateSettlementsMaturityReport()
        {
            return new FrmSettlementsMaturityReport(_dbContextFactory);
        }
        private Form CreatePrsSettleMaturityReport()
        {
            return new FrmPrsSettleMaturityReport(_dbContextFactory);
        }
        #endregion
    }
}
