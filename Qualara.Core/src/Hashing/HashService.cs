/*
 * Implements IHashService over HashHelper. Plain data is hashed with SHA-256, while security
 * strings use the helper's password hashing and verification.
 */
namespace Qualara.Core.Hashing
{
    public class HashService : IHashService
    {
        public string Hash(string data) => HashHelper.Hash(data, "sha256");

        public string HashSecurityString(string data) => HashHelper.HashPassword(data);

        public bool VerifyHashedSecurityString(string hash, string data) =>
            HashHelper.VerifyHashedPassword(hash, data);
    }
}
