namespace Belvivex.Core.Utilities;

/// <summary>
/// Shared helpers of the data library.
/// </summary>
public static class PublicClass
{
    /// <summary>
    /// Decrypts a value written by EncryptionHelper.Encrypt. With <paramref name="encrypted"/>
    /// false the value is taken as plain text and returned as it is.
    /// </summary>
    public static string Decrypt(string value, bool encrypted)
        => encrypted ? EncryptionHelper.Decrypt(value) : value;
}
