/*
 * Holds one unit's list row. Every field is a plain property with no caption and no default, so
 * the string fields start as null.
 */
namespace Belvivex.App.ViewModels.Prd
{
    /// <summary>One row of the unit list grid (FrmProductUnitList).</summary>
    public class ProductUnitListItemViewModel
    {
        public int RowNumber { get; set; }
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CodeInTaxSystem { get; set; }
        public string NameInTaxSystem { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public string InsertedBy { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// The insert and update dates are plain strings, already formatted as text rather than
        /// held as DateTime values.
        /// </summary>
        public string InsertDate { get; set; }
        public string UpdateDate { get; set; }
    }
}
