namespace Belvivex.App.Forms.Prs
{
    /// <summary>Permission keys checked by the person forms; each key is its own name.</summary>
    internal static class PermissionKeys
    {
        public const string AccountPersons_Add = nameof(AccountPersons_Add);
        public const string AccountPersons_Edit = nameof(AccountPersons_Edit);
        public const string AccountPersons_Print = nameof(AccountPersons_Print);
        public const string CreateOrUpdate = nameof(CreateOrUpdate);
    }
}
