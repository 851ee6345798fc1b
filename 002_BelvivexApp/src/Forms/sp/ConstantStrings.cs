namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class ConstantStrings
{
    public const string UserUnitName = nameof(UserUnitName);
    public const string UserQuantity = nameof(UserQuantity);
    public const string UserUnitPrice = nameof(UserUnitPrice);
    public const string UserPriceDiscount = nameof(UserPriceDiscount);
    public const string UserDiscountRate = nameof(UserDiscountRate);
    public const string UserPriceDiscountTax = nameof(UserPriceDiscountTax);
    public const string UserAmount = nameof(UserAmount);
    public const string UserAfterDiscountAmount = nameof(UserAfterDiscountAmount);
    public const string UserDiscountAmount = nameof(UserDiscountAmount);
    public const string UserNetAmount = nameof(UserNetAmount);
    public const string RowNumber = nameof(RowNumber);
    public const string UserRowNumber = nameof(UserRowNumber);
    public const string ProductCode = nameof(ProductCode);
    public const string UserCode = nameof(UserCode);
    public const string UserProductName = nameof(UserProductName);
    public const string UserUnit = nameof(UserUnit);
    public const string Quantity = nameof(Quantity);
    public const string Amount = nameof(Amount);
    public const string UnitPrice = nameof(UnitPrice);
}
