using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.acc
{
    /// <summary>
    /// A grid row of a journal entry. Names are for display and ids are for saving.
    /// </summary>
    public class AccDocDetailViewModel
    {
        // کلید اصلی دیتابیس
        public long Id { get; set; }
        // مقادیر نمایشی (برای گرید)
        public long SortIndex { get; set; }
        public string ChartOfAccountName { get; set; }
        public string FloatAccountName { get; set; }
        public string DepartmentAccountName { get; set; }
        public string ProjectAccountName { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string Description { get; set; }

        // مقادیر عددی (برای ذخیره‌سازی)
        public long ChartOfAccountId { get; set; }
        /// <summary>
        /// The three optional account ids may be null. They are copied to template rows as they
        /// are.
        /// </summary>
        public long? FloatAccountId { get; set; }
        public long? DepartmentAccountId { get; set; }
        public long? ProjectAccountId { get; set; }

        // ارجاع به شیء اصلی دیتابیس در صورت نیاز
        public AccDocDetails OriginalDetail { get; set; }
    }
}
