/*
 * Builds the main window's toolbar shortcuts, intercepts keyboard shortcuts, and routes menu
 * clicks to forms, which are either hosted as tabs in tabHost1 or shown as free-standing windows.
 * Permission checks gate the quick-add dropdown entries and some shortcut buttons; a null
 * PermissionService lets every entry through. Exit requests flow through
 * CloseApplicationPermanently, which sets _isExitRequested and Session.IsShuttingDown before
 * tearing down forms and calling Environment.Exit. MainForm_FormClosing reads the same two flags
 * to decide whether to release the countdown timer and reminder form, and whether to cancel a user
 * close and send it into the confirmation path instead.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Acc.AccDocTemplate;
using Belvivex.App.Forms.acc;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities;
using Belvivex.App.Services.prd;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Belvivex.App;
public partial class FrmMain : BaseForm
{
    #region compose
    /// <summary>
    /// Collects the quick-add entries whose permission check passes, then adds the dropdown only if
    /// at least one survived. For example, a user who holds only the PERSON permission gets a
    /// one-item dropdown, and a user with none of the five gets no Quick Add button. The dashboard,
    /// calendar and calculator buttons are added with no permission check.
    /// </summary>
    private void CreateDynamicToolbarButtons()
    {
        // A null service makes every "permissionService == null ||" condition below true, so all
        // gated entries and buttons are shown.
        IPermissionService permissionService = Session.PermissionService;
        // Each entry pairs the menu text, the action run on click and its icon. The list is handed
        // to tabHost1 as an array in the order the entries are added here.
        List<(string Text, Action Action, Image Image)> quickAddItems = [];
        // The quick-add handlers have event-handler signatures but ignore their arguments, so the
        // lambdas pass null and EventArgs.Empty.
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.CONTRACT))
            quickAddItems.Add((FormConstants.MenuText.CONTRACT, () => OpenQuickAddContractForm(null, EventArgs.Empty), Properties.Resources.ShoppingCart24x24));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.SALEINVOICE))
            quickAddItems.Add((FormConstants.MenuText.SALEINVOICE, () => OpenQuickAddSaleInvoiceForm(null, EventArgs.Empty), Properties.Resources.ShoppingCartWithItems24x24));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.CHECKREC))
            quickAddItems.Add((FormConstants.MenuText.CHECKREC, () => OpenQuickAddCheckRecForm(null, EventArgs.Empty), Properties.Resources.Check24x24));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.PERSON))
            quickAddItems.Add((FormConstants.MenuText.PERSON, () => OpenQuickAddPersonForm(null, EventArgs.Empty), Properties.Resources.Person24x24));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.PRODUCT))
            quickAddItems.Add((FormConstants.MenuText.PRODUCT, () => OpenQuickAddProductForm(null, EventArgs.Empty), Properties.Resources.Product24x24));

        // The collection-expression spread copies the surviving tuples into the array parameter of
        // AddDropdownShortcutButton.
        if (quickAddItems.Count > 0)
            tabHost1.AddDropdownShortcutButton(Properties.Resources.Add24x24, FormConstants.MenuText.QUICK_ADD, [.. quickAddItems]);

        tabHost1.AddShortcutButton(Properties.Resources.Dash24x24, FormConstants.MenuText.OPERATIONAL_DASHBOARD, OpenOperationalDashboard);
        tabHost1.AddShortcutButton(Properties.Resources.Calendar24x24, FormConstants.MenuText.SHAMSI_CALENDAR, OpenShamsiCalendar);
        // This button reuses OpenPersonsList, so it opens the same tab as the menu entry rather
        // than a free-standing window.
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.PERSONS))
            tabHost1.AddShortcutButton(Properties.Resources.Contact24x24, FormConstants.MenuText.PERSONS, () => OpenPersonsList(null, EventArgs.Empty));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.PERSON_MEMBER))
            tabHost1.AddShortcutButton(Properties.Resources.Person24x24, FormConstants.MenuText.PERSON_MEMBER, () => OpenMemberPersonsList(null, EventArgs.Empty));
        if (permissionService == null || permissionService.Check(FormConstants.ControlNames.PRODUCTS))
            tabHost1.AddShortcutButton(Properties.Resources.Product24x24, FormConstants.MenuText.PRODUCTS, () => OpenProductsList(null, EventArgs.Empty));
        tabHost1.AddShortcutButton(Properties.Resources.Calculator24x24, FormConstants.MenuText.CALCULATOR, OpenCalculatorForm);
    }

    #endregion

    #region Quick Operations / Shortcut Keys
    /// <summary>
    /// Runs before the focused control sees the key. Returning true marks the key as consumed.
    /// keyData carries the modifiers, so each equality test matches one exact combination:
    /// Ctrl+Shift+Tab does not satisfy the Ctrl+Tab branch, because Control|Tab is not equal to
    /// Control|Shift|Tab.
    /// </summary>
    protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
    {
        // F1 Key - Help
        if (keyData == System.Windows.Forms.Keys.F1)
        {
            // F1 is consumed after the help box closes, so the focused control never receives it.
            CustomMessageBox.Show(FormPersianConstants.ControlText.SHORTCUT_KEY_HELP, ComponentKeys.SHORTCUT_KEY_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        // Ctrl+N - Quick Add Dropdown
        else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N))
        {
            // A failure to open the dropdown is logged, and the key is still reported as handled,
            // so the exception does not escape message processing.
            try
            {
                tabHost1.OpenQuickAddDropdown();
                return true;
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, FormConstants.MenuText.QUICK_ADD_DROPDOWN);
                return true;
            }
        }

        // Ctrl+Tab - Next Tab
        else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Tab))
        {
            // Controls inside tabs that would use Ctrl+Tab themselves never receive it, because it
            // is consumed here.
            tabHost1.SelectNextTab();
            return true;
        }

        // Ctrl+Shift+Tab - Previous Tab
        else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Tab))
        {
            tabHost1.SelectPreviousTab();
            return true;
        }

        // Ctrl+W - Close Current Tab
        else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W))
        {
            tabHost1.CloseCurrentTab();
            return true;
        }

        // Ctrl+Shift+W - Close All Tabs
        else if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.W))
        {
            tabHost1.CloseAllTabs();
            return true;
        }

        // Any other key falls through to the base form's normal processing.
        return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region Quick Action Event Handlers
    /// <summary>
    /// The quick-add handlers open a new form as a free-standing window with Show. The menu
    /// handlers below host theirs in a tab through tabHost1.OpenTab.
    /// </summary>
    private void OpenQuickAddSaleInvoiceForm(object? sender, EventArgs e)
    {
        // Passes the same (0, true) arguments as OpenSaleInvoice below. The only difference is
        // that Show opens a separate window instead of a tab.
        FormFactory.CreateSaleInvoiceForm(0, true).Show();
    }
    private void OpenQuickAddContractForm(object? sender, EventArgs e)
    {
        // The contract entry opens the form built by CreateSaleOrderForm.
        FormFactory.CreateSaleOrderForm(0, true).Show();
    }
    private void OpenQuickAddCheckRecForm(object? sender, EventArgs e)
    {
        FormFactory.CreateCheckRecForm(0, true).Show();
    }
    private void OpenQuickAddPersonForm(object? sender, EventArgs e)
    {
        FormFactory.CreatePersonForm(0, true).Show();
    }
    /// <summary>
    /// Prepares a new Products entity before opening the form. The context is disposed when this
    /// method returns, so the form receives only the entity, not the context.
    /// </summary>
    private void OpenQuickAddProductForm(object? sender, EventArgs e)
    {
        using DBContext context = _dbContextFactory.CreateDbContext();
        // Code comes from GenerateNextSerialCode on this context. SortIndex is one past the
        // current maximum, or 1 when the table is empty; for example, with a maximum of 7 the new
        // product gets 8. Any and Max run as two separate queries.
        Products newProduct = new()
        {
            Code = ProductsService.GenerateNextSerialCode(context),
            Name = string.Empty,
            IsActive = true,
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            InsertedBy = Session.Current.UserId,
            DocDate = System.DateTime.Now,
            UpdateVersion = 1,
            SortIndex = !context.Products.Any()
            ? 1
            : context.Products.Max(p => p.SortIndex) + 1
        };
        // Show is non-modal and returns at once, so the using-scoped context is disposed while the
        // product form is still open.
        FormFactory.CreateProductForm(newProduct, true).Show();
    }
    private void OpenQuickAddReturnSaleInvoiceForm(object? sender, EventArgs e)
    {
        FormFactory.CreateSaleReturnInvoiceForm(0, true).Show();
    }
    /// <summary>
    /// The expression-bodied quick-add handlers below follow the same pattern: build with (0, true)
    /// and Show as a free-standing window.
    /// </summary>
    private void OpenQuickAddPurchaseInvoiceForm(object? sender, EventArgs e) => FormFactory.CreatePurchaseInvoiceForm(0, true).Show();
    private void OpenQuickAddPurchaseReturnInvoiceForm(object? sender, EventArgs e) => FormFactory.CreatePurchaseReturnInvoiceForm(0, true).Show();
    private void OpenQuickAddCheckPayForm(object? sender, EventArgs e) => FormFactory.CreateCheckPayForm(0, true).Show();
    private void OpenQuickAddInventoryCountForm(object? sender, EventArgs e) => FormFactory.CreateInventoryCountForm(0, true).Show();
    private void OpenQuickAddInventoryShiftForm(object? sender, EventArgs e) => FormFactory.CreateInventoryShiftForm(0, true).Show();
    /// <summary>
    /// The cost and accounting helper factories take a FormMode and an id instead of the (id, flag)
    /// pair the other factories use.
    /// </summary>
    private void OpenQuickAddCostHelperForm(object? sender, EventArgs e) => FormFactory.CreateCostHelperForm(AppEnums.FormMode.New, 0).Show();
    private void OpenQuickAddAccountingHelperForm(object? sender, EventArgs e) => FormFactory.CreateAccountingHelperForm(AppEnums.FormMode.New, 0).Show();
    #endregion

    #region Operational Event Handlers
    /// <summary>
    /// The async update check is started inside EventHandlerExtensions.RunSafe under the label
    /// "AutoUpdate".
    /// </summary>
    private void OpenAutoUpdate(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => CheckForUpdatesAsync(), "AutoUpdate");

    #endregion

    #region Info Event Handlers (from InfoMenu)
    /// <summary>
    /// The form is built by a lambda passed to OpenTab, so construction happens inside tabHost1
    /// rather than here.
    /// </summary>
    private void OpenWarehousesList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.WAREHOUSES, () => CreateWarehouseListForm());
    private void OpenProductCategoriesList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PRODUCT_CATEGORIES, () => CreateProductCategoryListForm());
    /// <summary>
    /// The account-mapping form is shown as its own window, not as a tab.
    /// </summary>
    private void OpenAccountMappingForm(object? sender, EventArgs e) => FormFactory.CreateFloatAccountMappingForm().Show();



    /// <summary>
    /// Same tab-plus-factory-lambda pattern, with the bank-account list builder.
    /// </summary>
    private void OpenBankList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.BANKS, () => CreateBankAccountListForm());
    private void OpenProductsList(object? sender, EventArgs e)
    {
        // menuStrip1 stays disabled while the tab is being opened. The finally block re-enables it even
        // when opening throws and the error box is shown.
        menuStrip1.Enabled = false;
        try
        {
            // Unlike most OpenTab calls, this one passes false as the third argument, as
            // OpenLunarCalendar does.
            tabHost1.OpenTab(FormConstants.MenuText.PRODUCTS, () => CreateProductListForm(), false);
        }
        catch (Exception ex)
        {
            // The user sees the error text with the exception message appended. The exception is
            // not rethrown.
            CustomMessageBox.Show(FormPersianConstants.ControlText.OPEN_FORM_ERROR + ex.Message, ComponentKeys.SHAMSI_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            menuStrip1.Enabled = true;
        }
    }
    /// <summary>
    /// Receipts and payouts share CreateStockDocForm and differ only in the second argument: 1
    /// here, 2 in OpenPayoutsList.
    /// </summary>
    private void OpenReceiptsList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.RECEIVING, () => FormFactory.CreateStockDocForm(0, 1, true, false));
    private void OpenPayoutsList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PAYOUT, () => FormFactory.CreateStockDocForm(0, 2, true, false));
    /// <summary>
    /// The Persons tab is built with the same CreatePersonForm(0, true) call that the person
    /// quick-add uses.
    /// </summary>
    private void OpenPersonsList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PERSONS, () => FormFactory.CreatePersonForm(0, true));
    /// <summary>
    /// Member persons get a separate list builder and their own tab title.
    /// </summary>
    private void OpenMemberPersonsList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PERSON_MEMBER, () => CreatePersonsListForm());

    /// <summary>
    /// Has no sender or event arguments, so it cannot be attached directly as an event handler. It
    /// opens the category list under the PRODUCT_CATEGORY_FORM title.
    /// </summary>
    private void OpenProductCategoryForm() => tabHost1.OpenTab(FormConstants.MenuText.PRODUCT_CATEGORY_FORM, () => CreateProductCategoryListForm());
    #endregion

    #region Ops Event Handlers (from MenusOps)
    // OPERATIONAL MENU
    private void OpenSaleInvoicesList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SALEINVOICE, () => FormFactory.CreateSaleInvoiceListForm());
    /// <summary>
    /// Tab counterpart of OpenQuickAddSaleInvoiceForm, using the same factory call.
    /// </summary>
    private void OpenSaleInvoice(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SALEINVOICE_NEW, () => FormFactory.CreateSaleInvoiceForm(0, true));
    private void OpenSaleReturnInvoice(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SALEINVOICE_RETURN_NEW, () => FormFactory.CreateSaleReturnInvoiceForm(0, true));
    private void OpenPurchaseInvoice(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PURCHASEINVOICE_NEW, () => FormFactory.CreatePurchaseInvoiceForm(0, true));
    private void OpenPurchaseReturnInvoice(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PURCHASEINVOICE_RETURN_NEW, () => FormFactory.CreatePurchaseReturnInvoiceForm(0, true));
    /// <summary>
    /// The check-receipt list tab is built with the same CreateCheckRecForm(0, true) call as the
    /// quick-add window.
    /// </summary>
    private void OpenCheckRecList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.CHECKREC_LIST, () => FormFactory.CreateCheckRecForm(0, true));
    private void OpenCheckPayList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.CHECKPAY_LIST, () => FormFactory.CreateCheckPayForm(0, true));
    private void OpenInventoryCountForm(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.INVENTORY_COUNT_NEW, () => FormFactory.CreateInventoryCountForm(0, true));
    private void OpenInventoryShiftForm(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.INVENTORY_SHIFT_NEW, () => FormFactory.CreateInventoryShiftForm(0, true));

    /// <summary>
    /// List tabs use dedicated list factories, while the "new" entries above build single-document
    /// forms.
    /// </summary>
    private void OpenPurchaseInvoicesList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.PURCHASEINVOICE, () => FormFactory.CreatePurchaseInvoiceListForm());
    private void OpenSaleOrdersList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SALES_ORDERS, () => FormFactory.CreateSaleOrderListForm());
    /// <summary>
    /// Window counterpart of OpenReceiptsList: same factory arguments, shown with Show instead of a
    /// tab.
    /// </summary>
    private void OpenReceive(object? sender, EventArgs e) => FormFactory.CreateStockDocForm(0, 1, true, false).Show();
    private void OpenPayout(object? sender, EventArgs e) => FormFactory.CreateStockDocForm(0, 2, true, false).Show();
    /// <summary>
    /// Same factory call as OpenInventoryCountForm, but under the INVENTORY_COUNT_LIST title.
    /// </summary>
    private void OpenProductInventoryCount(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.INVENTORY_COUNT_LIST, () => FormFactory.CreateInventoryCountForm(0, true));
    private void OpenInventoryShiftList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.INVENTORY_SHIFT_LIST, () => FormFactory.CreateInventoryShiftForm(0, true));

    /// <summary>
    /// The helpers open in New mode with id 0.
    /// </summary>
    private void OpenCostHelper(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.COST_HELPER, () => FormFactory.CreateCostHelperForm(AppEnums.FormMode.New, 0));
    private void OpenAccountingHelper(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.ACCOUNTING_HELPER, () => FormFactory.CreateAccountingHelperForm(AppEnums.FormMode.New, 0));

    /// <summary>
    /// Runs OpenAccountingDoc inside RunSafe under the label "AccountingDoc".
    /// </summary>
    private void OpenAccountingDocsList(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenAccountingDoc(), "AccountingDoc");
    /// <summary>
    /// Constructs FrmAccDoc directly with _dbContextFactory instead of going through FormFactory,
    /// and shows it as a window.
    /// </summary>
    private void OpenNewAccDocForm(object? sender, EventArgs e) => new FrmAccDoc(_dbContextFactory, AppEnums.FormMode.New, 0).Show();

    /// <summary>
    /// GetRequiredService resolves FrmAccDocList from the container each time the factory runs, and
    /// throws InvalidOperationException if the type is not registered. OpenAccDocumentList resolves
    /// the same type under a different title.
    /// </summary>
    private void OpenPersonDocs(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.DOCUMENTS, () => Program.ServiceProvider.GetRequiredService<FrmAccDocList>());

    #endregion

    #region Acc Event Handlers (from MenusAcc)
    // FILES MATENU
    private void OpenAccDocTemplateList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.ACC_DOC_TEMPLATES, () => CreateAccDocTemplatesListForm());

    /// <summary>
    /// Same container resolution as OpenPersonDocs, under the ACC_DOCS title.
    /// </summary>
    private void OpenAccDocumentList(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.ACC_DOCS, () => Program.ServiceProvider.GetRequiredService<FrmAccDocList>());
    private void OpenNewAccDocumentForm(object? sender, EventArgs e)
    {
        // Despite the handler name, this creates a FrmAccDocTemplate in New mode with id 0.
        FrmAccDocTemplate frmAccDocTemplate = new(_dbContextFactory, AppEnums.FormMode.New, 0);
        frmAccDocTemplate.Show();
    }


    /// <summary>
    /// Both report tabs use parameterless FormFactory builders.
    /// </summary>
    private void OpenAccountBalanceReport(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.ACCBALANCE, () => FormFactory.CreateAccountsBalanceForm());
    private void OpenSubsidiaryBookReport(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SUBSIDARYBOOK, () => FormFactory.CreateAccountTurnoverForm());

    #endregion

    #region Settings Menu Event Handlers (from SettingsMenu)

    /// <summary>
    /// Users and company settings are built by local builder methods, not FormFactory.
    /// </summary>
    private void OpenUserManagement(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.USERS, () => CreateUsersListForm());
    private void OpenCompanySetting(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.COMPANY, () => CreateCompanyForm());

    /// <summary>
    /// Opens a tab under the SHAMSI_CALENDAR title. The toolbar calendar button uses the same title
    /// constant but goes through OpenShamsiCalendar.
    /// </summary>
    private void OpenLunarCalendar(object? sender, EventArgs e) => tabHost1.OpenTab(FormConstants.MenuText.SHAMSI_CALENDAR, () => CreateCalendarForm(), false);
    /// <summary>
    /// Runs OpenAccountingCreditReminder inside RunSafe under the label "CreditReminder".
    /// </summary>
    private void OpenCreditReminder(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(() => OpenAccountingCreditReminder(), "CreditReminder");

    #endregion

    /// <summary>
    /// Closes only the tabs; the application keeps running.
    /// </summary>
    private void CloseAllTabsClick(object? sender, EventArgs e) => tabHost1.CloseAllTabs();

    /// <summary>
    /// This menu path confirms and then calls CloseApplicationGracefully. It does not go through
    /// CloseApplicationPermanently or its _isExitRequested guard.
    /// </summary>
    private void ExitClick(object? sender, EventArgs e)
    {
        // Button1 is the default, so pressing Enter confirms the exit.
        if (CustomMessageBox.Show(
            FormPersianConstants.ControlText.EXIT_CONFIRM,
            ComponentKeys.SHAMSI_TITLE_CONFIRM,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
        {
            EventHandlerExtensions.RunSafe(() => CloseApplicationGracefully(), "Closing.Application");
        }
    }

    /// <summary>
    /// Goes straight into the guarded confirmation path, so a second click while the dialog is open
    /// returns at once.
    /// </summary>
    private void CloseApplicationClick(object? sender, EventArgs e) => CloseApplicationPermanently();

    /// <summary>
    /// For a user close with no flags set, this handler skips cleanup, cancels the close and
    /// prompts. Once CloseApplicationPermanently has set the flags, any later pass frees the
    /// resources and lets the close proceed.
    /// </summary>
    private void MainForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // _countdownTimer and _frmReminder are released only on a pass that lets the close through. A user close that
        // is cancelled below for confirmation keeps them, so a No leaves the reminders running.
        bool closeGoesThrough = _isExitRequested || Session.IsShuttingDown || e.CloseReason != CloseReason.UserClosing;
        // Worked cases: a user click with both flags false gives false; a close whose CloseReason
        // is WindowsShutDown gives true even without the flags.
        if (closeGoesThrough)
        {
            // The null-conditional calls allow the timer field to be unset.
            _countdownTimer?.Stop();
            _countdownTimer?.Dispose();
        }

        // 4. قطع اتصال Reminder Form
        if (closeGoesThrough && _frmReminder != null && !_frmReminder.IsDisposed)
        {
            // Unsubscribing before Close keeps FrmMain_FormClosed from running during this
            // teardown. Setting _frmReminder to null makes later passes skip this block.
            _frmReminder.FormClosed -= FrmMain_FormClosed;
            _frmReminder.Close();
            _frmReminder.Dispose();
            _frmReminder = null;
        }

        // With either flag set, the close was started by the shutdown path, so it is let through
        // without another prompt.
        if (_isExitRequested || Session.IsShuttingDown)
        {
            return;
        }

        // Cancelling stops this close. If the user confirms, the exit happens through
        // Environment.Exit inside CloseApplicationPermanently; if they decline, the window stays
        // open.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            CloseApplicationPermanently();
        }
    }

    /// <summary>
    /// Confirms, then shuts the process down. _isExitRequested is the re-entry guard: it is set before the dialog
    /// so a second close request arriving while the dialog is open returns at once.
    /// </summary>
    private void CloseApplicationPermanently()
    {
        if (_isExitRequested) return;
        _isExitRequested = true;

        if (CustomMessageBox.Show(
            FormPersianConstants.ControlText.EXIT_CONFIRM,
            ComponentKeys.SHAMSI_TITLE_CONFIRM,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button1) != DialogResult.Yes)
        {
            // Clearing the flag lets a later close request prompt again.
            _isExitRequested = false;
            return;
        }
        // 🛡️ فعال کردن پرچم جهانی قبل از شروع
        Session.IsShuttingDown = true;

        // IsShuttingDown is already set, so if this form's FormClosing fires during the steps
        // below, it returns early instead of cancelling and prompting again.
        try
        {
            // 1. نمایش لودینگ پایان کار
            GlobalLoadingOverlay.ShowAll(FormPersianConstants.ControlText.CLOSING_APP);

            // 3. بستن فوری تمام فرم‌های رجیستر شده (Foreground)
            AutoCleanupManager.CloseAllOpenForms(this);

            // 5. بستن تمام تب‌ها به صورت عادی
            if (tabHost1 != null && !tabHost1.IsDisposed)
            {
                // Tabs are closed only while tabHost1 still exists. CloseAllOpenForms runs first and may
                // already have disposed it.
                tabHost1.CloseAllTabs();
            }

            // 6. پایان فرایند
            Environment.Exit(0);
        }
        catch (Exception ex)
        {
            // Both flags and the overlay are reset so the application returns to its normal state
            // and a later exit attempt starts from scratch.
            _isExitRequested = false;
            Session.IsShuttingDown = false; // خاموش کردن پرچم در صورت خطا
            GlobalLoadingOverlay.HideAll();

            // The error is shown with the standard MessageBox, and only while this form is neither
            // disposed nor disposing.
            if (!IsDisposed && !Disposing)
            {
                System.Windows.Forms.MessageBox.Show(
                    FormPersianConstants.ControlText.CLOSING_ERROR + ex.Message,
                    ComponentKeys.SHAMSI_TITLE_ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }

}
