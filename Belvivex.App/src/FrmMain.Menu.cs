/*
 * Routes every menu click of the main window into one of four paths. OpenPage builds a form
 * through a factory and hosts it in a tab of tabHost1, and OpenRegistered feeds it a form taken
 * from Program.ServiceProvider. ShowRegisteredDialog and ShowConnectionSettings show a modal
 * dialog owned by the main window. Run starts an asynchronous action without waiting for it.
 * Handlers that use a tab pass their sender on, so the clicked item's text can become the tab
 * title. Many items lead to the same screen, so changing one destination method changes every menu
 * that calls it.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops.BelvivexCo;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Forms.sec;
using Belvivex.App.Modules.AppSettings.Forms;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.TaxModule.Forms;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Helpers;
using Microsoft.Extensions.DependencyInjection;

namespace Belvivex.App;

/// <summary>
/// Click handlers of the main window's menus (FrmMain.Designer.cs). Each opens its form the way the
/// window's pieces do: the Create…Form methods of FrmMain.Disbatch, the On…/Open… methods of the other
/// pieces, or a form from the DI container (Program.RegisterForms).
/// </summary>
public partial class FrmMain
{
    /// <summary>Opens the form in a tab; the tab is titled with the form's title (the menu text if it has none).</summary>
    private void OpenPage(object? sender, Func<Form> factory)
    {
        // The factory runs inside the try, so a constructor or container failure becomes a message
        // box instead of escaping the click event, and no tab opens.
        try
        {
            var form = factory();
            // Whitespace-only form text counts as empty. For example, a form with Text "" opened
            // from an item reading "Warehouses" gets the tab "Warehouses". With a null or
            // non-ToolStripItem sender, the form's Name is used.
            var title = !string.IsNullOrWhiteSpace(form.Text) ? form.Text : (sender as ToolStripItem)?.Text ?? form.Name;
            // The form is built before OpenTab decides whether to use it, and the lambda only
            // records that OpenTab took it.
            bool used = false;
            tabHost1.OpenTab(title, () => { used = true; return form; });
            // When OpenTab never called the lambda, the form belongs to nobody, so it is disposed
            // here to free its window resources.
            if (!used) form.Dispose();
        }
        catch (Exception ex)
        {
            // The shown text is the open-form prefix followed by the exception's own message.
            CustomMessageBox.Show(FormPersianConstants.ControlText.OPEN_FORM_ERROR + ex.Message, ComponentKeys.SHAMSI_TITLE_ERROR,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>Opens a form of the DI container (Program.RegisterForms) in a tab.</summary>
    private void OpenRegistered<T>(object? sender) where T : Form => OpenPage(sender, () => Program.ServiceProvider.GetRequiredService<T>());

    /// <summary>Shows a form of the DI container as a dialog over the main window.</summary>
    private void ShowRegisteredDialog<T>() where T : Form
    {
        // GetRequiredService throws InvalidOperationException when T is not registered. That
        // exception, and any from the form's constructor, ends in the catch below.
        try
        {
            // ShowDialog blocks until the dialog closes, and the using then disposes the form. The
            // form is therefore live only for that one modal session.
            using var form = Program.ServiceProvider.GetRequiredService<T>();
            // CenterParent centres the dialog on the owner passed to ShowDialog, here the main
            // window.
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
        }
        catch (Exception ex)
        {
            CustomMessageBox.Show(FormPersianConstants.ControlText.OPEN_FORM_ERROR + ex.Message, ComponentKeys.SHAMSI_TITLE_ERROR,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The task from RunSafe is discarded, so the click handler returns at once while the action
    /// keeps running. The name is simply handed to RunSafe with it.
    /// </summary>
    private void Run(Func<Task> action, string name) => _ = EventHandlerExtensions.RunSafe(action, name);

    #region عملیات کلی › تنظیمات

    // تنظیمات عمومی برنامه
    private void onOpenUserSetting(object? sender, EventArgs e) => ShowRegisteredDialog<FrmUserSettings>();
    // تنظیمات فرم چاپگر
    private void onOpenChangePrinterSetting(object? sender, EventArgs e) =>
        OpenPage(sender, () => new FrmPrintTemplateAdder(_dbContextFactory, false, 0));
    // تنظیمات چاپگر گزارش ها
    private void onChangePrinterSetting(object? sender, EventArgs e) =>
        OpenPage(sender, () => new FrmDefaultSettings(_dbContextFactory, Program.ServiceProvider.GetRequiredService<ISettingsService>()));
    // تغییر کاربر
    private void onClickChangeUser(object? sender, EventArgs e) => Run(RestartApplicationAsync, "ChangeUser");
    // خروج از برنامه
    private void onClickExitApplication(object? sender, EventArgs e) => ExitClick(sender, e);
    // users, roles and permissions, float-account permissions
    private void toolStripMenuItem3_Click(object? sender, EventArgs e) => OpenPage(sender, CreateUsersListForm);
    /// <summary>
    /// Opens role permissions as a tab built by CreateRolePermissionsForm.
    /// </summary>
    private void toolStripMenuItem5_Click(object? sender, EventArgs e) => OpenPage(sender, CreateRolePermissionsForm);
    /// <summary>
    /// Passes no sender, so the menu item's text plays no part in what opens.
    /// </summary>
    private void toolStripMenuItem6_Click(object? sender, EventArgs e) => OnDefineUserFloatAccountPermission();
    // database backup and restore
    private void toolStripMenuItem7_Click(object? sender, EventArgs e) => Run(CreateBackupDatabaseManuallyForm, "Backup");
    /// <summary>
    /// Items 7 and 8 start CreateBackupDatabaseManuallyForm and CreateRestoreDatabaseForm. The
    /// Tools items 100 and 101 call different methods, CreateBackupManuallyForm and
    /// RestoreDatabaseFromBackupForm, even though both pairs pass the names "Backup" and "Restore".
    /// </summary>
    private void toolStripMenuItem8_Click(object? sender, EventArgs e) => Run(CreateRestoreDatabaseForm, "Restore");
    // fiscal year of the session
    private void toolStripMenuItem9_Click(object? sender, EventArgs e) =>
        OpenPage(sender, () => new FrmSelectFiscalYear(_dbContextFactory, Program.ServiceProvider.GetRequiredService<IUserSettingsService>()));
    /// <summary>
    /// The status bar's module label opens the same factory, so both entry points change together.
    /// </summary>
    private void toolStripMenuItem10_Click(object? sender, EventArgs e) => OpenPage(sender, CreateAppSettingForm);
    // software update, licence
    private void toolStripMenuItem11_Click(object? sender, EventArgs e) => Run(CheckForUpdatesAsync, "CheckForUpdates");
    /// <summary>
    /// The licence check runs through Run like the update check, so the menu closes without waiting
    /// for either.
    /// </summary>
    private void toolStripMenuItem12_Click(object? sender, EventArgs e) => Run(CheckLicenseAsync, "CheckLicense");

    #endregion

    #region عملیات کلی › عملیات مالی و فروش

    // چک دریافتی / چک پرداختی
    private void mnuChequeReceived_Click(object? sender, EventArgs e) => OnShowCheckRecList();
    /// <summary>
    /// Received and paid cheques go to two separate list methods. The received list is also reached
    /// from the bank-delivery and single-cheque-update items.
    /// </summary>
    private void onOpenPaidCheque(object? sender, EventArgs e) => OnShowCheckPayList();
    // حواله اجرت: accounting document
    private void onclickManageWageRequrestFile(object? sender, EventArgs e) => Run(OpenAccountingDoc, "AccountingDoc");
    // مبادله ارزی / صندوق به بانک / بانک به صندوق
    private void onOpenCurrencyExchange(object? sender, EventArgs e) => OpenPage(sender, CreateBankAccountListForm);
    /// <summary>
    /// Cash-to-bank opens the cash desk list. Bank-to-cash opens the bank account list, the same
    /// list as the currency exchange item.
    /// </summary>
    private void mnuCashExchange2Bank_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCashDeskListForm);
    /// <summary>
    /// Opens the bank account list, the same destination as the currency exchange item and
    /// toolStripMenuItem38.
    /// </summary>
    private void mnuBankExchange2Cash_Click(object? sender, EventArgs e) => OpenPage(sender, CreateBankAccountListForm);
    // تحویل به بانک: the received cheques' list; its deposit command opens FrmDepositingCheckInBank
    // with the selected cheques (FormFactory.CreateDepositingCheckRecInBankForm)
    private void mnuDailyCashClose_Click(object? sender, EventArgs e) => OnShowCheckRecList();
    // فاکتور فروش / فاکتور خرید / مشاهده فاکتورها
    private void onClickSell(object? sender, EventArgs e) => OpenSaleInvoice(sender, e);
    /// <summary>
    /// Sale and purchase items hand sender and e straight to OpenSaleInvoice and
    /// OpenPurchaseInvoice, which choose the title themselves.
    /// </summary>
    private void onclickPurchase(object? sender, EventArgs e) => OpenPurchaseInvoice(sender, e);
    /// <summary>
    /// Opens the sale invoice list through OnShowSaleInvoiceList.
    /// </summary>
    private void draftHoleInvoiceToolStripMenuItem_Click(object? sender, EventArgs e) => OnShowSaleInvoiceList();
    /// <summary>
    /// Opens the sale order list through OnShowSaleOrderList.
    /// </summary>
    private void toolStripMenuItem14_Click(object? sender, EventArgs e) => OnShowSaleOrderList();
    /// <summary>
    /// Opens the sale return invoice through OpenSaleReturnInvoice.
    /// </summary>
    private void toolStripMenuItem15_Click(object? sender, EventArgs e) => OpenSaleReturnInvoice(sender, e);
    /// <summary>
    /// Opens the purchase return invoice through OpenPurchaseReturnInvoice.
    /// </summary>
    private void toolStripMenuItem16_Click(object? sender, EventArgs e) => OpenPurchaseReturnInvoice(sender, e);

    #endregion

    #region عملیات ها

    /// <summary>
    /// Opens the accounting document list through OnShowAccDocList.
    /// </summary>
    private void toolStripMenuItem17_Click(object? sender, EventArgs e) => OnShowAccDocList();
    private void toolStripMenuItem18_Click(object? sender, EventArgs e) => OpenPage(sender, CreateAccDocTemplatesListForm);
    private void toolStripMenuItem19_Click(object? sender, EventArgs e) => OpenAccountingHelper(sender, e);
    /// <summary>
    /// The persons list opens from this item, toolStripMenuItem51 and Menu_Partner_Click. Each
    /// passes its own sender, so a form without text is titled after whichever item was clicked.
    /// </summary>
    private void toolStripMenuItem20_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePersonsListForm);

    #endregion

    #region موجودی ها

    /// <summary>
    /// Opens the product list in a tab through CreateProductListForm.
    /// </summary>
    private void toolStripMenuItem21_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProductListForm);
    /// <summary>
    /// Opens the warehouse list in a tab through CreateWarehouseListForm.
    /// </summary>
    private void toolStripMenuItem22_Click(object? sender, EventArgs e) => OpenPage(sender, CreateWarehouseListForm);
    // انتقال از موجودی به فروش
    private void StockRoomToSaleRoomToolStripMenuItem_Click(object? sender, EventArgs e) => OpenInventoryShiftForm(sender, e);
    /// <summary>
    /// Opens the stock document list, also reached from the ExcelOutRed item of the status area.
    /// </summary>
    private void toolStripMenuItem23_Click(object? sender, EventArgs e) => OnShowStockDocList();
    private void toolStripMenuItem24_Click(object? sender, EventArgs e) => OpenReceiptsList(sender, e);
    /// <summary>
    /// Opens the inventory count list, also reached from the excelInRed item.
    /// </summary>
    private void toolStripMenuItem25_Click(object? sender, EventArgs e) => OnShowInventoryCountList();
    private void toolStripMenuItem26_Click(object? sender, EventArgs e) => OnShowInventoryShiftList();
    private void toolStripMenuItem27_Click(object? sender, EventArgs e) => OnCostPriceManagement();
    /// <summary>
    /// Opens the product unit list in a tab through CreateProductUnitListForm.
    /// </summary>
    private void toolStripMenuItem28_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProductUnitListForm);
    /// <summary>
    /// Opens the product price list in a tab through CreateProductPriceListForm.
    /// </summary>
    private void toolStripMenuItem29_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProductPriceListForm);

    #endregion

    #region Accounting definitions

    /// <summary>
    /// Opens the chart of accounts list in a tab through CreateChartOfAccountListForm.
    /// </summary>
    private void toolStripMenuItem31_Click(object? sender, EventArgs e) => OpenPage(sender, CreateChartOfAccountListForm);
    private void toolStripMenuItem32_Click(object? sender, EventArgs e) => OpenPage(sender, CreateFloatAccountListForm);
    private void toolStripMenuItem33_Click(object? sender, EventArgs e) => OpenPage(sender, CreateFiscalYearForm);
    private void toolStripMenuItem34_Click(object? sender, EventArgs e) => OpenPage(sender, CreateAccDocTypesListForm);
    /// <summary>
    /// Opens the same cash desk list as the cash-to-bank item of the financial menu.
    /// </summary>
    private void toolStripMenuItem36_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCashDeskListForm);
    private void toolStripMenuItem37_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCheckBookListForm);
    /// <summary>
    /// Opens the same bank account list as the currency exchange and bank-to-cash items.
    /// </summary>
    private void toolStripMenuItem38_Click(object? sender, EventArgs e) => OpenPage(sender, CreateBankAccountListForm);
    private void toolStripMenuItem39_Click(object? sender, EventArgs e) => OpenPage(sender, CreateDepartmentAccountListForm);
    private void toolStripMenuItem40_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProjectAccountListForm);
    private void toolStripMenuItem41_Click(object? sender, EventArgs e) => OpenPage(sender, CreateAccDocConfigForm);
    /// <summary>
    /// Unit conversions sit under the accounting definitions even though the other unit screens are
    /// in the stock menu.
    /// </summary>
    private void toolStripMenuItem42_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProductUnitConversionListForm);
    /// <summary>
    /// Opens the company form in a tab through CreateCompanyForm.
    /// </summary>
    private void toolStripMenuItem43_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCompanyForm);

    #endregion

    #region Base information

    /// <summary>
    /// Opens the province list; the county and city items below follow the same pattern.
    /// </summary>
    private void toolStripMenuItem45_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProvinceListForm);
    private void toolStripMenuItem46_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCountyListForm);
    private void toolStripMenuItem47_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCityListForm);
    private void toolStripMenuItem48_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePersonCategoryListForm);
    private void toolStripMenuItem49_Click(object? sender, EventArgs e) => OpenPage(sender, CreateProductCategoryListForm);
    /// <summary>
    /// Quick add of a person, the same method Menu_NewPartner_Click calls.
    /// </summary>
    private void toolStripMenuItem50_Click(object? sender, EventArgs e) => OpenQuickAddPersonForm(sender, e);
    private void toolStripMenuItem51_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePersonsListForm);
    /// <summary>
    /// Opens the worksheet list in a tab through CreateWorksheetListForm.
    /// </summary>
    private void toolStripMenuItem52_Click(object? sender, EventArgs e) => OpenPage(sender, CreateWorksheetListForm);

    #endregion

    #region تامین کنندگان/مصرف کنندگان

    /// <summary>
    /// Reuses the quick-add method of the base information menu.
    /// </summary>
    private void Menu_NewPartner_Click(object? sender, EventArgs e) => OpenQuickAddPersonForm(sender, e);
    private void Menu_Partner_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePersonsListForm);
    /// <summary>
    /// Opens the debtor customers form; the next item opens the creditor customers form.
    /// </summary>
    private void toolStripMenuItem53_Click(object? sender, EventArgs e) => OpenPage(sender, CreateDebtorCustomersForm);
    private void toolStripMenuItem54_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCreditorCustomersForm);

    #endregion

    #region گزارش ها

    /// <summary>
    /// Opens the dashboard, the same factory onOpenFormWindow calls.
    /// </summary>
    private void toolStripMenuItem55_Click(object? sender, EventArgs e) => OpenPage(sender, CreateDashboardForm);
    // accounting reports
    private void toolStripMenuItem57_Click(object? sender, EventArgs e) => OnAccountTurnover();
    /// <summary>
    /// Opens the account balance report through OnAccountBalance.
    /// </summary>
    private void toolStripMenuItem58_Click(object? sender, EventArgs e) => OnAccountBalance();
    /// <summary>
    /// Opens the trial balance report through OnTrialBalance.
    /// </summary>
    private void toolStripMenuItem59_Click(object? sender, EventArgs e) => OnTrialBalance();
    /// <summary>
    /// Opens the general journal through OnGeneralJournal.
    /// </summary>
    private void toolStripMenuItem60_Click(object? sender, EventArgs e) => OnGeneralJournal();
    // sale/purchase reports
    private void toolStripMenuItem62_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSpReportDetailForm);
    /// <summary>
    /// Opens the periodic sale/purchase report in a tab through CreateSpPeriodicReportForm.
    /// </summary>
    private void toolStripMenuItem63_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSpPeriodicReportForm);
    private void toolStripMenuItem64_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSpPeriodicReportDetailForm);
    private void toolStripMenuItem65_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSpReportPanelForm);
    /// <summary>
    /// Opens the last-sale-per-customer report in a tab.
    /// </summary>
    private void toolStripMenuItem66_Click(object? sender, EventArgs e) => OpenPage(sender, CreateLastSalePerCustomerReportForm);
    private void toolStripMenuItem67_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSettlementsMaturityReportForm);
    private void toolStripMenuItem68_Click(object? sender, EventArgs e) => OpenPage(sender, CreateSettlementTypesMaturityReportForm);
    /// <summary>
    /// Opens the overdue invoices report in a tab through CreateOverdueInvoicesForm.
    /// </summary>
    private void toolStripMenuItem69_Click(object? sender, EventArgs e) => OpenPage(sender, CreateOverdueInvoicesForm);
    private void toolStripMenuItem70_Click(object? sender, EventArgs e) => OpenPage(sender, CreateReceiptReportForm);
    private void toolStripMenuItem71_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePaymentReportForm);
    // stock reports
    private void toolStripMenuItem73_Click(object? sender, EventArgs e) => OpenPage(sender, CreateInventoryReportForm);
    /// <summary>
    /// Opens the min/max inventory report in a tab through CreateMinMaxInventoryReportForm.
    /// </summary>
    private void toolStripMenuItem74_Click(object? sender, EventArgs e) => OpenPage(sender, CreateMinMaxInventoryReportForm);
    /// <summary>
    /// Opens the warehouse cardex report in a tab through CreateWarehouseCardexReportForm.
    /// </summary>
    private void toolStripMenuItem75_Click(object? sender, EventArgs e) => OpenPage(sender, CreateWarehouseCardexReportForm);
    private void toolStripMenuItem76_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePrdProfileReportForm);
    // person reports
    private void toolStripMenuItem78_Click(object? sender, EventArgs e) => OpenPage(sender, CreatePersonProfileReportForm);
    /// <summary>
    /// Opens today's birthdays report in a tab through CreateTodayBirthdaysReportForm.
    /// </summary>
    private void toolStripMenuItem79_Click(object? sender, EventArgs e) => OpenPage(sender, CreateTodayBirthdaysReportForm);
    // financial statements and ledgers
    private void toolStripMenuItem81_Click(object? sender, EventArgs e) => OnIncomeStatement();
    /// <summary>
    /// Statement and ledger items call On… methods without a sender, so their titles come from
    /// those methods.
    /// </summary>
    private void toolStripMenuItem82_Click(object? sender, EventArgs e) => OnProjectTurnover();
    private void toolStripMenuItem83_Click(object? sender, EventArgs e) => OnFloatAccountLedger();
    private void toolStripMenuItem84_Click(object? sender, EventArgs e) => OnFloatAccountBalance();
    private void toolStripMenuItem85_Click(object? sender, EventArgs e) => OnBalanceSheet();
    private void toolStripMenuItem86_Click(object? sender, EventArgs e) => OnDepartmentTurnover();
    private void toolStripMenuItem87_Click(object? sender, EventArgs e) => OnProjectBalance();
    private void toolStripMenuItem88_Click(object? sender, EventArgs e) => OnAccountExplorer();
    private void toolStripMenuItem89_Click(object? sender, EventArgs e) => OnDepartmentBalance();
    private void toolStripMenuItem90_Click(object? sender, EventArgs e) => OnTradingReport();
    /// <summary>
    /// Opens the tax invoice list through OnShowTaxInvoiceList.
    /// </summary>
    private void toolStripMenuItem91_Click(object? sender, EventArgs e) => OnShowTaxInvoiceList();
    private void toolStripMenuItem92_Click(object? sender, EventArgs e) => OnShowPurchaseInvoiceList();
    /// <summary>
    /// The only item that uses OpenRegistered. If FrmTaxApplicationSettings is not registered,
    /// OpenPage shows the error message and no tab opens.
    /// </summary>
    private void toolStripMenuItem93_Click(object? sender, EventArgs e) => OpenRegistered<FrmTaxApplicationSettings>(sender);

    #endregion

    #region Tools

    /// <summary>
    /// Opens the calendar in a tab through CreateCalendarForm.
    /// </summary>
    private void toolStripMenuItem95_Click(object? sender, EventArgs e) => OpenPage(sender, CreateCalendarForm);
    /// <summary>
    /// Modal, so the main window takes no input until the problem report closes.
    /// </summary>
    private void toolStripMenuItem96_Click(object? sender, EventArgs e) => ShowRegisteredDialog<FrmProblemReport>();
    /// <summary>
    /// The name passed to RunSafe is "ReloadCaches", not the method's own name.
    /// </summary>
    private void toolStripMenuItem97_Click(object? sender, EventArgs e) => Run(AuxiliaryTaskAsync, "ReloadCaches");
    /// <summary>
    /// The connection settings dialog is also opened by onClickImportFile.
    /// </summary>
    private void toolStripMenuItem98_Click(object? sender, EventArgs e) => ShowConnectionSettings();
    /// <summary>
    /// Starts CreateBackupManuallyForm through Run, without waiting for it.
    /// </summary>
    private void toolStripMenuItem100_Click(object? sender, EventArgs e) => Run(CreateBackupManuallyForm, "Backup");
    /// <summary>
    /// Starts RestoreDatabaseFromBackupForm through Run, without waiting for it.
    /// </summary>
    private void toolStripMenuItem101_Click(object? sender, EventArgs e) => Run(RestoreDatabaseFromBackupForm, "Restore");

    /// <summary>Connection settings (FrmConnectionStringsMgmt) as a dialog.</summary>
    private void ShowConnectionSettings()
    {
        // The form is constructed directly, with only its database service taken from the
        // container. This method has no try/catch, unlike ShowRegisteredDialog, so a failed lookup
        // or constructor reaches the click event.
        using var form = new FrmConnectionStringsMgmt(Program.ServiceProvider.GetRequiredService<IDatabaseOpsService>());
        form.StartPosition = FormStartPosition.CenterParent;
        // The dialog is owned by the main window, and the using disposes it once the dialog
        // closes.
        form.ShowDialog(this);
    }

    #endregion

    #region فرم ها / پیغام ها / status bar

    // فرم ها: the dashboard
    private void onOpenFormWindow(object? sender, EventArgs e) => OpenPage(sender, CreateDashboardForm);
    // انتقال فایل دیگران: connection of another database
    private void onClickImportFile(object? sender, EventArgs e) => ShowConnectionSettings();
    // حواله دریافت جنس
    private void mnuStockReceive_Click1(object? sender, EventArgs e) => OpenReceive(sender, e);
    // reminders (menu and the bell label of the status bar)
    private void btnNotificationToolStripMenu_Click(object? sender, EventArgs e) => Run(() => CheckRemindersAsync(false), "Reminders");
    // بروزرسانی تکی چک
    private void mnuCheckChange_Click(object? sender, EventArgs e) => OnShowCheckRecList();
    // Excel differences: the stock documents and inventory counts that the Excel files were made from
    private void ExcelOutRed_Click(object? sender, EventArgs e) => OnShowStockDocList();
    /// <summary>
    /// Opens the inventory count list, the same destination as toolStripMenuItem25.
    /// </summary>
    private void excelInRed_Click(object? sender, EventArgs e) => OnShowInventoryCountList();
    // company label: the fiscal year of the session
    private void checkClosedYear(object? sender, EventArgs e) => toolStripMenuItem9_Click(sender, e);
    // module label: application settings
    private void lblMOdul_Click(object? sender, EventArgs e) => OpenPage(sender, CreateAppSettingForm);

    #endregion
}
