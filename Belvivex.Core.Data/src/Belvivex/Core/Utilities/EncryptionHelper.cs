/*
 * Encrypts and decrypts strings with AES, using a key and IV built once in the static constructor
 * from the strings that ei.A and ei.a return. Encrypt turns UTF-8 text into Base64 ciphertext and
 * Decrypt reverses it. Both share one Aes instance but create their own transform on each call,
 * and both return an empty string for null or empty input.
 */
namespace Belvivex.Core.Utilities;

using ds;
using System;
using System.Buffers;
using System.Security.Cryptography;
using System.Text;

public static class EncryptionHelper
{
    private static readonly byte[] Key;
    private static readonly byte[] IV;
    private static readonly Aes AesProvider;

    static EncryptionHelper()
    {
        var rawKey = ei.A();
        var rawIv = ei.a();

        var keyBytes = Encoding.UTF8.GetBytes(rawKey);
        var ivBytes = Encoding.UTF8.GetBytes(rawIv);

        // The key is always 32 bytes: longer UTF-8 input is cut at 32, and shorter input leaves
        // the remaining bytes zero, e.g. 20 input bytes leave bytes 20 to 31 as zero.
        Key = new byte[32]; 
        Array.Copy(keyBytes, Key, Math.Min(keyBytes.Length, 32));

        // Same cut-or-zero-fill rule at 16 bytes, the AES block size.
        IV = new byte[16];
        Array.Copy(ivBytes, IV, Math.Min(ivBytes.Length, 16));

        // Apart from key and IV, the Aes defaults apply (CBC with PKCS7 padding in .NET), so
        // Decrypt works only on output from this same setup.
        AesProvider = Aes.Create();
        AesProvider.Key = Key;
        AesProvider.IV = IV;
    }

    public static string Encrypt(string plainText)
    {
        if (string.IsNullOrEmpty(plainText)) return string.Empty;

        try
        {
            // The rented buffer can be longer than the text needs, so only byteCount bytes are
            // encrypted. The buffer goes back to the pool in finally even when encryption throws.
            byte[] plainBytes = ArrayPool<byte>.Shared.Rent(Encoding.UTF8.GetMaxByteCount(plainText.Length));
            try
            {
                int byteCount = Encoding.UTF8.GetBytes(plainText.AsSpan(), plainBytes);

                using var encryptor = AesProvider.CreateEncryptor();
                byte[] cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, byteCount);

                return Convert.ToBase64String(cipherBytes);
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(plainBytes);
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    public static string Decrypt(string cipherText)
    {
        if (string.IsNullOrEmpty(cipherText)) return string.Empty;

        try
        {
            // Text that isn't valid Base64 throws FormatException here, and ciphertext from
            // another key or damaged data usually fails on padding with CryptographicException.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            using var decryptor = AesProvider.CreateDecryptor();
            byte[] plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);

            return Encoding.UTF8.GetString(plainBytes);
        }
        catch (Exception)
        {
            throw;
        }
    }
}
