namespace Belvivex.App.Resources;

/// <summary>Entries of the Resource table used by the connection dialog (FrmConnectionStringsMgmt).</summary>
internal static partial class Resource
{
    public const string PleaseEnterNewName = "نام تازه را وارد کنید:";
}
