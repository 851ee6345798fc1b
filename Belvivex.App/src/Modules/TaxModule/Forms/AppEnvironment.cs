namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>The running program's service provider as the tax list's print and return actions reach it.</summary>
internal static class AppEnvironment
{
    public static IServiceProvider? ActiveServiceProvider => Program.ServiceProvider;
}
