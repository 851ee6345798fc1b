namespace Belvivex.App.Services.prd
{
    /// <summary>One custom field of the product form as the product list shows it: a column per field.</summary>
    public class ProductCustomFieldColumn
    {
        public string PropertyName { get; set; }
        public string Title { get; set; }
        public int SortOrder { get; set; }
        public int? Width { get; set; }
    }

    /// <summary>The custom field values of one product.</summary>
    public class ProductCustomFieldRow
    {
        public int Id { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
    }
}
