/*
 * Holds constant names for the person list grid: Latin column and property names, Persian header
 * and filter texts, numeric type names with a display format, and error texts.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Column names, headers and messages of the person list grid set up in FrmPersonList.GridSetup.
    /// Column names are the property names of the bound rows.
    /// </summary>
    internal static class FormLabels
    {
        public const string Id = "Id";
        public const string Code = "Code";
        public const string Name = "Name";
        public const string Type = "Type";
        public const string NameA = "NameA";
        public const string NameE = "NameE";
        public const string Mobile = "Mobile";
        public const string Tel = "Tel";
        public const string BankAccount = "BankAccount";
        public const string Indentity = "Indentity";
        public const string Notes = "Notes";
        public const string Address = "Address";
        public const string IsActive = "IsActive";

        public const string ColCode = "کد";
        public const string ColActive = "فعال";
        public const string ArabicName = "نام";
        public const string EnglishName = "نام لاتین";
        public const string Phone = "تلفن";
        public const string IdNumber = "شماره شناسایی";
        public const string All = "همه";

        /// <summary>
        /// Lower-case names of the decimal and Single numeric types, kept next to the N2 format,
        /// which shows a number with group separators and two decimals, for example 1234.5 as
        /// 1,234.50 under an invariant-style culture.
        /// </summary>
        public const string TypeDecimal = "decimal";
        public const string TypeSingle = "single";
        public const string FormatNF2 = "N2";

        public const string Error = "خطا";
        public const string ErrLoadProvinces = "Error loading provinces";
        /// <summary>
        /// Ends with a colon and a space so that an exception message can be added after it.
        /// </summary>
        public const string ErrLoadProvincesMsg = "خطا در بارگذاری استان‌ها: ";
        public const string ErrFilterByProvince = "Error filtering persons by province";
    }
}
