/*
 * Maps the catalog of document kinds to acc.AccDocTypes, with Code and Name each held unique by
 * its own index. Each type is the principal for four collections: configs, templates, posted
 * documents and helper documents. Each of these points back through AccDocTypeId. Flags mark
 * system types, helper-document types, VAT use, activity and deletion.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belvivex.Core.Data.Models
{
    [Table("AccDocTypes", Schema = "acc")]
    [Index(nameof(Code), Name = "UQ_AccDocTypes_Code", IsUnique = true)]
    [Index(nameof(Name), Name = "UQ_AccDocTypes_Name", IsUnique = true)]
    public partial class AccDocTypes
    {
        [Key]
        public long Id { get; set; }
        public bool IsSystem { get; set; }
        public bool IsAccHelper { get; set; }
        [Required]
        [StringLength(50)]
        public string Code { get; set; }
        /// <summary>
        /// Nullable here, unlike the non-nullable SortIndex on AccDocTemplates.
        /// </summary>
        public long? SortIndex { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        /// <summary>
        /// HasVat is stored next to a VAT side value kept as a plain long.
        /// </summary>
        public bool HasVat { get; set; }
        public long DefaultVatSide { get; set; }
        public Guid UniqueId { get; set; }
        /// <summary>
        /// Mapped to SQL Server datetime rather than the default datetime2. Since InsertDateTime
        /// cannot be null, an unset DateTime.MinValue (year 1) falls outside the datetime range,
        /// which starts in 1753, and the save fails.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime InsertDateTime { get; set; }
        public long? InsertedBy { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? UpdateDateTime { get; set; }
        public long? UpdatedBy { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// IsDeleted is a plain column; this class declares no query filter on it, so deleted types
        /// still appear in ordinary queries.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// All four collections start empty, and each is the inverse of an AccDocType navigation on
        /// the dependent class.
        /// </summary>
        [InverseProperty("AccDocType")]
        public virtual ICollection<AccDocConfigs> AccDocConfigs { get; set; } = new List<AccDocConfigs>();
        [InverseProperty("AccDocType")]
        public virtual ICollection<AccDocTemplates> AccDocTemplates { get; set; } = new List<AccDocTemplates>();
        [InverseProperty("AccDocType")]
        public virtual ICollection<AccDocs> AccDocs { get; set; } = new List<AccDocs>();
        [InverseProperty("AccDocType")]
        public virtual ICollection<AccHelperDocs> AccHelperDocs { get; set; } = new List<AccHelperDocs>();
    }
}
