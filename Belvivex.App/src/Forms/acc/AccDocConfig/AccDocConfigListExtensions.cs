using Belvivex.App.Services.sec;
using Belvivex.Core.Constants;

namespace Belvivex.App.Forms.acc.AccDocConfig
{
    /// <summary>
    /// Calls the document config list (FrmAccDocConfigList) makes on the permission service and on
    /// the message kinds: a CRUD right given as a byte, and the user message of a kind.
    /// </summary>
    internal static class AccDocConfigListExtensions
    {
        /// <summary>The right for one CRUD operation on the document configs.</summary>
        public static bool Check(this IPermissionService permissions, byte crud) =>
            permissions.Check("AccDocConfigs." + (AppEnums.eCrudType)crud);

        /// <summary>The message shown when an operation of this kind fails.</summary>
        public static string ToArray(this AppEnums.MessageType type) => type switch
        {
            AppEnums.MessageType.Add => "خطا در افزودن",
            AppEnums.MessageType.Edit => "خطا در نمایش",
            AppEnums.MessageType.Update => "خطا در ویرایش",
            AppEnums.MessageType.Delete => "خطا در حذف",
            AppEnums.MessageType.Warning => "هشدار",
            AppEnums.MessageType.Error => "خطا",
            _ => "خطا در بارگذاری اطلاعات",
        };
    }
}
