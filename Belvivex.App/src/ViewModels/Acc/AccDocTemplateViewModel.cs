/*
 * Holds one template's row data. Properties with a DisplayName show that Persian caption as their
 * column text in grids bound through the component model. Id and SortIndex have no caption and are
 * kept for lookup and ordering.
 */
using System.ComponentModel;

namespace Belvivex.App.ViewModels.Acc
{
    /// <summary>
    /// One accounting document template in the template list and the template selector.
    /// </summary>
    public class AccDocTemplateViewModel
    {
        public long Id { get; set; }

        [DisplayName("ردیف")]
        public int RowNumber { get; set; }

        [DisplayName("نام الگو")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("نوع سند")]
        public string AccDocTypeName { get; set; } = string.Empty;

        [DisplayName("تعداد ردیف")]
        public int DetailCount { get; set; }

        [DisplayName("فعال")]
        public bool IsActive { get; set; }

        [DisplayName("توضیحات")]
        public string Description { get; set; } = string.Empty;

        public long SortIndex { get; set; }
    }
}
