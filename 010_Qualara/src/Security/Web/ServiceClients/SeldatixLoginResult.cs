/*
 * Holds the outcome of a Seldatix login: a result code plus nullable token, token id, hash,
 * expiry, refresh-token and user fields.
 */
using Qualara.Core.Contract.Api.System;
using System;

namespace Qualara.Security.Web.ServiceClients;

public class SeldatixLoginResult
{
    public DateTimeOffset? ExpiresIn { get; set; }
    public TokenInfo? RefreshTokenInfo { get; set; }
    public SeldatixLoginResultCode ResultCode { get; set; }
    public string? Token { get; set; }
    public string? TokenId { get; set; }
    public string? TokenIdHash { get; set; }
    public UserInfo? UserInfo { get; set; }
}
