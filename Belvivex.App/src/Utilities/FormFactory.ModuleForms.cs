using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.Core.Data;
using Belvivex.Core.Constants;
using Belvivex.App;
using Belvivex.App.Forms.chk.CheckPay;
using Belvivex.App.Forms.chk.CheckRec;
using Belvivex.App.Forms.Crm;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Forms.Prs;
using Belvivex.App.Forms.sec;
using Belvivex.App.Forms.sp;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Forms.stk;
using Belvivex.App.Forms.stk.CostPrice;
using Belvivex.App.Forms.acc;
using Belvivex.App.Forms.acc.AccDocConfig;
using Belvivex.App.Forms.Reports.Acc;
using Belvivex.App.Forms.Reports.ProjectDefinitions;
using Belvivex.App.Forms.Reports.DepartmentDefinitions;
using Belvivex.App.Modules.TaxModule.Forms;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.sec;
using Belvivex.App.Services.sp;
using Belvivex.App.Services.stk;
using Belvivex.App.Services.acc;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.TaxModule.Services;
using System.Windows.Forms;

namespace Belvivex.App.Utilities;

/// <summary>
/// کارخانه فرم‌ها با تزریق وابستگی‌ها از Service Provider
/// به جای استفاده از instantiation مستقیم، از کارخانه استفاده می‌کنیم
/// </summary>
public static class FormFactory
{
    /// <summary>
    /// دریافت Service Provider
    /// </summary>
    private static IServiceProvider ServiceProvider => Program.ServiceProvider;

    /// <summary>
    /// دریافت DB Context Factory
    /// </summary>
    private static IDbContextFactory<DBContext> DbFactory => ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>();

    #region SC Forms

    /// <summary>
    /// Every factory method resolves its services when it is called, not at startup. A missing
    /// registration makes GetRequiredService throw only when that screen is opened.
    /// </summary>
    public static FrmUserFloatAccountPermission CreateUserFloatAccountPermissionForm() => new FrmUserFloatAccountPermission(
        DbFactory,
        ServiceProvider.GetRequiredService<IUserFloatAccountPermissionService>());

    #endregion

    #region Sale Invoices Forms

    /// <summary>
    /// ایجاد فرم فاکتور فروش با تزریق وابستگی‌ها
    /// </summary>
    public static FrmSaleInvoice CreateSaleInvoiceForm(long? invoiceId, bool isNew, bool isReadOnly = false)
        => new FrmSaleInvoice(
            invoiceId,
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly)
        {
            Tag = invoiceId ?? 0 // استفاده از Tag برای ذخیره ID در حالت ادیت
        };

