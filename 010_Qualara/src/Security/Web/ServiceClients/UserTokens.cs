/*
 * Pairs an access token with a refresh token that may be null.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Security.Web.ServiceClients;

public class UserTokens
{
    public TokenInfo AccessToken { get; set; }
    public TokenInfo? RefreshToken { get; set; }
}
