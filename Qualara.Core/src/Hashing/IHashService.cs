/*
 * Hashes plain data, hashes security strings, and checks a security string against a given hash.
 */
namespace Qualara.Core.Hashing
{
	public interface IHashService
	{
		string Hash(string data);

		string HashSecurityString(string data);

		bool VerifyHashedSecurityString(string hash, string data);
	}
}
