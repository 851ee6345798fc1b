namespace Belvivex.App.Forms.Common
{
    public partial class BaseForm
    {
        // Control.InvokeAsync of .NET 9, called without "this." inside the forms; an extension member
        // (stubs/NetCompat WinFormsCompat) cannot be reached that way, so the form forwards to it.
        public Task InvokeAsync(Action callback, CancellationToken cancellationToken = default) =>
            WinFormsCompatExtensions.InvokeAsync(this, callback, cancellationToken);

        public Task<T> InvokeAsync<T>(Func<T> callback, CancellationToken cancellationToken = default) =>
            WinFormsCompatExtensions.InvokeAsync(this, callback, cancellationToken);

        public Task InvokeAsync(Func<CancellationToken, ValueTask> callback, CancellationToken cancellationToken = default) =>
            WinFormsCompatExtensions.InvokeAsync(this, callback, cancellationToken);

        public Task<T> InvokeAsync<T>(Func<CancellationToken, ValueTask<T>> callback, CancellationToken cancellationToken = default) =>
            WinFormsCompatExtensions.InvokeAsync(this, callback, cancellationToken);
    }

    /// <summary>Names that the forms put in control names and tags, and the permission key of the sale invoice form.</summary>
    public static class Catalog
    {
        /// <summary>Name/Tag of the users grid, which keeps its own row colours.</summary>
        public const string UsersMatrix = "UsersMatrix";

        /// <summary>Tag of a control (or container) inside which Escape does not close the form.</summary>
        public const string NoConfirmBeforeExit = "NoConfirmBeforeExit";

        /// <summary>Permission key of the sale invoice form.</summary>
        public const string PermFrmSaleInvoice = "کامند:فاکتور فروش";
    }

    /// <summary>
    /// Keeps the permissions of the signed-in user current while forms open (BaseForm.OnLoad): reloads them
    /// from the database in the background, one reload at a time.
    /// </summary>
    public static class LowPerm
    {
        private static int _running;

        public static void UpCheck()
        {
            var service = Belvivex.App.Dtos.Session.PermissionService;
            if (service == null || Interlocked.Exchange(ref _running, 1) == 1) return;
            _ = Task.Run(async () =>
            {
                try { await service.RefreshAsync(); }
                catch (Exception ex) { Belvivex.App.Utilities.Logger.AppLogger.LogError(ex, "LowPerm.UpCheck"); }
                finally { Interlocked.Exchange(ref _running, 0); }
            });
        }
    }
}
