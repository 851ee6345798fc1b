using System.ComponentModel;

namespace Belvivex.App.ViewModels.Acc
{
    /// <summary>
    /// One line of a template as the template selector previews it (names only).
    /// </summary>
    public class AccDocTemplateDetailViewModel
    {
        [DisplayName("ردیف")]
        public long SortIndex { get; set; }

        [DisplayName("حساب")]
        public string ChartOfAccountName { get; set; } = string.Empty;

        [DisplayName("تفصیلی")]
        public string? FloatAccountName { get; set; }

        [DisplayName("مرکز هزینه")]
        public string? DepartmentAccountName { get; set; }

        [DisplayName("پروژه")]
        public string? ProjectAccountName { get; set; }

        [DisplayName("شرح")]
        public string Description { get; set; } = string.Empty;
    }
}
