namespace Belvivex.App.ViewModels.Prs
{
    /// <summary>
    /// One row of the person list grid (FrmPersonList): the person's code, name, phone, category and
    /// account type, and the values of the person's custom fields by field name.
    /// </summary>
    public class PersonListItemViewModel
    {
        public long Id { get; set; }
        public string PersonTitle { get; set; }
        public string PersonName { get; set; }
        public string PersonPhone { get; set; }
        public string OfficeText { get; set; }
        public string Rel { get; set; }
        public Dictionary<string, object?> CustomFields { get; set; } = new();
    }
}
