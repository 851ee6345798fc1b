namespace Belvivex.App.Forms.sp;

/// <summary>
/// Text table of FrmSaleInvoice.cs; each entry returns its own name.
/// </summary>
internal static class ConstantStrings
{
    public static string UserUnitName => nameof(UserUnitName);
    public static string UserQuantity => nameof(UserQuantity);
    public static string UserUnitPrice => nameof(UserUnitPrice);
    public static string UserPriceDiscount => nameof(UserPriceDiscount);
    public static string UserDiscountRate => nameof(UserDiscountRate);
    public static string UserPriceDiscountTax => nameof(UserPriceDiscountTax);
    public static string UserAmount => nameof(UserAmount);
    public static string UserAfterDiscountAmount => nameof(UserAfterDiscountAmount);
    public static string UserDiscountAmount => nameof(UserDiscountAmount);
    public static string UserNetAmount => nameof(UserNetAmount);
    public static string RowNumber => nameof(RowNumber);
    public static string UserRowNumber => nameof(UserRowNumber);
    public static string ProductCode => nameof(ProductCode);
    public static string UserCode => nameof(UserCode);
    public static string UserProductName => nameof(UserProductName);
    public static string UserUnit => nameof(UserUnit);
    public static string Quantity => nameof(Quantity);
    public static string Amount => nameof(Amount);
    public static string UnitPrice => nameof(UnitPrice);
}
