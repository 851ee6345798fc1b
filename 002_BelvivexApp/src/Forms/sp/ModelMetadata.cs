namespace Belvivex.App.Forms.sp;

/// <summary>
/// Names of the grid columns of FrmSaleReturnInvoice.cs, grouped by entity; each column's Name is
/// its own member name.
/// </summary>
internal static class ModelMetadata
{
    internal sealed class Column
    {
        public Column(string name) => Name = name;
        public string Name { get; }
    }

    internal static class InvoiceDetails
    {
        public static readonly Column CountMain = new(nameof(CountMain));
        public static readonly Column UnitPrice = new(nameof(UnitPrice));
        public static readonly Column Quantity = new(nameof(Quantity));
        public static readonly Column DiscountPercent = new(nameof(DiscountPercent));
        public static readonly Column Description = new(nameof(Description));
        public static readonly Column GrossAmount = new(nameof(GrossAmount));
        public static readonly Column DiscountAmount = new(nameof(DiscountAmount));
        public static readonly Column NetAmount = new(nameof(NetAmount));
        public static readonly Column RowNumber = new(nameof(RowNumber));
    }

    internal static class ProductsServices
    {
        public static readonly Column Unit = new(nameof(Unit));
        public static readonly Column CodingCode = new(nameof(CodingCode));
        public static readonly Column Name = new(nameof(Name));
    }

    internal static class BaseEntity
    {
        public static readonly Column Id = new(nameof(Id));
    }

    internal static class DocumentAccount
    {
        public static readonly Column DoubleBuffered = new(nameof(DoubleBuffered));
    }
}
