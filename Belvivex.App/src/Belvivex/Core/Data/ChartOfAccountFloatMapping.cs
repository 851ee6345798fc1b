/*
 * Turns chart-of-accounts setting keys into float account type names, turns float type names into
 * numeric type ids and Persian display and button texts, and loads the active float accounts for a
 * type from the database. The values GetFloatAccountType returns are type names that
 * GetFloatAccountTypeId knows. GetFloatAccountsByTypeAsync resolves its argument through
 * GetFloatAccountTypeId before querying. GetButtonText and GetChangeButtonText build their labels
 * from GetDisplayName. All three lookup tables are static dictionaries with the default
 * case-sensitive string comparer, so lookups only match text identical to the Keys constants. The
 * nested Keys class holds the constants the tables and texts are built from.
 */
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data
{
    /// <summary>
    /// نقشه‌برداری بین ChartOfAccounts و FloatAccountTypes
    /// </summary>
    public static class ChartOfAccountFloatMapping
    {
        /// <summary>
        /// نقشه‌برداری بین Key در ChartOfAccounts و FloatAccountType
        /// </summary>
        private static readonly Dictionary<string, string> KeyToFloatAccountTypeMapping = new()
        {
            {Keys.COA_IdBankAccount, Keys.FloatAccountType_Bank},
            {Keys.COA_IdGatewayAccount, Keys.FloatAccountType_Assumption},
            {Keys.COA_IdCashBox, Keys.FloatAccountType_Bank},
            {Keys.COA_IdCash, Keys.FloatAccountType_Bank},
            {Keys.COA_IdPettyCashReceive, Keys.FloatAccountType_Box},
            {"Radiology", Keys.FloatAccountType_Bank},
            {"Laboratory", Keys.FloatAccountType_Bank},
            {Keys.COA_IdPos, Keys.FloatAccountType_Discount},
            {Keys.COA_IdCustomerPointAccount, Keys.FloatAccountType_Discount}
        };

        /// <summary>
        /// استخراج نام نوع تنخواه از نام کلید JSON
        /// مثال: از PaymentSetting_BankAccount_AccountId استخراج می‌کند: BankAccount
        /// </summary>
        public static string ExtractKeyFromConfig(string configKey)
        {
            // Null or empty input gives null rather than throwing, so callers must check the
            // result before using it.
            if (string.IsNullOrEmpty(configKey))
                return null;

            // نام فیلد به مثال زیر است:
            // ChartOfAccountSetting_BankAccount_AccountId
            var parts = configKey.Split('_');
            // Only the second '_'-separated segment is returned, whatever follows it. For example,
            // 'A_B_C' gives 'B', '_X' splits into an empty part and 'X' and gives 'X', and 'Name_'
            // gives an empty string rather than null.
            if (parts.Length >= 2)
            {
                return parts[1]; // خروجی: BankAccount
            }

            // A string with no underscore splits into a single part and ends here with null.
            return null;
        }

        /// <summary>
        /// بررسی اینکه آیا Key به یک نوع حساب تنخواه نیاز دارد
        /// </summary>
        public static bool IsFloatAccountRequired(string chartOfAccountKey)
        {
            // Null or empty keys are treated as not needing a float account.
            if (string.IsNullOrEmpty(chartOfAccountKey))
                return false;

            // True exactly for the chart-of-accounts keys in KeyToFloatAccountTypeMapping,
            // compared case-sensitively. For example, 'IdPos' is true but 'idpos' is false, and
            // the literal keys 'Radiology' and 'Laboratory' also count.
            return KeyToFloatAccountTypeMapping.ContainsKey(chartOfAccountKey);
        }

        /// <summary>
        /// دریافت نوع تنخواه مورد نیاز برای یک Key داده شده
        /// </summary>
        public static string GetFloatAccountType(string chartOfAccountKey)
        {
            if (string.IsNullOrEmpty(chartOfAccountKey))
                return null;

            // Returns the mapped type name. For example, Keys.COA_IdPos gives 'DiscountAccount'
            // and 'Laboratory' gives 'BankAccount'. Unknown keys give null, which agrees with
            // IsFloatAccountRequired returning false for them.
            return KeyToFloatAccountTypeMapping.TryGetValue(chartOfAccountKey, out var floatType)
                ? floatType
                : null;
        }

        /// <summary>
        /// نقشه‌برداری بین قسمت‌های مدیریت صندوق و نوع تنخواه
        /// </summary>
        private static readonly Dictionary<string, long> floatAccountTypeIdMapping = new()
        {
            // حساب‌های بانكی
            {Keys.FloatAccountType_Bank, 1},
            {Keys.FloatAccountType_Pos, 1},
            {Keys.FloatAccountType_Gateway, 1},
            {Keys.FloatAccountType_BankTransferLendsReceive, 1},
            {Keys.FloatAccountType_BankTransferLendsPay, 1},
            {Keys.FloatAccountType_MobileReceipts, 1},
            {Keys.FloatAccountType_Barter, 1},
            {Keys.FloatAccountType_Cheque, 1},
            {Keys.FloatAccountType_CardTransfer, 1},
            {Keys.FloatAccountType_Deposit, 1},
            {Keys.FloatAccountType_Withdrawal, 1},

            // صندوق‌ها
            {Keys.FloatAccountType_Box, 2},

            // تنخواه
            {Keys.FloatAccountType_Cash, 3},

            // درآمدها
            {Keys.FloatAccountType_Revenue, 4},
            {Keys.FloatAccountType_Assumption, 4},
            {Keys.FloatAccountType_AssumptionReceive, 4},
            {Keys.FloatAccountType_AssumptionPay, 4},

            // هزینه‌ها
            {Keys.FloatAccountType_Tax, 5},
            {Keys.FloatAccountType_TaxAccrualReceive, 5},
            {Keys.FloatAccountType_TaxAccrualPay, 5},
            {Keys.FloatAccountType_Discount, 6},
            {Keys.FloatAccountType_Bonus, 7},

            // انصراف‌ها
            {Keys.FloatAccountType_RevenueWaiver, 8},

            // بدهی
            {Keys.FloatAccountType_BankTransferLendsPayLiabilites, 9}
        };

        /// <summary>
        /// نگهداری نام حساب تنخواه
        /// </summary>
        private static readonly Dictionary<string, string> floatAccountSourceDisplayNames = new Dictionary<string, string>
        {
            // حساب‌های بانکی
            { Keys.FloatAccountType_Bank, Keys.FloatAccountPersianName_Bank },
            { Keys.FloatAccountType_Pos, Keys.FloatAccountPersianName_Pos },
            { Keys.FloatAccountType_Gateway, Keys.FloatAccountPersianName_Gateway },
            { Keys.FloatAccountType_BankTransferLendsReceive, Keys.FloatAccountPersianName_BankTransferLendsReceive },
            { Keys.FloatAccountType_BankTransferLendsPay, Keys.FloatAccountPersianName_BankTransferLendsPay },
            { Keys.FloatAccountType_MobileReceipts, Keys.FloatAccountPersianName_MobileReceipts },
            { Keys.FloatAccountType_Barter, Keys.FloatAccountPersianName_Barter },
            { Keys.FloatAccountType_Cheque, Keys.FloatAccountPersianName_Cheque },
            { Keys.FloatAccountType_CardTransfer, Keys.FloatAccountPersianName_CardTransfer },
            { Keys.FloatAccountType_Deposit, Keys.FloatAccountPersianName_Deposit },
            { Keys.FloatAccountType_Withdrawal, Keys.FloatAccountPersianName_Withdrawal },

            // صندوق‌ها
            { Keys.FloatAccountType_Box, Keys.FloatAccountPersianName_Box },
            { Keys.FloatAccountType_Tax, Keys.FloatAccountPersianName_Tax },
            
            // تنخواه
            { Keys.FloatAccountType_Cash, Keys.FloatAccountPersianName_Cash },

            // درآمدها
            { Keys.FloatAccountType_Revenue, Keys.FloatAccountPersianName_Revenue },
            { Keys.FloatAccountType_TaxAccrualReceive, Keys.FloatAccountPersianName_TaxAccrualReceive },
            { Keys.FloatAccountType_TaxAccrualPay, Keys.FloatAccountPersianName_TaxAccrualPay },

            // فرض‌ها
            { Keys.FloatAccountType_Assumption, Keys.FloatAccountPersianName_Assumption },
            { Keys.FloatAccountType_AssumptionReceive, Keys.FloatAccountPersianName_AssumptionReceive },
            { Keys.FloatAccountType_AssumptionPay, Keys.FloatAccountPersianName_AssumptionPay },

            // تخفیفات
            { Keys.FloatAccountType_Discount, Keys.FloatAccountPersianName_Discount },

            // جوایز
            { Keys.FloatAccountType_Bonus, Keys.FloatAccountPersianName_Bonus },

            // بدهی‌ها
            { Keys.FloatAccountType_BankTransferLendsPayLiabilites, Keys.FloatAccountPersianName_BankTransferLendsPayLiabilites },

            // انصرافات
            { Keys.FloatAccountType_RevenueWaiver, Keys.FloatAccountPersianName_RevenueWaiver }
        };

        /// <summary>
        /// دریافت TypeId از نام نوع تنخواه
        /// </summary>
        public static long? GetFloatAccountTypeId(string floatAccountType)
        {
            // The id table puts several type names under one id: Bank, Pos, Gateway, Cheque and
            // the other bank-like types all give 1, and Revenue and the three Assumption types
            // give 4. So an id cannot be turned back into a single name.
            if (string.IsNullOrEmpty(floatAccountType))
                return null;

            // Unknown names give null, and GetFloatAccountsByTypeAsync answers null with an empty
            // list without querying the account tables.
            return floatAccountTypeIdMapping.TryGetValue(floatAccountType, out var typeId)
                ? typeId
                : null;
        }

        /// <summary>
        /// دریافت نام نمایشی برای نوع تنخواه
        /// </summary>
        public static string GetDisplayName(string floatAccountSourceField)
        {
            // Null or empty input falls back to the generic Persian word for float instead of an
            // empty label.
            if (string.IsNullOrEmpty(floatAccountSourceField))
                return Keys.FloatAccountPersianName_Float;

            // Known type names get their fixed Persian name. For example, 'PosAccount' gives the
            // float word followed by the POS device text.
            if (floatAccountSourceDisplayNames.TryGetValue(floatAccountSourceField, out var displayName))
                return displayName;

            // For names not in the table, every occurrence of 'Float' and then of 'Account' is
            // removed anywhere in the string, not only at the ends. For example, 'FloatFooAccount'
            // becomes 'Foo', and 'FloatingAccountX' becomes 'ingAccountX' and then 'ingX'.
            return floatAccountSourceField
                .Replace(Keys.FloatAccountType_Prefix, "")
                .Replace(Keys.FloatAccountType_Suffix, "");
        }

        /// <summary>
        /// تولید متن دکمه برای نوع تنخواه
        /// </summary>
        public static string GetButtonText(string floatAccountSourceField, bool isDebit)
        {
            // The prefix, display name and suffix are joined with no separator, so any spacing
            // between the words must come from the Keys constants. isDebit only decides whether
            // the debit or the credit suffix is appended.
            var displayName = GetDisplayName(floatAccountSourceField);
            return isDebit
                ? $"{Keys.FloatAccountButtonText_Select}{displayName}{Keys.FloatAccountButtonText_Debit}"
                : $"{Keys.FloatAccountButtonText_Select}{displayName}{Keys.FloatAccountButtonText_Credit}";
        }
        /// <summary>
        /// Built the same way as GetButtonText, but it starts with the change-account prefix
        /// instead of the select prefix.
        /// </summary>
        public static string GetChangeButtonText(string floatAccountType, bool isDebit)
        {
            var displayName = GetDisplayName(floatAccountType);
            return isDebit
                ? $"{Keys.FloatAccountButtonText_Change}{displayName}{Keys.FloatAccountButtonText_Debit}"
                : $"{Keys.FloatAccountButtonText_Change}{displayName}{Keys.FloatAccountButtonText_Credit}";
        }

        /// <summary>
        /// دریافت حساب‌های تنخواه بر اساس نوع (مستقیم و با پشتیبانی از فرزندان)
        /// </summary>
        public static async Task<List<FloatAccounts>> GetFloatAccountsByTypeAsync(
            string floatAccountType,
            IDbContextFactory<DBContext> dbContextFactory,
            CancellationToken cancellationToken = default)
        {
            // Every exception in the block is caught, including failures to create the context,
            // query errors and the OperationCanceledException raised when the token is cancelled.
            // Each is logged and turned into an empty list, so callers cannot tell a failure from
            // having no accounts.
            try
            {
                // A new context is created from the factory for each call and disposed
                // asynchronously when the method returns. Its entities are therefore never shared
                // with the caller's own context.
                await using var context = await dbContextFactory.CreateDbContextAsync(cancellationToken);

                // ابتدا TypeId را از FloatAccountTypes می‌گیریم
                var floatTypeId = GetFloatAccountTypeId(floatAccountType);
                // A null id covers null, empty and unlisted type names. The context is already
                // open at this point but is never queried.
                if (floatTypeId == null)
                {
                    return new List<FloatAccounts>();
                }

                // پیدا کردن تمام TypeId‌هایی که ParentId آنها floatTypeId است یا خودشان floatTypeId هستند
                var allTypeIds = await context.FloatAccountTypes
                    .AsNoTracking()
                    .Where(x => x.ParentId == floatTypeId || x.Id == floatTypeId)
                    .Select(x => x.Id)
                    .ToListAsync(cancellationToken);

                // The query before this check matches the type's own row and its direct children
                // only, so types whose parent is a child are not included. An empty list means the
                // id has neither a row nor children in FloatAccountTypes.
                if (!allTypeIds.Any())
                {
                    return new List<FloatAccounts>();
                }

                // Only active accounts whose type id is in the collected list are returned, sorted
                // by Name. EF Core translates Contains on the in-memory list into an IN filter.
                // AsNoTracking leaves the returned entities untracked.
                return await context.FloatAccounts
                    .AsNoTracking()
                    .Where(x => allTypeIds.Contains(x.FloatAccountTypeId) && x.IsActive)
                    .OrderBy(x => x.Name)
                    .ToListAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                // The exception is written to the app logger under the PrepareFloatAccountTypes
                // title before the empty list is returned.
                Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, Keys.AppLoggerTitle_PrepareComboxFloat);
                return new List<FloatAccounts>();
            }
        }

    // Nested so that it does not clash with System.Windows.Forms.Keys in the files of the app.
    public static class Keys
    {
        #region صندوق (float)

        /// <summary>
        /// GetDisplayName's fallback removes this text and the suffix below from type names it does
        /// not know.
        /// </summary>
        public const string FloatAccountType_Prefix = "Float";
        public const string FloatAccountType_Suffix = "Account";
        /// <summary>
        /// Serves as GetDisplayName's result for empty input and, through constant interpolation,
        /// as the first word of most Persian names below.
        /// </summary>
        public const string FloatAccountPersianName_Float = "تنخواه";

        #region حساب و پشتیبانی

        /// <summary>
        /// This is the only type with id 2, and the only one that IdPettyCashReceive maps to.
        /// </summary>
        public const string FloatAccountType_Box = "BoxAccount";
        /// <summary>
        /// Unlike most names here, the box name does not begin with the float word.
        /// </summary>
        public const string FloatAccountPersianName_Box = $"صندوق" ;

        // حساب‌های بانکی
        public const string FloatAccountType_Bank = "BankAccount";
        public const string FloatAccountPersianName_Bank = $"{FloatAccountPersianName_Float} بانکی";

        public const string FloatAccountType_Cash = "CashAccount"; // تنخواه
        public const string FloatAccountPersianName_Cash = $"{FloatAccountPersianName_Float} تنخواه گردان";

        public const string FloatAccountType_Gateway = "GatewayAccount";
        public const string FloatAccountPersianName_Gateway = $"{FloatAccountPersianName_Float} درگاه پرداخت";

        public const string FloatAccountType_Pos = "PosAccount";
        public const string FloatAccountPersianName_Pos = $"{FloatAccountPersianName_Float} دستگاه POS";

        /// <summary>
        /// Both IdPos and IdCustomerPointAccount map to this type, and it is alone under id 6.
        /// </summary>
        public const string FloatAccountType_Discount = "DiscountAccount";
        public const string FloatAccountPersianName_Discount = $"{FloatAccountPersianName_Float} تخفیف";

        public const string FloatAccountType_Tax = "TaxAccount";
        public const string FloatAccountPersianName_Tax = $"{FloatAccountPersianName_Float} مالیات";

        public const string FloatAccountType_Bonus = "BonusAccount";
        public const string FloatAccountPersianName_Bonus = $"{FloatAccountPersianName_Float} جایزه";

        public const string FloatAccountType_Revenue = "RevenueAccount";
        public const string FloatAccountPersianName_Revenue = $"{FloatAccountPersianName_Float} درآمدی";

        public const string FloatAccountType_TaxAccrualReceive = "TaxAccrualReceiveAccount";// درآمد مالیات معلق
        public const string FloatAccountPersianName_TaxAccrualReceive = $"{FloatAccountPersianName_Float} درآمد مالیات معلق";

        public const string FloatAccountType_TaxAccrualPay = "TaxAccrualPayAccount"; // پرداخت مالیات معلق
        public const string FloatAccountPersianName_TaxAccrualPay = $"{FloatAccountPersianName_Float} پرداخت مالیات معلق";

        /// <summary>
        /// IdGatewayAccount maps to this type, which resolves to id 4 in the id table.
        /// </summary>
        public const string FloatAccountType_Assumption = "AssumptionAccount";
        public const string FloatAccountPersianName_Assumption = $"{FloatAccountPersianName_Float} فرضیه'ای";

        public const string FloatAccountType_AssumptionReceive = "AssumptionReceiveAccount";
        public const string FloatAccountPersianName_AssumptionReceive = $"{FloatAccountPersianName_Float} فرضیه'ای دریافت";

        public const string FloatAccountType_AssumptionPay = "AssumptionPayAccount";
        public const string FloatAccountPersianName_AssumptionPay = $"{FloatAccountPersianName_Float} فرضیه'ای پرداخت";

        public const string FloatAccountType_MobileReceipts = "MobileReceiptsAccount"; // رسید های دستگاه موبایل
        public const string FloatAccountPersianName_MobileReceipts = $"{FloatAccountPersianName_Float} رسید های دستگاه موبایل ";

        public const string FloatAccountType_BankTransferLendsReceive = "BankTransferLendsReceiveAccount"; // حواله امانی دریافت
        public const string FloatAccountPersianName_BankTransferLendsReceive = $"{FloatAccountPersianName_Float} حواله امانی دریافت";

        public const string FloatAccountType_BankTransferLendsPay = "BankTransferLendsPayAccount"; // حواله امانی پرداخت
        public const string FloatAccountPersianName_BankTransferLendsPay = $"{FloatAccountPersianName_Float} حواله امانی پرداخت";

        /// <summary>
        /// This type is alone under id 9, so querying it returns accounts of type 9 and of its
        /// direct child types.
        /// </summary>
        public const string FloatAccountType_BankTransferLendsPayLiabilites = "BankTransferLendsPayLiabilitesAccount"; // بدهی حواله امانی پرداخت
        public const string FloatAccountPersianName_BankTransferLendsPayLiabilites = $"{FloatAccountPersianName_Float} بدهی حواله امانی پرداخت";

        public const string FloatAccountType_Cheque = "ChequeAccount"; // چک
        public const string FloatAccountPersianName_Cheque = $"{FloatAccountPersianName_Float} چک";

        public const string FloatAccountType_Barter = "BarterAccount"; // دریافت تهاتر
        public const string FloatAccountPersianName_Barter = $"{FloatAccountPersianName_Float} تهاتر";

        public const string FloatAccountType_CardTransfer = "CardTransferAccount"; // کارت به کارت
        public const string FloatAccountPersianName_CardTransfer = $"{FloatAccountPersianName_Float} کارت به کارت";

        public const string FloatAccountType_Deposit = "DepositAccount"; // واریز بانکی
        public const string FloatAccountPersianName_Deposit = $"{FloatAccountPersianName_Float} واریز بانکی";

        public const string FloatAccountType_Withdrawal = "WithdrawalAccount"; // برداشت بانکی
        public const string FloatAccountPersianName_Withdrawal = $"{FloatAccountPersianName_Float} برداشت بانکی";

        /// <summary>
        /// This type is alone under id 8.
        /// </summary>
        public const string FloatAccountType_RevenueWaiver = "RevenueWaiverAccount"; // بخشش درآمد
        public const string FloatAccountPersianName_RevenueWaiver = $"{FloatAccountPersianName_Float} بخشش درآمد";

        #endregion

        /// <summary>
        /// GetButtonText and GetChangeButtonText use these as the leading prefix and the debit or
        /// credit suffix around the display name.
        /// </summary>
        public const string FloatAccountButtonText_Select = "دریافت از حساب";
        public const string FloatAccountButtonText_Debit = "به بدهکار";
        public const string FloatAccountButtonText_Credit = "به بستانکار";
        public const string FloatAccountButtonText_Change = "تغییر حساب";

        #endregion

        #region عناوین لاگ
        /// <summary>
        /// GetFloatAccountsByTypeAsync passes this as the log title when it catches an exception.
        /// </summary>
        public const string AppLoggerTitle_PrepareComboxFloat = "PrepareFloatAccountTypes";
        #endregion

        #region حساب‌های دفتر کل و تجهیزات

        /// <summary>
        /// These values are the lookup keys of KeyToFloatAccountTypeMapping, so changing one
        /// changes which incoming chart-of-accounts keys are recognised.
        /// </summary>
        public const string COA_IdBankAccount = "IdBankAccount";
        public const string COA_IdGatewayAccount = "IdGatewayAccount";
        public const string COA_IdCashBox = "IdCashBox";

        public const string COA_IdCash = "IdCash"; // تنخواه
        public const string COA_IdPettyCashReceive = "IdPettyCashReceive";

        public const string COA_IdPos = "IdPos";

        public const string COA_IdCustomerPointAccount = "IdCustomerPointAccount"; // امتیاز مشتری

        #endregion
    }
    }
}
