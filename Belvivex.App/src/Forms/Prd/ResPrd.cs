namespace Belvivex.App.Forms.Prd
{
    /// <summary>Texts of the product form's pickers (FrmProduct.Pickers).</summary>
    internal static class ResPrd
    {
        public const string ProductType_Select = "انتخاب نوع کالا";
        public const string ProductCategories = "گروه‌های کالا";
        public const string TaxGroup_Select = "انتخاب گروه مالیاتی";
    }

    /// <summary>Message texts of the product form (FrmProduct.Pickers).</summary>
    internal static class Res
    {
        public const string Saved_Successfully = "با موفقیت ثبت شد.";
        public const string Information = "پیام";
        public const string Error = "خطا";
    }

    /// <summary>Permission keys the product form checks.</summary>
    internal static class ReportsCatalogModel
    {
        /// <summary>Changing the pictures of products (the product form's upload button).</summary>
        public const string UploadPhoto = "FrmProduct.BtnUploadPhoto";
    }
}
