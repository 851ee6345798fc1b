/*
 * Entity for one product line of a stock document in stk.StockDocDetails. It stores quantities in
 * the chosen unit and the main unit, split into input and output, with their conversion rates,
 * cost and selling prices, and unit and product texts. Each line points at its StockDocs header.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// One product line of a stock document. Quantity is in UnitId; CalculatedQuantity is the same
/// amount in the product's main unit.
/// </summary>
[Table("StockDocDetails", Schema = "stk")]
public partial class StockDocDetails
{
    [Key]
    public long Id { get; set; }

    public long StockDocId { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    /// <summary>
    /// Gives the order of the lines within one document.
    /// </summary>
    public int SortIndex { get; set; }

    public long ProductId { get; set; }

    public long UnitId { get; set; }

    public long MainUnitId { get; set; }

    /// <summary>
    /// Quantity keeps four decimal places and CalculatedQuantity keeps six.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")]
    public decimal Quantity { get; set; }

    [Column(TypeName = "decimal(18, 6)")]
    public decimal CalculatedQuantity { get; set; }

    /// <summary>
    /// UnitPrice and Amount are nullable, so a line may carry no price.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")]
    public decimal? UnitPrice { get; set; }

    [Column(TypeName = "decimal(18, 2)")]
    public decimal? Amount { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    /// <summary>
    /// MainUnit and Unit both point at Units, so the ForeignKey attributes name which id each one
    /// uses.
    /// </summary>
    [ForeignKey(nameof(MainUnitId))]
    public virtual Units MainUnit { get; set; } = null!;

    public virtual Products Product { get; set; } = null!;

    public virtual StockDocs StockDoc { get; set; } = null!;

    [ForeignKey(nameof(UnitId))]
    public virtual Units Unit { get; set; } = null!;
    /// <summary>
    /// IsInput and IsOutput are two separate flags, not one direction value.
    /// </summary>
    public bool IsInput { get; set; }
    public bool IsOutput { get; set; }
    /// <summary>
    /// The input and output quantities keep four decimal places, while their calculated values keep
    /// six.
    /// </summary>
    [Column(TypeName = "decimal(18, 4)")] public decimal InputQuantity { get; set; }
    [Column(TypeName = "decimal(18, 4)")] public decimal OutputQuantity { get; set; }
    [Column(TypeName = "decimal(18, 6)")] public decimal CalculatedInputQuantity { get; set; }
    [Column(TypeName = "decimal(18, 6)")] public decimal CalculatedOutputQuantity { get; set; }
    /// <summary>
    /// The conversion rates are required and keep six decimal places, so the default for a new line
    /// is 0.
    /// </summary>
    [Column(TypeName = "decimal(18, 6)")] public decimal InputConversionRate { get; set; }
    [Column(TypeName = "decimal(18, 6)")] public decimal OutputConversionRate { get; set; }
    /// <summary>
    /// The cost and selling prices are all nullable with two decimal places.
    /// </summary>
    [Column(TypeName = "decimal(18, 2)")] public decimal? UnitCostPrice { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal? MainUnitCostPrice { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal? TotalCostPrice { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal? UnitSellingPrice { get; set; }
    [Column(TypeName = "decimal(18, 2)")] public decimal? MainUnitSellingPrice { get; set; }
    /// <summary>
    /// These columns hold unit texts of up to 100 characters, stored beside the UnitId and
    /// MainUnitId keys.
    /// </summary>
    [StringLength(100)] public string? UnitValue { get; set; }
    [StringLength(100)] public string? MainUnitValue { get; set; }
    /// <summary>
    /// A product name text of up to 300 characters, stored beside ProductId.
    /// </summary>
    [StringLength(300)] public string? NameProduct { get; set; }
    /// <summary>
    /// A nullable Guid, so existing rows may have none.
    /// </summary>
    public Guid? UniqueIdentifierValue { get; set; }
}
