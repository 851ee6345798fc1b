using Belvivex.App.ViewModels.Sp;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Names of the grid columns of FrmSaleReturnInvoice.cs, grouped by entity; each column's Name is
/// its own member name, except the bound columns whose member names differ from the
/// InvoiceDetailViewModel properties they bind: those Names are the properties' names.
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
        public static readonly Column CountMain = new(nameof(InvoiceDetailViewModel.CalculatedQuantity));
        public static readonly Column UnitPrice = new(nameof(UnitPrice));
        public static readonly Column Quantity = new(nameof(Quantity));
        public static readonly Column DiscountPercent = new(nameof(DiscountPercent));
        public static readonly Column Description = new(nameof(Description));
        public static readonly Column GrossAmount = new(nameof(InvoiceDetailViewModel.Amount));
        public static readonly Column DiscountAmount = new(nameof(DiscountAmount));
        public static readonly Column NetAmount = new(nameof(NetAmount));
        public static readonly Column RowNumber = new(nameof(RowNumber));
    }

    internal static class ProductsServices
    {
        public static readonly Column Unit = new(nameof(InvoiceDetailViewModel.UnitName));
        public static readonly Column CodingCode = new(nameof(InvoiceDetailViewModel.ProductCode));
        public static readonly Column Name = new(nameof(InvoiceDetailViewModel.ProductName));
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
