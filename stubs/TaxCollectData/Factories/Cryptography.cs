// Stand-in for the signing and encryption of TaxCollectData.Library: a PKCS#8 (or PKCS#1) PEM
// private key and an X.509 certificate sign packets with SHA256withRSA; packets are encrypted with
// AES-256 whose key is wrapped (RSA-OAEP) with the server's public key. All from .NET's own crypto.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using TaxCollectData.Library.Abstraction.Clients;
using TaxCollectData.Library.Abstraction.Cryptography;

namespace TaxCollectData.Library.Factories;

public class Pkcs8SignatoryFactory
{
    public ISignatory Create(string privateKeyPath, string certificatePath)
    {
        var keyText = File.ReadAllText(privateKeyPath);
        var certificate = PemReader.ReadCertificate(File.ReadAllBytes(certificatePath));
        return new Pkcs8Signatory(PemReader.ReadRsaPrivateKey(keyText), certificate);
    }
}

internal sealed class Pkcs8Signatory : ISignatory
{
    private readonly RSAParameters _key;
    private readonly byte[] _certificate;

    public Pkcs8Signatory(RSAParameters key, byte[] certificate)
    {
        _key = key;
        _certificate = certificate;
    }

    public string Sign(string data)
    {
        using var rsa = new RSACryptoServiceProvider();
        rsa.ImportParameters(_key);
        using var sha = SHA256.Create();
        var signature = rsa.SignData(Encoding.UTF8.GetBytes(data), sha);
        return Convert.ToBase64String(signature);
    }

    public string GetCertificateBase64() => Convert.ToBase64String(_certificate);
}

public class EncryptorFactory
{
    public IEncryptor Create(ITaxPublicApi publicApi)
    {
        var info = publicApi.GetServerInformation();
        return new AesRsaEncryptor(info.KeyId, info.PublicKeyXml);
    }
}

internal sealed class AesRsaEncryptor : IEncryptor
{
    private readonly string _keyId;
    private readonly string _publicKeyXml;

    public AesRsaEncryptor(string keyId, string publicKeyXml)
    {
        _keyId = keyId;
        _publicKeyXml = publicKeyXml;
    }

    public EncryptedPacket Encrypt(string data)
    {
        using var aes = Aes.Create();
        aes.KeySize = 256;
        aes.GenerateKey();
        aes.GenerateIV();
        byte[] cipher;
        using (var enc = aes.CreateEncryptor())
        {
            var plain = Encoding.UTF8.GetBytes(data);
            cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
        }
        using var rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(_publicKeyXml);
        return new EncryptedPacket
        {
            KeyId = _keyId,
            EncryptedKey = Convert.ToBase64String(rsa.Encrypt(aes.Key, true)),
            Iv = Convert.ToBase64String(aes.IV),
            Payload = Convert.ToBase64String(cipher)
        };
    }

    internal static string Decrypt(EncryptedPacket packet, string privateKeyXml)
    {
        using var rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(privateKeyXml);
        var key = rsa.Decrypt(Convert.FromBase64String(packet.EncryptedKey), true);
        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = Convert.FromBase64String(packet.Iv);
        using var dec = aes.CreateDecryptor();
        var cipher = Convert.FromBase64String(packet.Payload);
        return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
    }
}

/// <summary>Reads PEM/DER keys and certificates (net48 has no PKCS#8 import of its own).</summary>
internal static class PemReader
{
    public static byte[] ReadCertificate(byte[] fileBytes)
    {
        var text = Encoding.ASCII.GetString(fileBytes);
        var der = text.Contains("-----BEGIN") ? FromPem(text) : fileBytes;
        // Throws when the bytes are no certificate.
        _ = new X509Certificate2(der);
        return der;
    }

    public static RSAParameters ReadRsaPrivateKey(string pem)
    {
        var der = FromPem(pem);
        var reader = new DerReader(der);
        var seq = reader.ReadSequence();
        var version = seq.ReadInteger();
        if (seq.PeekTag() == 0x30)
        {
            // PKCS#8: AlgorithmIdentifier, then the PKCS#1 key inside an OCTET STRING.
            seq.ReadSequence();
            var inner = seq.ReadOctetString();
            return ReadPkcs1(new DerReader(inner).ReadSequence());
        }
        return ReadPkcs1Body(seq);
    }

    private static RSAParameters ReadPkcs1(DerReader seq)
    {
        seq.ReadInteger();
        return ReadPkcs1Body(seq);
    }

    private static RSAParameters ReadPkcs1Body(DerReader seq)
    {
        var n = seq.ReadInteger();
        var e = seq.ReadInteger();
        var d = seq.ReadInteger();
        var p = seq.ReadInteger();
        var q = seq.ReadInteger();
        var dp = seq.ReadInteger();
        var dq = seq.ReadInteger();
        var iq = seq.ReadInteger();
        int size = n.Length, half = (size + 1) / 2;
        return new RSAParameters
        {
            Modulus = n, Exponent = e, D = Pad(d, size), P = Pad(p, half), Q = Pad(q, half),
            DP = Pad(dp, half), DQ = Pad(dq, half), InverseQ = Pad(iq, half)
        };
    }

    private static byte[] Pad(byte[] value, int length)
    {
        if (value.Length >= length) return value;
        var padded = new byte[length];
        Buffer.BlockCopy(value, 0, padded, length - value.Length, value.Length);
        return padded;
    }

    private static byte[] FromPem(string pem)
    {
        var lines = pem.Replace("\r", "").Split('\n').Where(l => l.Length > 0 && !l.StartsWith("-----"));
        return Convert.FromBase64String(string.Concat(lines).Trim());
    }

    private sealed class DerReader
    {
        private readonly byte[] _data;
        private int _pos;
        private readonly int _end;

        public DerReader(byte[] data, int start = 0, int end = -1)
        {
            _data = data;
            _pos = start;
            _end = end < 0 ? data.Length : end;
        }

        public int PeekTag() => _pos < _end ? _data[_pos] : -1;

        private (int start, int length) ReadHeader(byte expectedTag)
        {
            if (_data[_pos] != expectedTag)
                throw new CryptographicException($"Unexpected DER tag 0x{_data[_pos]:X2}, expected 0x{expectedTag:X2}.");
            _pos++;
            int length = _data[_pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++) length = (length << 8) | _data[_pos++];
            }
            return (_pos, length);
        }

        public DerReader ReadSequence()
        {
            var (start, length) = ReadHeader(0x30);
            _pos = start + length;
            return new DerReader(_data, start, start + length);
        }

        public byte[] ReadOctetString()
        {
            var (start, length) = ReadHeader(0x04);
            _pos = start + length;
            return _data.Skip(start).Take(length).ToArray();
        }

        public byte[] ReadInteger()
        {
            var (start, length) = ReadHeader(0x02);
            _pos = start + length;
            var bytes = _data.Skip(start).Take(length).ToArray();
            int skip = 0;
            while (skip < bytes.Length - 1 && bytes[skip] == 0) skip++;
            return bytes.Skip(skip).ToArray();
        }
    }
}
