/*
 * An Entity Framework entity for stk.Warehouses that holds a warehouse's company and branch ids,
 * its text details and its audit fields, along with collections that EF fills from the rows that
 * reference the warehouse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models;

/// <summary>
/// A warehouse (store room) of a company branch. Stock rows, stock documents, orders and invoices
/// each point at one warehouse; a shift between warehouses points at two.
/// </summary>
[Table("Warehouses", Schema = "stk")]
public partial class Warehouses
{
    [Key]
    public long Id { get; set; }

    public long CompanyId { get; set; }

    public long BranchId { get; set; }

    [StringLength(50)]
    public string? Code { get; set; }

    [StringLength(200)]
    public string Name { get; set; } = null!;

    [StringLength(500)]
    public string? Address { get; set; }

    [StringLength(500)]
    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public long? InsertedBy { get; set; }

    public long? UpdatedBy { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public DateTime? UpdateServerDateTime { get; set; }

    public int UpdateVersion { get; set; }

    public Guid UniqueId { get; set; }

    /// <summary>
    /// AccessUser reaches Warehouses twice, once through InsertedBy and once through UpdatedBy, so
    /// InverseProperty pairs each navigation with its own collection there; without it EF Core
    /// could not tell the two relationships apart.
    /// </summary>
    [ForeignKey(nameof(InsertedBy))]
    [InverseProperty("WarehousesInsertedByNavigation")]
    public virtual AccessUser? InsertedByNavigation { get; set; }

    [ForeignKey(nameof(UpdatedBy))]
    [InverseProperty("WarehousesUpdatedByNavigation")]
    public virtual AccessUser? UpdatedByNavigation { get; set; }

    /// <summary>
    /// Collections start as empty lists, so a new warehouse can have rows added to it without a
    /// null check.
    /// </summary>
    public virtual ICollection<Inventory> Inventory { get; set; } = new List<Inventory>();

    public virtual ICollection<InventoryCounts> InventoryCounts { get; set; } = new List<InventoryCounts>();

    /// <summary>
    /// InventoryShifts references a warehouse twice, as destination and as source, so there is one
    /// collection for each key.
    /// </summary>
    public virtual ICollection<InventoryShifts> InventoryShiftsDestinationWarehouse { get; set; } = new List<InventoryShifts>();

    public virtual ICollection<InventoryShifts> InventoryShiftsSourceWarehouse { get; set; } = new List<InventoryShifts>();

    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    public virtual ICollection<Orders> Orders { get; set; } = new List<Orders>();

    public virtual ICollection<ProductSerialNumbers> ProductSerialNumbers { get; set; } = new List<ProductSerialNumbers>();

    public virtual ICollection<StockDocs> StockDocs { get; set; } = new List<StockDocs>();
    public int? SortIndex { get; set; }
}
