/*
 * Derives and checks salted password hashes, and makes unsalted hex digests. HashPassword draws a
 * fresh random salt, so hashing the same password twice gives different strings.
 * VerifyHashedPassword reads the salt back out of the stored string and repeats the derivation.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Qualara.Core.Hashing
{
    /// <summary>
    /// Password hashes are PBKDF2 (HMAC-SHA1, 1000 iterations) in the format
    /// base64(0x00 | 16-byte salt | 32-byte subkey); plain hashes are upper-case hex.
    /// </summary>
    public static class HashHelper
    {
        private const int Iterations = 1000;
        private const int SaltSize = 16;
        private const int SubkeySize = 32;

        public static string HashPassword(string password)
        {
            ArgumentNullException.ThrowIfNull(password);
            var salt = RandomNumberGenerator.GetBytes(SaltSize);
            var subkey = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA1, SubkeySize);
            // The array holds 1 + 16 + 32 = 49 bytes. Byte 0 is never written, so it stays 0x00
            // and serves as the format marker that verification checks.
            var output = new byte[1 + SaltSize + SubkeySize];
            Buffer.BlockCopy(salt, 0, output, 1, SaltSize);
            Buffer.BlockCopy(subkey, 0, output, 1 + SaltSize, SubkeySize);
            return Convert.ToBase64String(output);
        }

        public static bool VerifyHashedPassword(string hashedPassword, string password)
        {
            ArgumentNullException.ThrowIfNull(hashedPassword);
            ArgumentNullException.ThrowIfNull(password);
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(hashedPassword);
            }
            catch (FormatException)
            {
                // A string that is not valid base64 counts as a mismatch rather than an error.
                return false;
            }

            // Rejects any decoded value that is not 49 bytes long or whose marker byte is not
            // zero, before any derivation work is done.
            if (bytes.Length != 1 + SaltSize + SubkeySize || bytes[0] != 0)
                return false;

            var salt = bytes.AsSpan(1, SaltSize).ToArray();
            var subkey = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA1, SubkeySize);
            // Compares in time that does not depend on where the bytes first differ, so the timing
            // of a mismatch does not reveal how much of the subkey matched.
            return CryptographicOperations.FixedTimeEquals(subkey, bytes.AsSpan(1 + SaltSize));
        }

        public static string Hash(string input, string algorithm)
        {
            ArgumentNullException.ThrowIfNull(input);
            var data = Encoding.UTF8.GetBytes(input);
            // Matching is case-insensitive, so "SHA256" and "sha256" both work. Any other name
            // throws instead of falling back to a default algorithm.
            var hash = algorithm.ToLowerInvariant() switch
            {
                "sha256" => SHA256.HashData(data),
                "sha1" => SHA1.HashData(data),
                "md5" => MD5.HashData(data),
                _ => throw new InvalidOperationException($"Hash algorithm {algorithm} is not supported")
            };
            // The result is upper-case hex with two characters per byte, for example 64 characters
            // for SHA-256 and 32 for MD5.
            return Convert.ToHexString(hash);
        }
    }
}
