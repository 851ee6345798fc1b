using Belvivex.App.Dtos;

namespace Belvivex.App.Utilities
{
    /// <summary>Checks around the app's forms.</summary>
    public static class clsWindowsApp
    {
        /// <summary>The forms whose opening is checked; each is also its permission key.</summary>
        public enum AccessForm
        {
            cwsPersonList
        }

        /// <summary>Tells the user when the form's permission is not granted.</summary>
        public static Task CheckFormAccess(AccessForm form)
        {
            Session.PermissionService.Deny(form.ToString());
            return Task.CompletedTask;
        }
    }
}
