namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>Permission keys of the tax invoice view (checked through Session.PermissionService); each key is its own name.</summary>
internal static class PermissionKeys
{
    public const string InvoiceView = nameof(InvoiceView);
}

/// <summary>Permission keys of the tax return form; each key is its own name.</summary>
internal static class AccessLevelFlags
{
    public const string Returns = nameof(Returns);
}
