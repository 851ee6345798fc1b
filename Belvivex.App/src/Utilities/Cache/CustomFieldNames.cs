namespace Belvivex.App.Utilities.Cache
{
    /// <summary>FieldName values of the three custom fields a form can have (FormsCustomFields.FieldName).</summary>
    public static class CustomFieldNames
    {
        public const string CustomField1 = "CustomField1";
        public const string CustomField2 = "CustomField2";
        public const string CustomField3 = "CustomField3";
    }
}
