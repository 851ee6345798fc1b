using System.ComponentModel;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.ViewModels.Acc
{
    /// <summary>
    /// One editable line of an accounting document template (FrmAccDocTemplate): the ids that are
    /// saved, the display names shown in the grid, and the entity row it was loaded from.
    /// </summary>
    public class AccDocTemplateDetailEditViewModel
    {
        public long Id { get; set; }
        public long TemplateId { get; set; }

        [DisplayName("ردیف")]
        public long SortIndex { get; set; }

        public long ChartOfAccountId { get; set; }
        [DisplayName("حساب")]
        public string ChartOfAccountName { get; set; } = string.Empty;

        public long? FloatAccountId { get; set; }
        [DisplayName("تفصیلی")]
        public string? FloatAccountName { get; set; }

        public long? DepartmentAccountId { get; set; }
        [DisplayName("مرکز هزینه")]
        public string? DepartmentAccountName { get; set; }

        public long? ProjectAccountId { get; set; }
        [DisplayName("پروژه")]
        public string? ProjectAccountName { get; set; }

        [DisplayName("شرح")]
        public string Description { get; set; } = string.Empty;

        /// <summary>The entity row this line was loaded from (a new, unsaved row for pasted lines).</summary>
        [Browsable(false)]
        public AccDocTemplateDetails? OriginalDetail { get; set; }
    }
}
