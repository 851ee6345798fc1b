/*
 * Holds one document type's list row. Captioned properties show their DisplayName as column text,
 * and SortIndex, Id and UniqueId have no caption.
 */
using System.ComponentModel;

namespace Belvivex.App.ViewModels.Acc
{
    /// <summary>
    /// One accounting document type in the document type list (FrmAccDocTypesList).
    /// </summary>
    public class AccDocTypeListViewModel
    {
        [DisplayName("ردیف")]
        public int RowNumber { get; set; }

        [DisplayName("کد")]
        public string Code { get; set; } = string.Empty;

        [DisplayName("نام")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("توضیحات")]
        public string Description { get; set; } = string.Empty;

        [DisplayName("سیستمی")]
        public bool IsSystem { get; set; }

        [DisplayName("سند کمکی")]
        public bool IsAccHelper { get; set; }

        [DisplayName("فعال")]
        public bool IsActive { get; set; }

        /// <summary>
        /// SortIndex is nullable here, so a type may have no order value at all.
        /// </summary>
        public long? SortIndex { get; set; }

        public long Id { get; set; }

        public Guid UniqueId { get; set; }
    }
}