    /// <summary>
    /// Unlike CreateSaleInvoiceForm, this one does not set Tag. Code that reads the id from Tag
    /// finds it only on sale invoice forms built by that method.
    /// </summary>
    public static FrmSaleReturnInvoice CreateSaleReturnInvoiceForm(long? invoiceId, bool isNew, bool isReadOnly = false)
        => new FrmSaleReturnInvoice(
            invoiceId,
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    /// <summary>
    /// ایجاد فرم لیست فاکتورهای فروش با تزریق وابستگی‌ها
    /// </summary>
    public static FrmSaleInvoiceList CreateSaleInvoiceListForm()
        => new FrmSaleInvoiceList(
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());
    /// <summary>
    /// ایجاد فرم تسویه فاکتور فروش با تزریق وابستگی‌ها
    /// </summary>
    public static FrmInvoiceSettlementPanel CreateInvoiceSettlementPanel(long? invoiceId = null, long? personFloatAccountId = null)
        => new FrmInvoiceSettlementPanel(
            DbFactory,
            ServiceProvider.GetRequiredService<ICheckRecService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<IAccountingDocumentService>(),
            invoiceId,
            personFloatAccountId);

    /// <summary>
    /// Null ids become 0 before they reach the form, so the form cannot tell an omitted id from an
    /// explicit 0. The parameter order here is person first, then invoice.
    /// CreateInvoiceSettlementPanel takes invoice first, so named arguments are clearer.
    /// </summary>
    public static FrmSettlementAllocationManager CreateSettlementAllocationManager(
        long? personFloatAccountId = null, 
        long? invoiceId = null)
            => new FrmSettlementAllocationManager(
                DbFactory,
                personFloatAccountId ?? 0,
                invoiceId ?? 0);

    #endregion

    #region سفارشات فروش Forms

    /// <summary>
    /// ایجاد فرم سفارش فروش با تزریق وابستگی‌ها
    /// </summary>
    public static FrmSaleOrder CreateSaleOrderForm(long? orderId, bool isNew, bool isReadOnly = false)
        => new FrmSaleOrder(
            orderId,
            DbFactory,
            ServiceProvider.GetRequiredService<IUnitService>(),
            ServiceProvider.GetRequiredService<ISaleOrderService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    /// <summary>
    /// ایجاد فرم لیست سفارشات فروش با تزریق وابستگی‌ها
    /// </summary>
    public static FrmSaleOrderList CreateSaleOrderListForm()
        => new FrmSaleOrderList(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    #endregion

    #region Purchase Invoices Forms

    /// <summary>
    /// Sale and purchase invoice forms take the same constructor shape, with the id first and the
    /// flags last. Keep them in step when adding dependencies.
    /// </summary>
    public static FrmPurchaseInvoice CreatePurchaseInvoiceForm(long? invoiceId, bool isNew, bool isReadOnly = false)
        => new FrmPurchaseInvoice(
            invoiceId,
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    public static FrmPurchaseReturnInvoice CreatePurchaseReturnInvoiceForm(long? invoiceId, bool isNew, bool isReadOnly = false)
        => new FrmPurchaseReturnInvoice(
            invoiceId,
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    /// <summary>
    /// The purchase list gets IInvoiceService, like the sale list, while the order and count lists
    /// do not.
    /// </summary>
    public static FrmPurchaseInvoiceList CreatePurchaseInvoiceListForm()
        => new FrmPurchaseInvoiceList(
            DbFactory,
            ServiceProvider.GetRequiredService<IInvoiceService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    #endregion

    #region Check Managements Forms

    /// <summary>
    /// checkId is not nullable, unlike the invoice factories. relatedInvoiceId and
    /// defaultFloatAccountId default to 0 when not supplied.
    /// </summary>
    public static FrmCheckRec CreateCheckRecForm(
        long checkId, 
        bool isNew = false, 
        bool isReadOnly = false, 
        long relatedInvoiceId = 0, 
        bool isSettlementUsed = false,
        long defaultFloatAccountId = 0)
            => new FrmCheckRec(
                checkId,
                DbFactory,
                ServiceProvider.GetRequiredService<ICheckRecService>(),
                ServiceProvider.GetRequiredService<IReportService>(),
                ServiceProvider.GetRequiredService<ICustomFieldsService>(),
                isNew,
                isReadOnly,
                relatedInvoiceId,
                isSettlementUsed,
                defaultFloatAccountId);

    /// <summary>
    /// ایجاد فرم لیست چک های دریافتی با تزریق وابستگی‌ها
    /// </summary>
    public static FrmCheckRecList CreateCheckRecListForm()
        => new FrmCheckRecList(
            DbFactory,
            ServiceProvider.GetRequiredService<ICheckRecService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    /// <summary>
    /// ایجاد فرم وصول چک دریافتی با تزریق وابستگی‌ها
    /// </summary>
    public static FrmCashingCheck CreateCashingCheckRecForm(long checkRecId)
        => new FrmCashingCheck(
            checkRecId,
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingDocumentService>());

    /// <summary>
    /// The caller's list instance is passed straight to the form and is not copied here. An empty
    /// or null list is not checked at this point.
    /// </summary>
    public static FrmDepositingCheckInBank CreateDepositingCheckRecInBankForm(List<long> checkRecIds)
        => new FrmDepositingCheckInBank(
            checkRecIds,
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingDocumentService>());

    public static FrmClearCheckInBank CreateClearCheckInBankForm(long checkRecId)
        => new FrmClearCheckInBank(
            checkRecId,
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingDocumentService>());

    public static FrmHandOverCheck CreateHandOverCheckRecForm(long checkRecId)
        => new FrmHandOverCheck(
            checkRecId,
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingDocumentService>());

    public static FrmBounceCheck CreateBounceCheckRecForm(long checkRecId)
        => new FrmBounceCheck(
            checkRecId,
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingDocumentService>());

    /// <summary>
    /// The constructor order differs from the other check forms. DbFactory and the services come
    /// first, then the id and the flags. Keep this order when adding arguments.
    /// </summary>
    public static FrmCheckPay CreateCheckPayForm(long checkPayId, bool isNew, bool isReadOnly = false)
        => new FrmCheckPay(
            DbFactory,
            ServiceProvider.GetRequiredService<ICheckPayService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            checkPayId,
            isNew,
            isReadOnly);

    /// <summary>
    /// This is the only list form that also receives IAccountingDocumentService.
    /// </summary>
    public static FrmCheckPayList CreateCheckPayListForm()
        => new FrmCheckPayList(
            DbFactory,
            ServiceProvider.GetRequiredService<ICheckPayService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<IAccountingDocumentService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    #endregion

    #region Stock Forms

    /// <summary>
    /// isReadOnly has no default here, unlike the other document factories, so callers must always
    /// pass it. stockFlowTypeId is passed between the services and the flags.
    /// </summary>
    public static FrmStockDoc CreateStockDocForm(long id, long stockFlowTypeId, bool isNew, bool isReadOnly = false)
        => new FrmStockDoc(
            id,
            DbFactory,
            ServiceProvider.GetRequiredService<IStockDocService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            stockFlowTypeId,
            isNew,
            isReadOnly);

    /// <summary>
    /// Every stock document list opened here gets the same fixed value 1 as its last constructor
    /// argument. No caller can supply a different one through this method.
    /// </summary>
    public static FrmStockDocList CreateStockDocListForm()
        => new FrmStockDocList(
            DbFactory,
            ServiceProvider.GetRequiredService<IStockDocService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            ServiceProvider.GetRequiredService<IStockCostingAndAccountingService>(),
            1L);

    /// <summary>
    /// The inventory count form is the only stock form here that also gets IUnitService, in second
    /// place after DbFactory.
    /// </summary>
    public static FrmInventoryCount CreateInventoryCountForm(long id, bool isNew, bool isReadOnly = false)
        => new FrmInventoryCount(
            id,
            DbFactory,
            ServiceProvider.GetRequiredService<IUnitService>(),
            ServiceProvider.GetRequiredService<IInventoryCountService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    /// <summary>
    /// The inventory count list takes no service of its own, only reports and custom fields.
    /// </summary>
    public static FrmInventoryCountList CreateInventoryCountListForm()
        => new FrmInventoryCountList(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    public static FrmInventoryShift CreateInventoryShiftForm(long id, bool isNew, bool isReadOnly = false)
        => new FrmInventoryShift(
            id,
            DbFactory,
            ServiceProvider.GetRequiredService<IInventoryShiftService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    public static FrmInventoryShiftList CreateInventoryShiftListForm()
        => new FrmInventoryShiftList(
            DbFactory,
            ServiceProvider.GetRequiredService<IInventoryShiftService>(),
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    /// <summary>
    /// The cost price screen receives ICacheService, which no other form built here does.
    /// </summary>
    public static FrmCostPriceManagement CreateCostPriceManagementForm()
        => new FrmCostPriceManagement(
            DbFactory,
            ServiceProvider.GetRequiredService<ICostPriceCalculationService>(),
            ServiceProvider.GetRequiredService<ICacheService>());

    #endregion

    #region کالا Forms

    /// <summary>
    /// ایجاد فرم کالا با تزریق وابستگی‌ها
    /// </summary>
    public static FrmProduct CreateProductForm(Products product, bool isNew, bool isReadOnly = false)
        => new FrmProduct(
            product,
            DbFactory,
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);

    #endregion

    #region Person Forms

    /// <summary>
    /// ایجاد فرم شخص با تزریق وابستگی‌ها
    /// </summary>
    public static FrmPerson CreatePersonForm(long personId, bool isNew, bool isReadOnly = false)
        => new FrmPerson(
            personId,
            DbFactory,
            ServiceProvider.GetRequiredService<ICustomFieldsService>(),
            isNew,
            isReadOnly);
            
   
    /// <summary>
    /// ایجاد کارت شخص در داخل تب ایجاد با تزریق وابستگی‌ها
    /// </summary>
    public static (string TabTitle, Func<Form> CreateForm) CreatePersonWorkSheetFormInTab(long personId)
    {
        string personName = string.Empty;
        string? personMobile = null;
        string? personPhone = null;
        // The context lives only for this one read. The query runs through FirstOrDefault before
        // the using block disposes the context. The form gets the factory, not this context.
        using (var dbContext = DbFactory.CreateDbContext())
        {
            // The projection loads only name, mobile and phone. The result is read-only, so it is
            // not tracked. If no person has this id, the result is null and the defaults declared
            // above stay in place.
            var person = dbContext.Persons
                .AsNoTracking()
                .Where(p => p.Id == personId)
                .Select(p => new { p.Name, p.MobileNumber, p.PhoneNumber })
                .FirstOrDefault();
            personName = person?.Name ?? string.Empty;
            personMobile = person?.MobileNumber;
            personPhone = person?.PhoneNumber;
        }

        // Blank or whitespace-only names fall back to "شخص". Other names are trimmed before the
        // length check, so leading or trailing spaces don't count toward the 25-character limit.
        var safeName = string.IsNullOrWhiteSpace(personName) ? "شخص" : personName.Trim();
        if (safeName.Length > 25)
        {
            var cut = safeName.Substring(0, 25);
            var lastSpace = cut.LastIndexOf(' ');
            // The cut moves back to the last space only if that space is past index 12, so at
            // least 13 characters always remain. Example: a 30-character name with spaces at 5 and
            // 18 becomes its first 18 characters plus "…". With spaces only at 5 and 10, it is cut
            // hard at 25 characters, giving 26 with the ellipsis.
            if (lastSpace > 12) cut = cut.Substring(0, lastSpace);
            // TrimEnd removes a space left just before the ellipsis when the hard 25-character cut
            // lands after one.
            safeName = cut.TrimEnd() + "…";
        }

        // Blank or whitespace-only numbers become null, so the worksheet never sees an empty or
        // space-only mobile or phone. Non-blank values are passed as stored, without trimming.
        var safeMobile = string.IsNullOrWhiteSpace(personMobile) ? null : personMobile;
        var safePhone = string.IsNullOrWhiteSpace(personPhone) ? null : personPhone;

        // The person lookup runs once, when this method is called. The returned delegate builds a
        // new FrmPersonWorksheet on every invocation, using those captured values, so later
        // changes to the person are not picked up. The tab title uses the shortened name, but the
        // form gets personName as read, which may be an empty string.
        return ($"کارت {safeName}", () => new FrmPersonWorksheet(
            DbFactory,
            personId,
            personName,
            safeMobile,
            safePhone));
    }
    
    /// <summary>
    /// This is the same lookup and shortening as the tab variant, but it runs and builds the form
    /// immediately. The form here gets the shortened name, which is never empty.
    /// </summary>
    public static FrmPersonWorksheet CreatePersonWorkSheetForm(long personId)
    {
        string personName = string.Empty;
        string? personMobile = null;
        string? personPhone = null;
        // A separate short-lived context is used for the lookup. The worksheet creates its own
        // contexts from DbFactory.
        using (var dbContext = DbFactory.CreateDbContext())
        {
            var person = dbContext.Persons
                .AsNoTracking()
                .Where(p => p.Id == personId)
                .Select(p => new { p.Name, p.MobileNumber, p.PhoneNumber })
                .FirstOrDefault();
            personName = person?.Name ?? string.Empty;
            personMobile = person?.MobileNumber;
            personPhone = person?.PhoneNumber;
        }

        var safeName = string.IsNullOrWhiteSpace(personName) ? "شخص" : personName.Trim();
        if (safeName.Length > 25)
        {
            var cut = safeName.Substring(0, 25);
            var lastSpace = cut.LastIndexOf(' ');
            if (lastSpace > 12) cut = cut.Substring(0, lastSpace);
            safeName = cut.TrimEnd() + "…";
        }

        var safeMobile = string.IsNullOrWhiteSpace(personMobile) ? null : personMobile;
        var safePhone = string.IsNullOrWhiteSpace(personPhone) ? null : personPhone;

        return new FrmPersonWorksheet(DbFactory, personId, safeName, safeMobile, safePhone);
    }

    /// <summary>
    /// The person's profile view (FrmPersonProfileReport) of a person float account, for opening in a tab.
    /// </summary>
    public static Form CreatePersonViewFormInTab(long personFloatAccountId)
        => new Forms.Reports.Prs.FrmPersonProfileReport(DbFactory, personFloatAccountId);

    #endregion

    #region Accounting Documents Forms

    /// <summary>
    /// ایجاد فرم لیست اسناد حسابداری با تزریق وابستگی‌ها
    /// </summary>
    public static FrmAccDocList CreateAccDocListForm()
        => new FrmAccDocList(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            ServiceProvider.GetRequiredService<ICustomFieldsService>());

    #endregion

    #region Accounting Helpers Forms

    /// <summary>
    /// ایجاد فرم Accounting Helper (Add/Update)
    /// </summary>
    /// <returns>فرم Accounting Helper</returns>
    public static FrmAccHelper CreateAccountingHelperForm(AppEnums.FormMode formMode, long id)
        => new FrmAccHelper(
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingHelperService>(),
            formMode,
            id);

    /// <summary>
    /// ایجاد فرم Cost Helper (Add/Update)
    /// </summary>
    /// <returns>فرم Cost Helper</returns>
    public static FrmCostHelper CreateCostHelperForm(AppEnums.FormMode formMode, long id)
        => new FrmCostHelper(
            DbFactory,
            ServiceProvider.GetRequiredService<IAccountingHelperService>(),
            formMode,
            id);

    /// <summary>
    /// ایجاد فرم مدیریت عنوان‌های ماهیت سندها
    /// </summary>
    public static FrmDefaultFloatAccountMapping CreateFloatAccountMappingForm()
        => new FrmDefaultFloatAccountMapping(
            DbFactory,
            ServiceProvider.GetRequiredService<IDefaultFloatAccountService>());

    #endregion

    #region Account Explorer & Balance Forms

    /// <summary>
    /// ایجاد فرم گزارشگر حساب (Account Explorer) با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم گزارشگر حساب با DataGridView</returns>
    public static FrmAccountExplorer CreateAccountExplorerForm()
        => new FrmAccountExplorer(
            ServiceProvider.GetRequiredService<IDbContextFactory<DBContext>>(),
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم مانده تفصیلی حساب با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم مانده تفصیلی با DataGridView و فیلترهای تاریخ و تراز</returns>
    public static FrmFloatAccountsBalance CreateFloatAccountsBalanceForm()
        => new FrmFloatAccountsBalance(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم دفتر روزنامه ترتیبی با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم دفتر روزنامه ترتیبی</returns>
    public static FrmGeneralJournal CreateGeneralJournalForm()
        => new FrmGeneralJournal(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم گردش تفصیلی حساب با تزریق وابستگی‌ها
    /// </summary>
    /// <param name="accountId">شماره حساب تفصیلی</param>
    /// <param name="fromDate">تاریخ ابتدای بازه استعلام</param>
    /// <param name="toDate">تاریخ انتهای بازه استعلام</param>
    /// <returns>فرم گردش تفصیلی حساب</returns>
    public static FrmFloatAccountTurnover CreateFloatAccountTurnoverForm(long accountId = 0, DateTime? fromDate = null, DateTime? toDate = null)
        => new FrmFloatAccountTurnover(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            accountId,
            fromDate,
            toDate);

    /// <summary>
    /// ایجاد فرم گردش حساب با تزریق وابستگی‌ها
    /// </summary>
    /// <param name="accountId">شماره حساب</param>
    /// <param name="fromDate">تاریخ ابتدای بازه استعلام</param>
    /// <param name="toDate">تاریخ انتهای بازه استعلام</param>
    /// <returns>فرم گردش حساب</returns>
    public static FrmAccountTurnover CreateAccountTurnoverForm(long accountId = 0, DateTime? fromDate = null, DateTime? toDate = null)
        => new FrmAccountTurnover(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            accountId,
            fromDate,
            toDate);

    /// <summary>
    /// ایجاد فرم مانده حساب با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم مانده حساب</returns>
    public static FrmAccountsBalance CreateAccountsBalanceForm()
        => new FrmAccountsBalance(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم تراز آزمایشی با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم تراز آزمایشی</returns>
    public static FrmTrialBalance CreateTrialBalanceForm()
        => new FrmTrialBalance(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم گردش پروژه با تزریق وابستگی‌ها
    /// </summary>
    /// <param name="projectId">شماره پروژه</param>
    /// <returns>فرم گردش پروژه</returns>
    public static FrmProjectTurnover CreateProjectTurnoverForm(long projectId = 0)
        => new FrmProjectTurnover(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            projectId);

    /// <summary>
    /// ایجاد فرم مانده پروژه با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم مانده پروژه</returns>
    public static FrmProjectBalance CreateProjectBalanceForm()
        => new FrmProjectBalance(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم گردش دپارتمان با تزریق وابستگی‌ها
    /// </summary>
    /// <param name="departmentId">شماره دپارتمان</param>
    /// <returns>فرم گردش دپارتمان</returns>
    public static FrmDepartmentTurnover CreateDepartmentTurnoverForm(long departmentId = 0)
        => new FrmDepartmentTurnover(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>(),
            departmentId);

    /// <summary>
    /// ایجاد فرم مانده دپارتمان با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم مانده دپارتمان</returns>
    public static FrmDepartmentBalance CreateDepartmentBalanceForm()
        => new FrmDepartmentBalance(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم صورت سود و زیان با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم صورت سود و زیان</returns>
    public static FrmIncomeStatement CreateIncomeStatementForm()
        => new FrmIncomeStatement(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    /// <summary>
    /// ایجاد فرم صورت تراز نهایی با تزریق وابستگی‌ها
    /// </summary>
    /// <returns>فرم صورت تراز نهایی</returns>
    public static FrmBalanceSheet CreateBalanceSheetForm()
        => new FrmBalanceSheet(
            DbFactory,
            ServiceProvider.GetRequiredService<IReportService>());

    #endregion

    #region Tax Module

    /// <summary>
    /// ایجاد فرم لیست صورت حساب‌های مالیاتی
    /// </summary>
    public static FrmTaxInvoiceList CreateTaxInvoiceListForm()
        => new FrmTaxInvoiceList(
            ServiceProvider.GetRequiredService<ITaxInvoiceService>(),
            ServiceProvider.GetRequiredService<ITaxService>());

    /// <summary>
    /// The economic code is passed unchanged. It is not trimmed or checked for null or blank values
    /// here.
    /// </summary>
    public static FrmInquiryPersonByEcoCode CreateInquiryPersonByEcoCodeForm(string personEconomicCode)
        => new FrmInquiryPersonByEcoCode(
            ServiceProvider.GetRequiredService<ITaxService>(),
            personEconomicCode);

    /// <summary>
    /// The memory id is passed unchanged, with no trimming or null check at this point.
    /// </summary>
    public static FrmInquiryMemoryIdInfo CreateFrmInquiryMemoryIdInfoForm(string memoryId)
        => new FrmInquiryMemoryIdInfo(
            ServiceProvider.GetRequiredService<ITaxService>(),
            memoryId);
    #endregion

    #region Modal dialogs

    /// <summary>
    /// Shows the picker made by create as a modal dialog; the result is completed only when the dialog
    /// closes with OK and the picker holds a selection.
    /// </summary>
    public static PickerResult<T> OpenPickerModal<T>(Func<Form> create, IWin32Window? owner)
    {
        using var form = create();
        var dialogResult = owner == null ? form.ShowDialog() : form.ShowDialog(owner);
        if (dialogResult == DialogResult.OK && form is IPickerForm<T> picker && picker.HasSelection)
            return new PickerResult<T> { Completed = true, Entity = picker.SelectedEntity };
        return new PickerResult<T>();
    }

    public static Task<PickerResult<T>> OpenPickerModalAsync<T>(Func<Form> create, IWin32Window? owner)
        => Task.FromResult(OpenPickerModal<T>(create, owner));

    /// <summary>Shows the form as a modal dialog and returns how it was closed.</summary>
    public static Task<DialogResult> OpenModalAsync(Form form, IWin32Window? owner)
    {
        using (form)
            return Task.FromResult(owner == null ? form.ShowDialog() : form.ShowDialog(owner));
    }

    #endregion

    #region Extension Methods

    /// <summary>
    /// نمایش فرم جدید و بستن فرم فعلی
    /// استفاده در Navigation بین فرم‌ها
    /// </summary>
    public static void ShowAndClose(this Form newForm, Form currentForm)
    {
        // The new form is shown before the current one is closed. If currentForm is the form
        // passed to Application.Run, closing it ends the message loop and newForm goes with it.
        newForm.Show();
        // Close runs the current form's closing handlers. If one cancels the close, both forms
        // stay open.
        currentForm.Close();
    }

    #endregion

}
