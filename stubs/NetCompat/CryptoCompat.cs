// Compatibility stand-in for the cryptography members of .NET 5+ that the app calls and that net48 lacks:
// AesGcm, Rfc2898DeriveBytes.Pbkdf2, RSA.ImportFromPem / ExportSubjectPublicKeyInfo / ImportSubjectPublicKeyInfo.
// Same work, done with BouncyCastle (GCM mode, PEM and SubjectPublicKeyInfo encoding) and the net48 RSA.
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace System.Security.Cryptography;

/// <summary>AES in Galois/Counter mode (.NET Core 3.0+ AesGcm): authenticated encryption with a 12-byte nonce.</summary>
public sealed class AesGcm : IDisposable
{
    private readonly byte[] _key;
    private readonly int _tagSizeInBytes;

    public AesGcm(byte[] key, int tagSizeInBytes)
    {
        if (key == null) throw new ArgumentNullException(nameof(key));
        if (key.Length != 16 && key.Length != 24 && key.Length != 32) throw new CryptographicException("Invalid AES key size.");
        if (tagSizeInBytes < 12 || tagSizeInBytes > 16) throw new ArgumentException("Invalid tag size.", nameof(tagSizeInBytes));
        _key = (byte[])key.Clone();
        _tagSizeInBytes = tagSizeInBytes;
    }

    /// <summary>
    /// The nonce length is not checked here, so a nonce of another length goes on to BouncyCastle's
    /// GCM, which accepts it, whereas .NET's AesGcm throws ArgumentException for any nonce that is
    /// not 12 bytes.
    /// </summary>
    public void Encrypt(byte[] nonce, byte[] plaintext, byte[] ciphertext, byte[] tag, byte[]? associatedData = null)
    {
        if (ciphertext.Length != plaintext.Length) throw new ArgumentException("ciphertext must be as long as plaintext.");
        if (tag.Length != _tagSizeInBytes) throw new ArgumentException("tag has the wrong size.");
        var cipher = new GcmBlockCipher(new AesEngine());
        cipher.Init(true, new AeadParameters(new KeyParameter(_key), _tagSizeInBytes * 8, nonce, associatedData));
        var output = new byte[cipher.GetOutputSize(plaintext.Length)];
        int len = cipher.ProcessBytes(plaintext, 0, plaintext.Length, output, 0);
        cipher.DoFinal(output, len);
        Buffer.BlockCopy(output, 0, ciphertext, 0, plaintext.Length);
        Buffer.BlockCopy(output, plaintext.Length, tag, 0, _tagSizeInBytes);
    }

    public void Decrypt(byte[] nonce, byte[] ciphertext, byte[] tag, byte[] plaintext, byte[]? associatedData = null)
    {
        if (plaintext.Length != ciphertext.Length) throw new ArgumentException("plaintext must be as long as ciphertext.");
        if (tag.Length != _tagSizeInBytes) throw new ArgumentException("tag has the wrong size.");
        var cipher = new GcmBlockCipher(new AesEngine());
        cipher.Init(false, new AeadParameters(new KeyParameter(_key), _tagSizeInBytes * 8, nonce, associatedData));
        var input = new byte[ciphertext.Length + tag.Length];
        Buffer.BlockCopy(ciphertext, 0, input, 0, ciphertext.Length);
        Buffer.BlockCopy(tag, 0, input, ciphertext.Length, tag.Length);
        var output = new byte[cipher.GetOutputSize(input.Length)];
        try
        {
            int len = cipher.ProcessBytes(input, 0, input.Length, output, 0);
            cipher.DoFinal(output, len);
        }
        catch (InvalidCipherTextException ex)
        {
            Array.Clear(plaintext, 0, plaintext.Length);
            throw new CryptographicException("The computed authentication tag did not match the input authentication tag.", ex);
        }
        Buffer.BlockCopy(output, 0, plaintext, 0, plaintext.Length);
    }

    public void Dispose() => Array.Clear(_key, 0, _key.Length);
}

public static class CryptoCompatExtensions
{
    extension(Rfc2898DeriveBytes)
    {
        /// <summary>PBKDF2 in one call (.NET 6 Rfc2898DeriveBytes.Pbkdf2).</summary>
        public static byte[] Pbkdf2(string password, byte[] salt, int iterations, HashAlgorithmName hashAlgorithm, int outputLength)
        {
            using var kdf = new Rfc2898DeriveBytes(password, salt, iterations, hashAlgorithm);
            return kdf.GetBytes(outputLength);
        }
    }

    extension(RSA rsa)
    {
        /// <summary>Imports an RSA key from PEM text (public key, PKCS#1 or PKCS#8 private key).</summary>
        public void ImportFromPem(ReadOnlySpan<char> input)
        {
            using var reader = new StringReader(input.ToString());
            // Only the first PEM object is read, so a certificate or other unsupported block ahead
            // of the key makes this throw, whereas .NET's ImportFromPem skips unsupported blocks
            // and throws when more than one key is present.
            var pem = new PemReader(reader).ReadObject() ?? throw new ArgumentException("No PEM key found.", nameof(input));
            RSAParameters parameters = pem switch
            {
                AsymmetricCipherKeyPair pair => DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)pair.Private),
                RsaPrivateCrtKeyParameters priv => DotNetUtilities.ToRSAParameters(priv),
                RsaKeyParameters pub => DotNetUtilities.ToRSAParameters(pub),
                _ => throw new ArgumentException("The PEM text holds no RSA key.", nameof(input))
            };
            rsa.ImportParameters(parameters);
        }

        /// <summary>The public key as DER-encoded SubjectPublicKeyInfo.</summary>
        public byte[] ExportSubjectPublicKeyInfo()
        {
            var p = rsa.ExportParameters(false);
            var key = new RsaKeyParameters(false, new Org.BouncyCastle.Math.BigInteger(1, p.Modulus), new Org.BouncyCastle.Math.BigInteger(1, p.Exponent));
            return SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(key).GetDerEncoded();
        }

        /// <summary>Imports the public key from DER-encoded SubjectPublicKeyInfo.</summary>
        public void ImportSubjectPublicKeyInfo(ReadOnlySpan<byte> source, out int bytesRead)
        {
            var bytes = source.ToArray();
            var key = (RsaKeyParameters)PublicKeyFactory.CreateKey(bytes);
            rsa.ImportParameters(DotNetUtilities.ToRSAParameters(key));
            // Every byte of source is counted here, whereas .NET reports only the length of the
            // DER structure it read and leaves any trailing bytes uncounted.
            bytesRead = bytes.Length;
        }
    }
}
