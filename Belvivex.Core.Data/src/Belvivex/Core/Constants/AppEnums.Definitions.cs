/*
 * Defines the program's fixed value sets as enums nested in one static class, together with two
 * small static classes of string constants. Most members carry Code, Name and Description
 * attributes, so each value has a stable Latin code and Persian display text next to its number. A
 * few enums add attributes that point to another enum or to a table: IsRealDebt/IsRealCredit on
 * check types, OperationType on invoice types, OperationNature on stock operations, and TableName
 * on entity types. Most members have explicit numbers. Changing an explicit number changes which
 * member an existing integer maps to, while reordering lines alone changes nothing. Enums without
 * explicit numbers take their position from 0, so for those the order of declaration is the value.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Belvivex.Core.Constants;

/// <summary>
/// شمارشگرهای برنامه - AppEnums
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
public static class AppEnums
{
    /// <summary>
    /// Levels of the chart of accounts, numbered 1 to 10 from the top group down to the seventh
    /// detail level. Each level is one more than its parent, so comparing two values tells which
    /// level is deeper. For example, Detail1 (4) is greater than SubAccount (3).
    /// </summary>
    public enum AccountLevel
    {
        [Code("GroupAccount")] [Name("گروه حساب")] [Description("گروه حساب")] GroupAccount = 1,
        [Code("MainAccount")] [Name("حساب کل")] [Description("حساب کل")] MainAccount = 2,
        [Code("SubAccount")] [Name("حساب معین")] [Description("حساب معین")] SubAccount = 3,
        [Code("Detail1")] [Name("تفصیلی ۱")] [Description("تفصیلی ۱")] Detail1 = 4,
        [Code("Detail2")] [Name("تفصیلی ۲")] [Description("تفصیلی ۲")] Detail2 = 5,
        [Code("Detail3")] [Name("تفصیلی ۳")] [Description("تفصیلی ۳")] Detail3 = 6,
        [Code("Detail4")] [Name("تفصیلی ۴")] [Description("تفصیلی ۴")] Detail4 = 7,
        [Code("Detail5")] [Name("تفصیلی ۵")] [Description("تفصیلی ۵")] Detail5 = 8,
        [Code("Detail6")] [Name("تفصیلی ۶")] [Description("تفصیلی ۶")] Detail6 = 9,
        [Code("Detail7")] [Name("تفصیلی ۷")] [Description("تفصیلی ۷")] Detail7 = 10,
    }

    /// <summary>
    /// NotDefined is 0, which makes it default(AccountSide). A field that is never assigned
    /// therefore reads as NotDefined rather than Debit. VatSide below uses the same 0/1/2
    /// numbering.
    /// </summary>
    public enum AccountSide
    {
        [Code("NotDefined")] [Name("تعیین نشده")] [Description("تعیین نشده")] NotDefined = 0,
        [Code("Debit")] [Name("بدهکار")] [Description("بدهکار")] Debit = 1,
        [Code("Credit")] [Name("بستانکار")] [Description("بستانکار")] Credit = 2,
    }

    /// <summary>
    /// There is no member for 0, so default(BalanceSheetType) matches no named value and
    /// Enum.IsDefined returns false for it. Callers must assign Asset, Liability or Equity
    /// explicitly.
    /// </summary>
    public enum BalanceSheetType
    {
        [Code("Asset")] [Name("دارایی")] [Description("دارایی")] Asset = 1,
        [Code("Liability")] [Name("بدهی")] [Description("بدهی")] Liability = 2,
        [Code("Equity")] [Name("حقوق صاحبان سهام")] [Description("حقوق صاحبان سهام")] Equity = 3,
    }

    /// <summary>
    /// The underlying type is long, like most enums here, so a 64-bit number converts to it with a
    /// plain cast and no narrowing.
    /// </summary>
    public enum CheckFormat : long
    {
        [Code("Paper")] [Name("چک کاغذی")] [Description("چک\u200Cهای فیزیکی و کاغذی - قابل ارائه به بانک")] Paper = 1,
        [Code("Electronic")] [Name("چک الکترونیک")] [Description("چک\u200Cهای الکترونیکی و دیجیتال - تسویه الکترونیک")] Electronic = 2,
    }

    /// <summary>
    /// Lifecycle states of an issued check, starting at 1. As with BalanceSheetType, 0 is not a
    /// named value.
    /// </summary>
    public enum CheckPayStatusEnum : long
    {
        [Code("Issued")] [Name("صادر شده")] [Description("صدور چک در وجه طرف حساب")] Issued = 1,
        [Code("Passed")] [Name("پاس شده")] [Description("چک پرداختی پاس شده")] Passed = 2,
        [Code("Returned")] [Name("برگشت خورده")] [Description("چک پرداختی پاس نشده (برگشت خورده)")] Returned = 3,
        [Code("Voided")] [Name("ابطال شده")] [Description("چک پرداختی ابطال شده")] Voided = 4,
    }

    /// <summary>
    /// Kept apart from CheckRecStatusEnum. A received check has a registration state and a handling
    /// state at the same time. Pending is 0, so a new value defaults to not yet registered.
    /// </summary>
    public enum CheckRecRegistrationStatusEnum : long
    {
        [Code("Pending")] [Name("منتظر ثبت")] [Description("چک دریافتی در سیستم ثبت نهایی نشده است")] Pending = 0,
        [Code("Registered")] [Name("ثبت شده")] [Description("چک دریافتی در سیستم ثبت نهایی شده است")] Registered = 1,
    }

    /// <summary>
    /// Handling states of a received check, numbered 1 to 8. Each state matches a CheckRec document
    /// kind in SystemDocType at exactly ten higher. For example, BankDeposited (4) pairs with
    /// CheckRecBankDeposited (14).
    /// </summary>
    public enum CheckRecStatusEnum : long
    {
        [Code("Received")] [Name("دریافت شده")] [Description("چک دریافتی - دریافت شده، هنوز اقدامی نشده")] Received = 1,
        /// <summary>
        /// Manual and bank outcomes are separate pairs: ManualCollected/ManualReturned (2, 3) and
        /// BankCollected/BankReturned (5, 6). Only BankDeposited (4) comes before the bank pair.
        /// </summary>
        [Code("ManualCollected")] [Name("وصول دستی")] [Description("چک دریافتی وصول شده")] ManualCollected = 2,
        [Code("ManualReturned")] [Name("برگشت دستی")] [Description("چک دریافتی برگشتی")] ManualReturned = 3,
        [Code("BankDeposited")] [Name("به حساب خوابانده شده")] [Description("چک دریافتی به حساب خوابانده شده")] BankDeposited = 4,
        [Code("BankCollected")] [Name("وصول در حساب بانکی")] [Description("وصول چک دریافتی در حساب بانکی")] BankCollected = 5,
        [Code("BankReturned")] [Name("برگشت در حساب بانکی")] [Description("برگشت چک دریافتی در حساب بانکی")] BankReturned = 6,
        [Code("Spent")] [Name("خرج شده")] [Description("چک به دیگری داده شده - انتقال تعهد")] Spent = 7,
        [Code("SpentReturned")] [Name("خرج شده برگشتی")] [Description("برگشت چک داده شده به دیگران")] SpentReturned = 8,
    }

    /// <summary>
    /// نوع چک (عادی، تضمین، ضمانت‌نامه بانکی)
    /// </summary>
    public enum CheckType : long
    {
        /// <summary>
        /// Normal is the only check type whose IsRealDebt and IsRealCredit attributes are true.
        /// Code that reads these flags treats Guarantee and BankGuarantee, where both are false, as
        /// pledges rather than real debts or claims.
        /// </summary>
        [Code("Normal")]
        [Name("چک عادی")]
        [Description("بدهی/طلب قطعی - در محاسبات مالی لحاظ می\u200Cشود")]
        [IsRealDebt(true)]
        [IsRealCredit(true)]
        Normal = 1,

        /// <summary>
        /// Both flags are false here. A guarantee check differs from a normal check only in these
        /// attribute values and its texts, not in any other member.
        /// </summary>
        [Code("Guarantee")]
        [Name("چک تضمین")]
        [Description("تعهد/وثیقه - بدهی/طلب واقعی نیست")]
        [IsRealDebt(false)]
        [IsRealCredit(false)]
        Guarantee = 2,

        [Code("BankGuarantee")]
        [Name("ضمانت\u200Cنامه بانکی")]
        [Description("تعهد بانکی/وثیقه بانکی - بدهی/طلب واقعی نیست")]
        [IsRealDebt(false)]
        [IsRealCredit(false)]
        BankGuarantee = 3
    }

    /// <summary>
    /// Methods for valuing issued stock, starting at 1. Manual is the last value, 5.
    /// </summary>
    public enum CostPriceCalculationMethod : long
    {
        [Code("WeightedAverage")] [Name("میانگین وزنی")] [Description("میانگین وزنی")] WeightedAverage = 1,
        [Code("FIFO")] [Name("FIFO (اول صادره از اول وارده)")] [Description("FIFO (اول صادره از اول وارده)")] FIFO = 2,
        [Code("LIFO")] [Name("LIFO (آخر صادره از آخر وارده)")] [Description("LIFO (آخر صادره از آخر وارده)")] LIFO = 3,
        [Code("SpecificIdentification")] [Name("شناسایی ویژه")] [Description("شناسایی ویژه")] SpecificIdentification = 4,
        [Code("Manual")] [Name("دستی (ثبت دستی)")] [Description("دستی (ثبت دستی)")] Manual = 5,
    }

    /// <summary>
    /// NotSet is 1, not 0. An uninitialized field holds 0 and does not equal NotSet.
    /// </summary>
    public enum CreditControlType : long
    {
        /// <summary>
        /// Warning (2) and Block (3) escalate in that order, so a value greater than Warning means
        /// the operation is stopped.
        /// </summary>
        [Code("NotSet")] [Name("تعیین نشده")] [Description("کنترل اعتبار مشتری تعیین نشده")] NotSet = 1,
        [Code("Warning")] [Name("هشدار اتمام اعتبار")] [Description("هشدار اتمام اعتبار مشتری")] Warning = 2,
        [Code("Block")] [Name("جلوگیری از انجام عملیات")] [Description("جلوگیری از انجام عملیات به دلیل اتمام اعتبار")] Block = 3,
    }

    /// <summary>Where a settings message box is placed.</summary>
    public enum MessagePosition
    {
        /// <summary>
        /// Both positions carry the same three kinds of attributes as the other enums, so they can
        /// fill the same kind of picker.
        /// </summary>
        [Code("CenterParent")] [Name("وسط فرم")] [Description("وسط فرم")] CenterParent = 1,
        [Code("CenterScreen")] [Name("وسط صفحه")] [Description("وسط صفحه")] CenterScreen = 2,
    }

    /// <summary>Category column of a Settings row (stored by name).</summary>
    public enum SettingCategories
    {
        /// <summary>
        /// The existing note says the category is stored by name. Renaming a member here changes
        /// the text it is written as, and a name written before the rename would no longer match
        /// any member.
        /// </summary>
        [Code("Default")] [Name("پیش‌فرض")] [Description("پیش‌فرض")] Default = 1,
        [Code("Invoicing")] [Name("فاکتور")] [Description("فاکتور")] Invoicing = 2,
        [Code("Item")] [Name("کالا")] [Description("کالا")] Item = 3,
        [Code("Finance")] [Name("مالی")] [Description("مالی")] Finance = 4,
    }

    /// <summary>
    /// The underlying type is int (no long base type), unlike most neighbouring enums.
    /// </summary>
    public enum CurrencyType
    {
        [Code("Rial")] [Name("ریال")] [Description("ریال")] Rial = 1,
        [Code("Toman")] [Name("تومان")] [Description("تومان")] Toman = 2,
        [Code("IQD")] [Name("دینار عراق")] [Description("دینار عراق")] IQD = 3,
    }

    /// <summary>
    /// The levels are sequential numbers, not bit flags. Read | Write gives 3, which is Delete, so
    /// combining levels with | yields another single level rather than a set. None is 0 and is the
    /// default.
    /// </summary>
    public enum DataAccessType : long
    {
        [Code("None")] [Name("بدون دسترسی")] [Description("بدون دسترسی")] None = 0,
        [Code("Read")] [Name("خواندن")] [Description("خواندن")] Read = 1,
        [Code("Write")] [Name("نوشتن")] [Description("نوشتن")] Write = 2,
        [Code("Delete")] [Name("حذف")] [Description("حذف")] Delete = 3,
        [Code("Full")] [Name("دسترسی کامل")] [Description("دسترسی کامل")] Full = 4,
    }

    /// <summary>
    /// These members carry only Description, with no Code or Name attribute. None (0) means no time
    /// grouping and is the default.
    /// </summary>
    public enum DatePeriodType : long
    {
        [Description("بدون گروه\u200Cبندی زمانی")] None = 0,
        [Description("ماهیانه")] Month = 1,
        [Description("فصلی")] Season = 2,
        [Description("سالیانه")] Year = 3,
    }

    /// <summary>
    /// نوع موجودیت
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Each entity has a TableName attribute whose text equals both its Code and the member
        /// name. For example, CheckRecDetails maps to the table text "CheckRecDetails".
        /// </summary>
        [Code("AccDocs")] [Name("اسناد حسابداری")] [Description("اسناد حسابداری")] [TableName("AccDocs")] AccDocs = 1,
        [Code("AccHelperDocs")] [Name("اسناد سندیار")] [Description("اسناد سندیار")] [TableName("AccHelperDocs")] AccHelperDocs = 2,
        [Code("Orders")] [Name("سفارشات فروش")] [Description("سفارشات فروش")] [TableName("Orders")] Orders = 3,
        [Code("Invoices")] [Name("فاکتورها")] [Description("فاکتورها")] [TableName("Invoices")] Invoices = 4,
        [Code("StockDocs")] [Name("اسناد انبار")] [Description("اسناد انبار")] [TableName("StockDocs")] StockDocs = 5,
        [Code("InventoryShifts")] [Name("جابجایی کالا بین انبارها")] [Description("جابجایی کالا بین انبارها")] [TableName("InventoryShifts")] InventoryShifts = 6,
        [Code("InventoryCounts")] [Name("انبارگردانی")] [Description("انبارگردانی")] [TableName("InventoryCounts")] InventoryCounts = 7,
        [Code("CheckPays")] [Name("چک\u200Cهای پرداختی")] [Description("چک\u200Cهای پرداختی")] [TableName("CheckPays")] CheckPays = 8,
        [Code("CheckPayDetails")] [Name("جزئیات چک\u200Cهای پرداختی")] [Description("جزئیات چک\u200Cهای پرداختی")] [TableName("CheckPayDetails")] CheckPayDetails = 9,
        [Code("CheckRecs")] [Name("چک\u200Cهای دریافتی")] [Description("چک\u200Cهای دریافتی")] [TableName("CheckRecs")] CheckRecs = 10,
        [Code("CheckRecDetails")] [Name("جزئیات چک\u200Cهای دریافتی")] [Description("جزئیات چک\u200Cهای دریافتی")] [TableName("CheckRecDetails")] CheckRecDetails = 11,
        /// <summary>
        /// InvoiceSettlements (12) is the last and highest entity value.
        /// </summary>
        [Code("InvoiceSettlements")] [Name("تسویه فاکتور فروش")] [Description("تسویه فاکتور فروش")] [TableName("InvoiceSettlements")] InvoiceSettlements = 12,
    }

    /// <summary>
    /// Every Code equals its member name, which means nameof(member) and the Code attribute give
    /// the same text. The codes read like property names of the same spelling.
    /// </summary>
    public enum FloatAccountField
    {
        [Code("PayeeFloatAccountId")] [Name("حساب شناور دریافت\u200Cکننده")] [Description("حساب شناور دریافت\u200Cکننده")] PayeeFloatAccountId = 1,
        [Code("PayerFloatAccountId")] [Name("حساب شناور پرداخت\u200Cکننده")] [Description("حساب شناور پرداخت\u200Cکننده")] PayerFloatAccountId = 2,
        [Code("CustomerFloatAccountId")] [Name("حساب شناور مشتری")] [Description("حساب شناور مشتری")] CustomerFloatAccountId = 3,
        [Code("VendorFloatAccountId")] [Name("حساب شناور تأمین\u200Cکننده")] [Description("حساب شناور تأمین\u200Cکننده")] VendorFloatAccountId = 4,
        [Code("VatFloatAccountId")] [Name("حساب شناور مالیات بر ارزش افزوده")] [Description("حساب شناور مالیات بر ارزش افزوده")] VatFloatAccountId = 5,
        [Code("IssuerFloatAccountId")] [Name("حساب شناور صادرکننده")] [Description("حساب شناور صادرکننده")] IssuerFloatAccountId = 6,
        [Code("SpentToFloatAccountId")] [Name("حساب شناور گیرنده چک خرج شده")] [Description("حساب شناور گیرنده چک خرج شده")] SpentToFloatAccountId = 7,
        [Code("CashDeskFloatAccountId")] [Name("حساب شناور صندوق")] [Description("حساب شناور صندوق")] CashDeskFloatAccountId = 8,
        [Code("BankFloatAccountId")] [Name("حساب شناور بانک")] [Description("حساب شناور بانک")] BankFloatAccountId = 9,
        [Code("PersonFloatAccountId")] [Name("حساب شناور اشخاص")] [Description("حساب شناور اشخاص")] PersonFloatAccountId = 10,
        [Code("ProductFloatAccountId")] [Name("حساب شناور محصول")] [Description("حساب شناور محصول")] ProductFloatAccountId = 11,
        /// <summary>
        /// The Destination (12–14) and Source (15–17) members come in bank, cash and person triples
        /// in the same order. Source is Destination + 3 for each kind: for example
        /// DestinationCashFloatAccountId 13 and SourceCashFloatAccountId 16.
        /// </summary>
        [Code("DestinationBankFloatAccountId")] [Name("حساب شناور بانک مقصد")][Description("حساب شناور بانک مقصد")] DestinationBankFloatAccountId = 12,
        [Code("DestinationCashFloatAccountId")] [Name("حساب شناور صندوق مقصد")][Description("حساب شناور صندوق مقصد")] DestinationCashFloatAccountId = 13,
        [Code("DestinationPersonFloatAccountId")] [Name("حساب شناور شخص مقصد")][Description("حساب شناور شخص مقصد")] DestinationPersonFloatAccountId = 14,
        [Code("SourceBankFloatAccountId")] [Name("حساب شناور بانک مبدأ")][Description("حساب شناور بانک مبدأ")] SourceBankFloatAccountId = 15,
        [Code("SourceCashFloatAccountId")] [Name("حساب شناور صندوق مبدأ")][Description("حساب شناور صندوق مبدأ")] SourceCashFloatAccountId = 16,
        [Code("SourcePersonFloatAccountId")] [Name("حساب شناور شخص مبدأ")][Description("حساب شناور شخص مبدأ")] SourcePersonFloatAccountId = 17,
        [Code("EmployeeFloatAccountId")] [Name("حساب شناور کارمند")] [Description("حساب شناور کارمند")] EmployeeFloatAccountId = 18,
        [Code("ContractorFloatAccountId")] [Name("حساب شناور پیمانکار")] [Description("حساب شناور پیمانکار")] ContractorFloatAccountId = 19,
        [Code("PettyCashFloatAccountId")] [Name("حساب شناور تنخواه")] [Description("حساب شناور تنخواه")] PettyCashFloatAccountId = 20,
    }

    /// <summary>
    /// نوع گره اصلی حساب‌های شناور
    /// </summary>
    public enum FloatAccountRootType : long
    {
        /// <summary>
        /// There are nine root groups, 1 to 9. FloatAccountType below lays out its values in the
        /// same root order.
        /// </summary>
        [Code("Persons")] [Name("اشخاص")] [Description("اشخاص")] Persons = 1,
        [Code("Goods")] [Name("کالا و موجودی")] [Description("کالا و موجودی")] Goods = 2,
        [Code("Services")] [Name("خدمات")] [Description("خدمات")] Services = 3,
        [Code("Banks")] [Name("بانک\u200Cها")] [Description("بانک\u200Cها")] Banks = 4,
        [Code("CashDesks")] [Name("صندوق\u200Cها")] [Description("صندوق\u200Cها")] CashDesks = 5,
        [Code("Taxes")] [Name("نهادهای مالیاتی")] [Description("نهادهای مالیاتی")] Taxes = 6,
        [Code("Shareholders")] [Name("سهامداران")] [Description("سهامداران")] Shareholders = 7,
        [Code("FixedAssets")] [Name("دارایی\u200Cهای ثابت")] [Description("دارایی\u200Cهای ثابت")] FixedAssets = 8,
        [Code("Others")] [Name("سایر")] [Description("سایر")] Others = 9,
    }

    /// <summary>
    /// Member values run 10 to 46 with no gaps. Each root takes one contiguous range: Persons
    /// 10–16, Goods 17–20, Services 21–25, Banks 26–30, CashDesks 31–34, Taxes 35–37, Shareholders
    /// 38–40, FixedAssets 41–45, Others 46. No attribute ties a member to its root; only these
    /// ranges and the comments do. Adding a member inside a group would need the following numbers
    /// to move.
    /// </summary>
    public enum FloatAccountType : long
    {
        // Root 1: Persons - اشخاص
        [Description("مشتریان")] Customers = 10,
        [Description("تأمین کنندگان")] Suppliers = 11,
        [Description("کارمندان")] Employees = 12,
        [Description("شرکت\u200Cهای بیمه")] InsuranceCompanies = 13,
        [Description("کارگزاران بورسی")] StockBrokers = 14,
        [Description("اشخاص وابسته")] AffiliatedPersons = 15,
        [Description("سایر اشخاص")] OtherPersons = 16,

        // Root 2: Goods - کالا و موجودی
        [Description("کالای قابل فروش")] SalableGoods = 17,
        /// <summary>
        /// Goods types take 17 to 20, right after OtherPersons (16), which closes the Persons
        /// range.
        /// </summary>
        [Description("کالای نیمه ساخته")] SemiFinishedGoods = 18,
        [Description("مواد اولیه")] RawMaterials = 19,
        [Description("اقلام تبلیغاتی")] PromotionalItems = 20,

        // Root 3: Services - خدمات
        [Description("مشاوره")] Consulting = 21,
        [Description("فنی و مهندسی")] Engineering = 22,
        [Description("آموزشی و فناوری")] Educational = 23,
        [Description("پشتیبانی و عملیاتی")] Support = 24,
        [Description("سایر خدمات")] OtherServices = 25,

        // Root 4: Banks - بانک‌ها
        [Description("جاری ریالی")] BankCurrentRial = 26,
        /// <summary>
        /// Bank types: the Rial kinds are 26–28 and the foreign-currency kinds are 29–30.
        /// </summary>
        [Description("پس\u200Cانداز ریالی")] BankSavingRial = 27,
        [Description("سرمایه\u200Cگذاری کوتاه\u200Cمدت ریالی")] BankInvestmentRial = 28,
        [Description("جاری ارزی")] BankCurrentForeign = 29,
        [Description("پس انداز ارزی")] BankSavingForeign = 30,

        // Root 5: CashDesks - صندوق‌ها
        [Description("صندوق اصلی")] CashFundMain = 31,
        [Description("صندوق تنخواه")] CashFundPetty = 32,
        [Description("صندوق فروشگاهی")] CashFundStore = 33,
        [Description("صندوق ارزی")] CashFundForeign = 34,

        // Root 6: Taxes - نهادهای مالیاتی
        [Description("مالیات ارزش افزوده")] TaxVAT = 35,
        /// <summary>
        /// The three tax bodies take 35 to 37. The VAT member is the first of them.
        /// </summary>
        [Description("مالیات عملکرد")] TaxPerformance = 36,
        [Description("مالیات تکلیفی")] TaxWithholding = 37,

        // Root 7: Shareholders - سهامداران
        [Description("سهامداران عمده")] MajorShareholders = 38,
        [Description("سهامداران جزء")] MinorShareholders = 39,
        [Description("سرمایه\u200Cگذاران خارجی")] ForeignInvestors = 40,

        // Root 8: FixedAssets - دارایی‌های ثابت
        [Description("زمین")] FixedAssetLand = 41,
        /// <summary>
        /// The fixed-asset kinds fill 41 to 45. OtherGeneral (46), the only member of the Others
        /// root, follows them.
        /// </summary>
        [Description("ساختمان")] FixedAssetBuilding = 42,
        [Description("ماشین آلات")] FixedAssetMachinery = 43,
        [Description("وسایل نقلیه")] FixedAssetVehicles = 44,
        [Description("اثاثیه")] FixedAssetFurniture = 45,

        // Root 9: Others - سایر
        [Description("عمومی")] OtherGeneral = 46,
    }

    public enum FormMode
    {
        /// <summary>
        /// New is 1, so default(FormMode) (0) is none of New, Edit or View.
        /// </summary>
        [Code("New")] [Name("جدید")] [Description("جدید")] New = 1,
        [Code("Edit")] [Name("ویرایش")] [Description("ویرایش")] Edit = 2,
        [Code("View")] [Name("مشاهده")] [Description("مشاهده")] View = 3,
    }

    public enum Gender : long
    {
        /// <summary>
        /// The base type is long, and 0 is not a named gender.
        /// </summary>
        [Code("Male")] [Name("آقا")] [Description("جنسیت آقا")] Male = 1,
        [Code("Female")] [Name("خانم")] [Description("جنسیت خانم")] Female = 2,
    }

    public enum IncomeStatementType
    {
        /// <summary>
        /// The three income-statement sections start at 1. They sit beside BalanceSheetType, which
        /// also starts at 1.
        /// </summary>
        [Code("Revenue")] [Name("درآمد")] [Description("درآمد")] Revenue = 1,
        [Code("CostOfSales")] [Name("بهای تمام شده")] [Description("بهای تمام شده")] CostOfSales = 2,
        [Code("Expense")] [Name("هزینه")] [Description("هزینه")] Expense = 3,
    }

    public enum InvoiceOperationType : long
    {
        /// <summary>
        /// InvoiceType refers to these two values through its OperationType attribute.
        /// </summary>
        [Code("Normal")] [Name("عادی")] [Description("عملیات عادی فاکتور")] Normal = 1,
        [Code("Return")] [Name("برگشتی")] [Description("عملیات برگشتی فاکتور")] Return = 2,
    }

    public enum InvoiceSettlementStatus : long
    {
        /// <summary>
        /// Settlement progresses in rising numbers: Pending 1, PartiallySettled 2, FullySettled 3.
        /// </summary>
        [Code("Pending")] [Name("در انتظار تسویه")] [Description("در انتظار تسویه")] Pending = 1,
        [Code("PartiallySettled")] [Name("تسویه ناقص")] [Description("تسویه ناقص")] PartiallySettled = 2,
        [Code("FullySettled")] [Name("تسویه کامل")] [Description("تسویه کامل")] FullySettled = 3,
    }

    public enum InvoiceSettlementType : long
    {
        [Code("CashReceipt")] [Name("پرداخت نقدی")] [Description("پرداخت نقدی")] CashReceipt = 1,
        [Code("BankReceipt")] [Name("واریز به حساب")] [Description("واریز به حساب")] BankReceipt = 2,
        [Code("PosMachine")] [Name("پوز بانکی")] [Description("پوز بانکی")] PosMachine = 3,
        [Code("CheckReceipt")] [Name("دریافت چک")] [Description("دریافت چک")] CheckReceipt = 4,
        /// <summary>
        /// TaxMaturityCalculation's description marks it as a suggested maturity-calculation row,
        /// not a payment method like 1–4.
        /// </summary>
        [Code("TaxMaturityCalculation")] [Name("محاسبه سررسید")] [Description("ردیف محاسبه سررسید (پیشنهادی)")] TaxMaturityCalculation = 5,
        /// <summary>
        /// CashInvoice carries only a Code attribute, so a Name or Description lookup on it finds
        /// no attribute.
        /// </summary>
        [Code("CashInvoice")] CashInvoice = 6,
        [Code("Receipt")] [Name("دریافت")] [Description("دریافت وجه فاکتور از طرف حساب")] Receipt = 7,
        [Code("Payment")] [Name("پرداخت")] [Description("پرداخت وجه فاکتور به طرف حساب")] Payment = 8,
        [Code("AdjustmentDebit")] [Name("تعدیل بدهکار")] [Description("تعدیل بدهکار فاکتور")] AdjustmentDebit = 9,
        [Code("Transfer")] [Name("انتقال")] [Description("انتقال مانده فاکتور")] Transfer = 10,
        [Code("RemainingAccounts")] [Name("مانده حساب")] [Description("تسویه از مانده حساب")] RemainingAccounts = 11,
        [Code("Refund")] [Name("استرداد")] [Description("استرداد وجه فاکتور")] Refund = 12,
        [Code("Discount")] [Name("تخفیف")] [Description("تخفیف تسویه فاکتور")] Discount = 13,
        /// <summary>
        /// IncalculableMaturity, like CashInvoice, has a Code but no Name or Description attribute.
        /// </summary>
        [Code("IncalculableMaturity")] IncalculableMaturity = 14,
    }

    /// <summary>
    /// نوع فاکتور
    /// </summary>
    public enum InvoiceType : long
    {
        /// <summary>
        /// The OperationType attribute links each invoice kind to InvoiceOperationType. Sale and
        /// Purchase are Normal; SaleReturn and PurchaseReturn are Return. The return kinds sit two
        /// above their forward kinds: Sale 1 and SaleReturn 3, Purchase 2 and PurchaseReturn 4.
        /// </summary>
        [Code("Sale")] [Name("فاکتور فروش")] [OperationType(InvoiceOperationType.Normal)] [Description("فاکتور فروش به مشتریان")] Sale = 1,
        [Code("Purchase")] [Name("فاکتور خرید")] [OperationType(InvoiceOperationType.Normal)] [Description("فاکتور خرید از تامین\u200Cکنندگان")] Purchase = 2,
        [Code("SaleReturn")] [Name("برگشت از فروش")] [OperationType(InvoiceOperationType.Return)] [Description("فاکتور برگشت از فروش از مشتری")] SaleReturn = 3,
        [Code("PurchaseReturn")] [Name("برگشت از خرید")] [OperationType(InvoiceOperationType.Return)] [Description("فاکتور برگشت از خرید به تامین\u200Cکننده")] PurchaseReturn = 4,
    }

    /// <summary>
    /// The base type is byte, so the values must fit 0 to 255.
    /// </summary>
    public enum NoteTypeEnum : byte
    {
        [Code("Normal")] [Name("عمومی")] [Description("عمومی")] Normal = 0,
        [Code("CalendarEvent")] [Name("مناسبت تقویمی")] [Description("مناسبت تقویمی")] CalendarEvent = 1,
        [Code("Appointment")] [Name("اداری")] [Description("اداری")] Appointment = 2,
        [Code("CheckPay")] [Name("مالی")] [Description("مالی")] CheckPay = 3,
        /// <summary>
        /// _all is 255, the largest byte value, far from the real note types 0–3. Its Name is the
        /// word for all, which marks it as a choice for all types rather than a type of note.
        /// </summary>
        [Code("_all")] [Name("همه")] [Description("همه")] _all = 255,
    }

    public enum OrderMaturityDetailStatus
    {
        /// <summary>
        /// Order-maturity statuses in rising order, 1 to 3.
        /// </summary>
        [Code("Suggested")] [Name("پیشنهادی")] [Description("پیشنهادی")] Suggested = 1,
        [Code("Negotiated")] [Name("مذاکره شده")] [Description("مذاکره شده")] Negotiated = 2,
        [Code("Revised")] [Name("بازبینی شده")] [Description("بازبینی شده")] Revised = 3,
    }

    public enum PersianMonth : long
    {
        /// <summary>
        /// The identifiers are the Persian month names, with Latin spellings in Code. Each value
        /// equals the month number, 1 to 12, so casting a month number gives the month directly.
        /// </summary>
        [Code("Farvardin")] [Name("فروردین")] [Description("فروردین")] فروردین = 1,
        [Code("Ordibehesht")] [Name("اردیبهشت")] [Description("اردیبهشت")] اردیبهشت = 2,
        [Code("Khordad")] [Name("خرداد")] [Description("خرداد")] خرداد = 3,
        [Code("Tir")] [Name("تیر")] [Description("تیر")] تیر = 4,
        [Code("Mordad")] [Name("مرداد")] [Description("مرداد")] مرداد = 5,
        [Code("Shahrivar")] [Name("شهریور")] [Description("شهریور")] شهریور = 6,
        [Code("Mehr")] [Name("مهر")] [Description("مهر")] مهر = 7,
        [Code("Aban")] [Name("آبان")] [Description("آبان")] آبان = 8,
        [Code("Azar")] [Name("آذر")] [Description("آذر")] آذر = 9,
        [Code("Dey")] [Name("دی")] [Description("دی")] دی = 10,
        [Code("Bahman")] [Name("بهمن")] [Description("بهمن")] بهمن = 11,
        [Code("Esfand")] [Name("اسفند")] [Description("اسفند")] اسفند = 12,
    }

    public enum ProductType : long
    {
        /// <summary>
        /// Goods 1 and Services 2, with a long base type like most enums here.
        /// </summary>
        [Code("Goods")] [Name("کالا")] [Description("نوع کالا")] Goods = 1,
        [Code("Services")] [Name("خدمات")] [Description("نوع خدمات")] Services = 2,
    }

    public enum RecordStatus : long
    {
        /// <summary>
        /// Uncertain 1, Certain 2 and Canceled 3. No member is 0.
        /// </summary>
        [Code("Uncertain")] [Name("غیر قطعی")] [Description("وضعیت غیرقطعی رکورد")] Uncertain = 1,
        [Code("Certain")] [Name("قطعی")] [Description("وضعیت قطعی رکورد")] Certain = 2,
        [Code("Canceled")] [Name("لغو شده")] [Description("وضعیت لغو شده رکورد")] Canceled = 3,
    }

    public enum RowType
    {
        /// <summary>
        /// This enum uses DataAnnotations' Display(Name = …) instead of the Name attribute the
        /// other enums use, which is why that namespace is imported. Normal is 0 and is the default
        /// row type.
        /// </summary>
        [Display(Name = "عادی")] [Description("عادی")] Normal = 0,
        [Display(Name = "جمع")] [Description("جمع")] Summary = 1,
        [Display(Name = "جداکننده")] [Description("جداکننده")] Separator = 2,
        [Display(Name = "مانده نهایی")] [Description("مانده نهایی")] FinalBalance = 3,
    }

    /// <summary>
    /// جریان حساب انبار (ورودی/خروجی)
    /// </summary>
    public enum StockFlowType : long
    {
        /// <summary>
        /// IN is 1 and OUT is 2, the same numbers InventoryEnum gives INPUT and OUTPUT, so a cast
        /// between the two keeps the direction.
        /// </summary>
        [Code("IN")] [Name("ورود")] [Description("ورود به انبار")] IN = 1,
        [Code("OUT")] [Name("خروج")] [Description("خروج از انبار")] OUT = 2,
    }

    /// <summary>
    /// نوع عملیات انبار
    /// </summary>
    public enum StockOpType : long
    {
        // === عملیات ورودی (IN) ===
        [Code("OpeningBalance")] [Name("موجودی اول دوره")] [Description("ثبت موجودی اول دوره")] [OperationNature(AppEnums.StockFlowType.IN)] OpeningBalance = 1,
        /// <summary>
        /// Inbound operations take 1 to 8 and outbound ones 9 to 17, each marked by its
        /// OperationNature attribute. For the shown members, a value of 8 or less is therefore IN.
        /// </summary>
        [Code("Purchase")] [Name("خرید")] [Description("خرید از تأمین\u200Cکننده")] [OperationNature(AppEnums.StockFlowType.IN)] Purchase = 2,
        [Code("SalesReturn")] [Name("برگشت از فروش")] [Description("بازگشت کالا از مشتری")] [OperationNature(AppEnums.StockFlowType.IN)] SalesReturn = 3,
        [Code("ProductionReceipt")] [Name("دریافت از تولید")] [Description("ورود کالای تولید شده")] [OperationNature(AppEnums.StockFlowType.IN)] ProductionReceipt = 4,
        [Code("LoanReturn")] [Name("برگشت امانی")] [Description("بازگشت کالای امانی")] [OperationNature(AppEnums.StockFlowType.IN)] LoanReturn = 5,
        [Code("RentReturn")] [Name("برگشت اجاره\u200Cای")] [Description("بازگشت کالای اجاره داده شده")] [OperationNature(AppEnums.StockFlowType.IN)] RentReturn = 6,
        [Code("ShiftReceipt")] [Name("دریافت از انبار دیگر")] [Description("انتقال کالا از انبار دیگر")] [OperationNature(AppEnums.StockFlowType.IN)] ShiftReceipt = 7,
        [Code("InventorySurplus")] [Name("اضافه انبارگردانی")] [Description("مازاد کشف شده در انبارگردانی")] [OperationNature(AppEnums.StockFlowType.IN)] InventorySurplus = 8,

        // === عملیات خروجی (OUT) ===
        [Code("Sales")] [Name("فروش")] [Description("فروش به مشتری")] [OperationNature(AppEnums.StockFlowType.OUT)] Sales = 9,
        /// <summary>
        /// PurchaseReturn (10) is outbound, the mirror of SalesReturn (3), which is inbound.
        /// </summary>
        [Code("PurchaseReturn")] [Name("برگشت از خرید")] [Description("بازگشت کالا به تأمین\u200Cکننده")] [OperationNature(AppEnums.StockFlowType.OUT)] PurchaseReturn = 10,
        [Code("ProductionConsumption")] [Name("مصرف تولید")] [Description("خروج مواد اولیه به تولید")] [OperationNature(AppEnums.StockFlowType.OUT)] ProductionConsumption = 11,
        [Code("LoanOut")] [Name("خروج امانی")] [Description("خروج کالا به صورت امانی")] [OperationNature(AppEnums.StockFlowType.OUT)] LoanOut = 12,
        [Code("RentOut")] [Name("اجاره کالا")] [Description("خروج کالا برای اجاره")] [OperationNature(AppEnums.StockFlowType.OUT)] RentOut = 13,
        [Code("ShiftSend")] [Name("انتقال به انبار دیگر")] [Description("ارسال کالا به انبار دیگر")] [OperationNature(AppEnums.StockFlowType.OUT)] ShiftSend = 14,
        [Code("InventoryShortage")] [Name("کسری انبارگردانی")] [Description("کمبود کشف شده در انبارگردانی")] [OperationNature(AppEnums.StockFlowType.OUT)] InventoryShortage = 15,
        /// <summary>
        /// RentShortage (16) and Wastage (17) come after InventoryShortage (15), closing the
        /// outbound range.
        /// </summary>
        [Code("RentShortage")] [Name("کسری اجاره")] [Description("کمبود ناشی از اجاره کالا")] [OperationNature(AppEnums.StockFlowType.OUT)] RentShortage = 16,
        [Code("Wastage")] [Name("ضایعات")] [Description("خروج کالای ضایعاتی")] [OperationNature(AppEnums.StockFlowType.OUT)] Wastage = 17,
    }

    public enum SystemAccountKey
    {
        /// <summary>
        /// There are no explicit numbers, so Inventory is 0 and each following key is one more.
        /// Inserting a key anywhere shifts the value of every key after it.
        /// </summary>
        [Description("موجودی کالا")] Inventory,
        [Description("پیش پرداخت مالیات")] PrepaidTax,
        [Description("حسابهای پرداختنی")] AccountsPayable,
        [Description("حسابهای دریافتنی")] AccountsReceivable,
        [Description("فروش کالا")] SalesRevenue,
        [Description("تخفیف فروش")] SalesDiscount,
        [Description("مالیات پرداختنی")] TaxPayable,
        [Description("برگشت از فروش")] SalesReturns,
        [Description("اسناد پرداختنی")] NotesPayable,
        [Description("بانک")] Bank,
        [Description("اسناد دریافتنی")] NotesReceivable,
        [Description("صندوق")] CashDesk,
        [Description("اسناد در جریان وصول")] ChecksInCollection,
        [Description("مازاد انبارگردانی")] InventorySurplus,
        [Description("کسری انبارگردانی")] InventoryShortage,
        [Description("هزینه ضایعات انبار")] InventoryWriteOff,
    }

    public enum SystemDocType
    {
        /// <summary>
        /// Implicit numbering from 0: DirectEntry 0, Opening 1, AccountsClosing 2, Closing 3, then
        /// PurchaseInvoice 4 onward. Inserting a member moves every value that follows it.
        /// </summary>
        DirectEntry, Opening, AccountsClosing, Closing,
        PurchaseInvoice, SalesInvoice, PurchaseReturnInvoice, SalesReturnInvoice,
        /// <summary>
        /// CheckPayIssued/Passed/Returned are 8, 9 and 10, seven above CheckPayStatusEnum's
        /// Issued/Passed/Returned (1–3). Voided has no document kind here.
        /// </summary>
        CheckPayIssued, CheckPayPassed, CheckPayReturned,
        /// <summary>
        /// The eight CheckRec kinds take 11 to 18, exactly ten above the matching
        /// CheckRecStatusEnum values. For example, CheckRecSpentReturned is 18 and SpentReturned is
        /// 8.
        /// </summary>
        CheckRecReceived, CheckRecManualCollected, CheckRecManualReturned,
        CheckRecBankDeposited, CheckRecBankCollected, CheckRecBankReturned,
        CheckRecSpend, CheckRecSpentReturned,
        InvoiceCashSettle, InvoiceBankSettle, InvoicePosSettle,
        InventoryCount, Wasted,
        BankReceive, CashReceive, BankPay, CashPay,
        BankExpense, CashExpense, BankToBank, BankToCash,
        CashToBank, CashToCash, PersonToPerson,
        CreatePayable, ReceivableCreate, SaleDiscount, BankInterestIncome,
        /// <summary>
        /// The stk_ members repeat StockOpType's seventeen operations in the same order, from 39 up
        /// to 55. Each is StockOpType's value plus 38: stk_OpeningBalance is 39 against
        /// OpeningBalance 1. A direct cast between the two enums therefore lands on the wrong
        /// member.
        /// </summary>
        stk_OpeningBalance, stk_Purchase, stk_SalesReturn, stk_ProductionReceipt,
        stk_LoanReturn, stk_RentReturn, stk_ShiftReceipt, stk_InventorySurplus,
        stk_Sales, stk_PurchaseReturn, stk_ProductionConsumption, stk_LoanOut,
        stk_RentOut, stk_ShiftSend, stk_InventoryShortage, stk_RentShortage, stk_Wastage,
        /// <summary>
        /// These invoice and settlement kinds follow the stock kinds, taking 56 to 61
        /// (InvoiceReceipt 56 through InvoiceSettlementRefund 61).
        /// </summary>
        InvoiceReceipt, InvoicePayment, InvoiceAdjustment,
        InvoiceSettlementReceipt, InvoiceSettlementPayment, InvoiceSettlementRefund,
        /// <summary>
        /// Document kinds the person worksheet ranks (FrmPersonWorksheet.GetDocPriority); no document
        /// type of this program carries these codes.
        /// </summary>
        Cheque, StandingCheque, Guarantee, TransactionError, Check, Warrant, Card, Rtgs,
        /// <summary>
        /// These names continue the implicit count after Cheque, which is 62, up to
        /// IndirectPayments as the last value.
        /// </summary>
        Merchant, CopTurn, CheckBankOwner, MerchantAmount, BuyMerchandise, Effect, Expense,
        CashOnDelivery, Commerce, Debt, PaymentOfSeller, LoansAndFacilities, LoanPayments, IndirectPayments,
    }

    /// <summary>
    /// نوع شخص مودی مالیاتی
    /// </summary>
    public enum TaxPayerType
    {
        /// <summary>
        /// Taxpayer kinds 1 to 4. No member is 0.
        /// </summary>
        [Code("Real")] [Name("شخص حقیقی")] [Description("شخص حقیقی")] Real = 1,
        [Code("Legal")] [Name("شخص حقوقی")] [Description("شخص حقوقی")] Legal = 2,
        [Code("CivilPartnership")] [Name("مشارکت مدنی")] [Description("مشارکت مدنی")] CivilPartnership = 3,
        [Code("ForeignNationals")] [Name("اتباع غیر ایرانی")] [Description("اتباع غیر ایرانی")] ForeignNationals = 4,
    }

    /// <summary>
    /// محل نهایی VAT در محاسبات مالی
    /// </summary>
    public enum VatSide : long
    {
        /// <summary>
        /// None (0) is the default, so an unset VAT side means no VAT. Debit and Credit repeat
        /// AccountSide's 1 and 2.
        /// </summary>
        [Description("بدون VAT")] None = 0,
        [Description("بدهکار (طلب از دولت)")] Debit = 1,
        [Description("بستانکار (بدهی به دولت)")] Credit = 2,
    }

    public enum Warehouse : long
    {
        /// <summary>
        /// Warehouse values start at 1, and 0 names no warehouse.
        /// </summary>
        [Code("MainWarehouse")] [Name("انبار مرکزی")] [Description("انبار مرکزی")] MainWarehouse = 1,
        [Code("Office")] [Name("دفتر")] [Description("دفتر")] Office = 2,
        [Code("Showroom")] [Name("ویترین")] [Description("ویترین")] Showroom = 3,
    }

    public enum WorksheetActivityType
    {
        /// <summary>
        /// The tens digit groups the kinds. Contact activities are 1–7, invoices 10–11, payments
        /// 20–21 and cheques 30–36, and Other is 99. Dividing a value by 10 gives its group:
        /// ChequeSpent 33 / 10 = 3. The gaps leave room inside each group.
        /// </summary>
        [Code("PhoneCall")] [Name("تماس تلفنی")] [Description("تماس تلفنی با مشتری")] PhoneCall = 1,
        [Code("Meeting")] [Name("قرار / جلسه")] [Description("قرار یا جلسه با مشتری")] Meeting = 2,
        [Code("Reminder")] [Name("یادآوری")] [Description("یادآوری برای پیگیری")] Reminder = 3,
        [Code("Note")] [Name("یادداشت")] [Description("یادداشت عمومی")] Note = 4,
        [Code("Sms")] [Name("پیامک")] [Description("ارسال پیامک")] Sms = 5,
        [Code("Visit")] [Name("بازدید حضوری")] [Description("بازدید حضوری از مشتری")] Visit = 6,
        [Code("Email")] [Name("ایمیل")] [Description("ارسال ایمیل")] Email = 7,
        [Code("InvoiceIssued")] [Name("صدور فاکتور")] [Description("فاکتور صادر شده")] InvoiceIssued = 10,
        [Code("InvoiceReturned")] [Name("برگشت فاکتور")] [Description("برگشت از فاکتور")] InvoiceReturned = 11,
        [Code("PaymentReceived")] [Name("دریافت وجه")] [Description("دریافت وجه (نقد/بانک)")] PaymentReceived = 20,
        [Code("PaymentPaid")] [Name("پرداخت وجه")] [Description("پرداخت وجه (نقد/بانک)")] PaymentPaid = 21,
        [Code("ChequeReceived")] [Name("دریافت چک")] [Description("چک دریافتی")] ChequeReceived = 30,
        [Code("ChequeCashed")] [Name("وصول چک")] [Description("چک وصول شده")] ChequeCashed = 31,
        [Code("ChequeReturned")] [Name("برگشت چک")] [Description("چک برگشت خورده")] ChequeReturned = 32,
        [Code("ChequeSpent")] [Name("خرج چک")] [Description("چک خرج شده به شخص دیگر")] ChequeSpent = 33,
        /// <summary>
        /// Issued cheques take 34 to 36, after the received-cheque kinds 30 to 33.
        /// </summary>
        [Code("ChequeIssued")] [Name("صدور چک پرداختی")] [Description("چک پرداختی صادر شده")] ChequeIssued = 34,
        [Code("ChequePaid")] [Name("وصول چک پرداختی")] [Description("چک پرداختی وصول شده توسط ذی\u200Cنفع")] ChequePaid = 35,
        [Code("ChequePaymentReturned")] [Name("برگشت چک پرداختی")] [Description("چک پرداختی برگشت خورده")] ChequePaymentReturned = 36,
        [Code("Other")] [Name("سایر")] [Description("سایر فعالیت\u200Cها")] Other = 99,
    }

    public enum WorksheetFilter
    {
        /// <summary>
        /// All is 0 and therefore the default filter.
        /// </summary>
        [Code("All")] [Name("همه")] [Description("نمایش همه فعالیت\u200Cها")] All = 0,
        /// <summary>
        /// Manual 1 and Automatic 2 have the same numbers as WorksheetSource, so a source value
        /// cast to this enum selects the matching filter.
        /// </summary>
        [Code("Manual")] [Name("دستی")] [Description("فقط رکوردهای ثبت\u200Cشده توسط کاربر")] Manual = 1,
        [Code("Automatic")] [Name("خودکار")] [Description("فقط رکوردهای ثبت\u200Cشده توسط سیستم")] Automatic = 2,
        [Code("PhoneCalls")] [Name("تماس\u200Cها")] [Description("تماس تلفنی، قرار، بازدید، پیامک")] PhoneCalls = 3,
        [Code("Invoices")] [Name("فاکتورها")] [Description("فاکتور صادر شده و برگشتی")] Invoices = 4,
        [Code("Cheques")] [Name("چک\u200Cها")] [Description("چک\u200Cهای دریافتی و پرداختی، وصول، برگشت و خرج چک")] Cheques = 5,
        [Code("Payments")] [Name("پرداخت\u200Cها")] [Description("دریافت و پرداخت وجه")] Payments = 6,
        [Code("Reminders")] [Name("یادآوری\u200Cها")] [Description("فقط رکوردهای دارای تاریخ یادآوری")] Reminders = 7,
    }

    public enum WorksheetSource
    {
        /// <summary>
        /// A record is either entered by the user (1) or by the system (2). There is no 0 member.
        /// </summary>
        [Code("Manual")] [Name("دستی")] [Description("ثبت شده توسط کاربر")] Manual = 1,
        [Code("Automatic")] [Name("خودکار")] [Description("ثبت شده توسط سیستم")] Automatic = 2,
    }

    // ---- Members the accounting forms and services read ----

    /// <summary>
    /// The values AccDocConfigs.SideType holds: the AccountSide codes FrmAccDocConfig stores.
    /// </summary>
    public static class ChartOfAccountSide
    {
        /// <summary>
        /// These texts equal the names and Code attributes of AccountSide.Debit and
        /// AccountSide.Credit, so AccountSide.Debit.ToString() equals ChartOfAccountSide.Debit.
        /// AccountSide.NotDefined has no constant. Because they are const, their values are copied
        /// into calling code when it is compiled.
        /// </summary>
        public const string Debit = "Debit";
        public const string Credit = "Credit";
    }

    /// <summary>
    /// Names of source-parameter fields of the document generator (read with nameof).
    /// </summary>
    public enum PropOrDtoCs
    {
        /// <summary>
        /// nameof(PropOrDtoCs.ChargeAmount) gives "ChargeAmount". Renaming the member changes that
        /// text, and the value 0 is not used by the name.
        /// </summary>
        ChargeAmount,
    }

    /// <summary>
    /// State of an accounting document as the document form's state combo lists it (index = value).
    /// </summary>
    public enum AccDocState
    {
        /// <summary>
        /// The identifiers use underscores in place of spaces in the Persian words. The values must
        /// stay 0 and 1 in this order, since the existing note says the combo index equals the
        /// value.
        /// </summary>
        [Description("تایید نشده")] تایید_نشده = 0,
        [Description("تایید شده کامل")] تایید_شده_کامل = 1,
    }

    public enum DocType
    {
        /// <summary>
        /// DynamicJournal is the only member and is 1, so default(DocType) (0) names no member.
        /// </summary>
        [Description("سند روزنامه پویا")] DynamicJournal = 1,
    }

    /// <summary>
    /// Kind of a report grid column.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Column kinds 1 to 4 with no attributes. Text is 1, so 0 is not a kind.
        /// </summary>
        Text = 1,
        Number = 2,
        Decimal = 3,
        Date = 4,
    }

    public enum MessageType
    {
        /// <summary>
        /// Info, Warning and Error (1–3) are severities. Add through Delete (4–7) name the
        /// operation a message reports.
        /// </summary>
        Info = 1,
        Warning = 2,
        Error = 3,
        Add = 4,
        Edit = 5,
        Update = 6,
        Delete = 7,
    }

    /// <summary>
    /// Direction of a stock movement.
    /// </summary>
    public enum InventoryEnum
    {
        /// <summary>
        /// INPUT 1 and OUTPUT 2 match StockFlowType's IN and OUT numbers.
        /// </summary>
        INPUT = 1,
        OUTPUT = 2,
    }

    /// <summary>Names of common fields (grid column names of the lists).</summary>
    public enum eFieldName
    {
        /// <summary>
        /// Implicit values: Id 0 and Name 1. Calling ToString on a member gives the column name
        /// text.
        /// </summary>
        Id,
        Name,
    }

    /// <summary>CRUD operations (permission checks of the lists).</summary>
    public enum eCrudType : byte
    {
        /// <summary>
        /// The base type is byte. All is 0 and therefore the default. Like DataAccessType, the
        /// values are sequential and not bit flags.
        /// </summary>
        All = 0,
        Create = 1,
        Update = 2,
        Delete = 3,
    }

    /// <summary>
    /// Form keys of the custom fields (FormsCustomFields.RelatedFormName): the form's class name.
    /// </summary>
    public static class Forms
    {
        /// <summary>
        /// The constant name and its value differ. Because it is const, the text is copied into
        /// calling code when that code is compiled, so a change here reaches callers only once they
        /// are rebuilt.
        /// </summary>
        public const string frmInvoice = "FrmSaleInvoice";
    }
}
