/*
 * Carries an issued token with its id and expiry time, plus a short hex fingerprint of the id that
 * is computed again on each read of TokenIdHash.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.System;

[PublicModel]
public class TokenInfo
{
    public TokenInfo(string tokenId, string token, DateTimeOffset expiresIn)
    {
        TokenId = tokenId;
        Token = token;
        ExpiresIn = expiresIn;
    }

    public string TokenId { get; }

    public string TokenIdHash => GetGuidHashInHex(TokenId);

    public string Token { get; }

    public DateTimeOffset ExpiresIn { get; }

    public static string GetGuidHashInHex(string guid)
    {
        // An id that does not parse as a GUID, or that is the all-zero GUID, yields an empty
        // string instead of a hash.
        if (!Guid.TryParse(guid, out var parsed) || parsed == Guid.Empty)
        {
            return "";
        }

        // Formats the GUID's 32-bit hash as exactly eight lowercase hex digits; a negative hash
        // shows as its two's complement, so -1 becomes ffffffff.
        return parsed.GetHashCode().ToString("x8");
    }
}
