namespace Belvivex.App.Services.ops
{
    /// <summary>A form that has custom fields: its name and Persian title (shown in the form list).</summary>
    public class FormInfo
    {
        public string RelatedFormName { get; set; } = string.Empty;
        public string FormPersianName { get; set; } = string.Empty;

        public override string ToString() => FormPersianName;
    }
}
