// Stand-in for Microsoft.PowerBI.Api.Extensions (not served): gateway credential encryption.
// The payload follows the scheme of the published Power BI .NET SDK (RSA-OAEP per 85-byte segment for a 1024-bit gateway key;
// otherwise fresh AES-256-CBC + HMAC-SHA256 keys sealed with RSA-OAEP). Written from that description, not checked against a
// live gateway here.
using System.Security.Cryptography;
using System.Text;
using Microsoft.PowerBI.Api.Models;

namespace Microsoft.PowerBI.Api.Extensions
{
    public interface IEncryptor
    {
        string EncodeCredentials(string credentialData);
    }

    public class AsymmetricKeyEncryptor : IEncryptor
    {
        private const int SegmentLength = 85;
        private readonly byte[] _modulus;
        private readonly byte[] _exponent;

        public AsymmetricKeyEncryptor(GatewayPublicKey publicKey)
        {
            ArgumentNullException.ThrowIfNull(publicKey);
            _modulus = Convert.FromBase64String(publicKey.Modulus ?? throw new ArgumentException("The gateway key has no modulus."));
            _exponent = Convert.FromBase64String(publicKey.Exponent ?? throw new ArgumentException("The gateway key has no exponent."));
        }

        public string EncodeCredentials(string credentialData)
        {
            var plain = Encoding.UTF8.GetBytes(credentialData ?? throw new ArgumentNullException(nameof(credentialData)));
            using var rsa = RSA.Create();
            rsa.ImportParameters(new RSAParameters { Modulus = _modulus, Exponent = _exponent });
            return _modulus.Length == 128 ? Encrypt1024(rsa, plain) : EncryptHigher(rsa, plain);
        }

        private static string Encrypt1024(RSA rsa, byte[] plain)
        {
            using var result = new MemoryStream();
            for (var offset = 0; offset < plain.Length; offset += SegmentLength)
            {
                var segment = plain.AsSpan(offset, Math.Min(SegmentLength, plain.Length - offset)).ToArray();
                result.Write(rsa.Encrypt(segment, RSAEncryptionPadding.OaepSHA1));
            }
            return Convert.ToBase64String(result.ToArray());
        }

        private static string EncryptHigher(RSA rsa, byte[] plain)
        {
            var keyEnc = RandomNumberGenerator.GetBytes(32);
            var keyMac = RandomNumberGenerator.GetBytes(64);

            // Authenticated encryption: algorithm choices (AES-256-CBC-PKCS7 = 0, HMAC-SHA256 = 0), tag, IV, cipher text.
            byte[] algorithmChoices = [0, 0];
            using var aes = Aes.Create();
            aes.Key = keyEnc;
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(plain, aes.IV, PaddingMode.PKCS7);
            byte[] tagged = [.. algorithmChoices, .. aes.IV, .. cipher];
            var tag = HMACSHA256.HashData(keyMac, tagged);
            byte[] sealedData = [.. algorithmChoices, .. tag, .. aes.IV, .. cipher];

            // The two keys, prefixed by their length codes (0 = 32 bytes, 1 = 64 bytes), sealed with the gateway key.
            byte[] keys = [0, 1, .. keyEnc, .. keyMac];
            var sealedKeys = rsa.Encrypt(keys, RSAEncryptionPadding.OaepSHA1);
            return Convert.ToBase64String(sealedKeys) + Convert.ToBase64String(sealedData);
        }
    }
}
