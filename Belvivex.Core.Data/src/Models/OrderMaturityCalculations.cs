/*
 * Entity for an order's payment-maturity calculation in sp.OrderMaturityCalculations. It stores
 * the customer balances used, the maturity days and date, the total amount and an active flag. It
 * belongs to one order and owns its OrderMaturityDetails installments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// The maturity (due-date) calculation of an order's payment plan; its installments are
/// OrderMaturityDetails.
/// </summary>
[Table("OrderMaturityCalculations", Schema = "sp")]
public partial class OrderMaturityCalculations
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    public long FiscalYearId { get; set; }

    public long OrderId { get; set; }

    /// <summary>
    /// DocumentType and DocumentId are both nullable and have no navigation, so the document they
    /// name is not loaded through EF.
    /// </summary>
    public int? DocumentType { get; set; }

    public long? DocumentId { get; set; }

    public DateTime? CalculationDate { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    /// <summary>
    /// Required here, while the other entities make their insert stamp nullable.
    /// </summary>
    public DateTime InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public virtual Branches Branch { get; set; } = null!;

    public virtual Companies Company { get; set; } = null!;

    public virtual FiscalYears FiscalYear { get; set; } = null!;

    public virtual Orders Order { get; set; } = null!;

    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("OrderMaturityCalculationsInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("OrderMaturityCalculationsUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Initialized to an empty list, so installments can be added to a new calculation.
    /// </summary>
    public virtual ICollection<OrderMaturityDetails> OrderMaturityDetails { get; set; } = new List<OrderMaturityDetails>();
    /// <summary>
    /// Both balances are required decimals with no Column type attribute.
    /// </summary>
    public decimal UsedCustomerBalance { get; set; }
    public decimal ActualCustomerBalance { get; set; }
    public int MaturityDays { get; set; }
    /// <summary>
    /// A plain flag, and nothing in this class keeps it consistent across the calculations of one
    /// order.
    /// </summary>
    public bool IsActive { get; set; }
    public decimal TotalAmount { get; set; }
    /// <summary>
    /// MaturityDate and EffectiveFromDate are required, while LastInvoiceDate may be null.
    /// </summary>
    public DateTime MaturityDate { get; set; }
    public DateTime? LastInvoiceDate { get; set; }
    public DateTime EffectiveFromDate { get; set; }
    public string? Description { get; set; }
    public bool IsCustomerDebtor { get; set; }
    public DateTime DocDate { get; set; }
}
