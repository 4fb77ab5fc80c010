/*
 * Builds token info from a claims identity or from a token generation context.
 */
using Qualara.Core.Contract.Api.System;
using System.Security.Claims;

namespace Qualara.Core.Tokens
{
    public interface ITokenGenerator
    {
        TokenInfo GenerateFromIdentity(ClaimsIdentity claimsIdentity);

        TokenInfo Generate(TokenGenerationContext tokenGenerationContext);
    }
}
