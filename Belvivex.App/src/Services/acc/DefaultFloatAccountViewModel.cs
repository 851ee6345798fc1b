namespace Belvivex.App.Services.acc
{
    /// <summary>
    /// One float-account source field used by the document configs, with the default float account
    /// set for it (DefaultFloatAccountService.GetAllSettingsAsync).
    /// </summary>
    public class DefaultFloatAccountViewModel
    {
        public string FieldName { get; set; } = string.Empty;
        public string FieldDescription { get; set; } = string.Empty;
        public string FloatAccountTypeName { get; set; } = string.Empty;
        public long FloatAccountId { get; set; }
        public string FloatAccountName { get; set; } = string.Empty;
        public long SettingId { get; set; }
        public bool HasSetting { get; set; }
    }
}
