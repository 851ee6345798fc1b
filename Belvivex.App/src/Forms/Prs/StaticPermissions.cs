/*
 * Defines the string keys the person list checks to allow its actions, one constant per action.
 */
namespace Belvivex.App.Forms.Prs
{
    /// <summary>Permission keys checked by the person list (FrmPersonList); each key is its own name.</summary>
    internal static class StaticPermissions
    {
        /// <summary>
        /// Each value comes from nameof, so renaming a constant also changes the key text it
        /// carries, and every check using it compares against the new name.
        /// </summary>
        public const string PersonlistAdd = nameof(PersonlistAdd);
        public const string PersonlistDelete = nameof(PersonlistDelete);
        public const string PersonlistView = nameof(PersonlistView);
        public const string PersonlistEdit = nameof(PersonlistEdit);
        public const string PersonlistToExcel = nameof(PersonlistToExcel);
        public const string PersonlistToPDF = nameof(PersonlistToPDF);
        public const string PersonlistProfileView = nameof(PersonlistProfileView);
        public const string PersonlistWorksheet = nameof(PersonlistWorksheet);
    }
}
