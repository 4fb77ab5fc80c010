/*
 * Outcome of a login by refresh token: a RefreshTokenLoginResultCode plus a Token string, TokenId,
 * TokenIdHash, refresh TokenInfo and UserInfo. ExpiresIn is typed as a nullable point in time, not
 * a duration.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Security.Web.ServiceClients
{
    public class RefreshTokenLoginResult
    {
        public DateTimeOffset? ExpiresIn { get; set; }
        public TokenInfo RefreshTokenInfo { get; set; }
        public RefreshTokenLoginResultCode ResultCode { get; set; }
        public string Token { get; set; }
        public string TokenId { get; set; }
        public string TokenIdHash { get; set; }
        public UserInfo UserInfo { get; set; }
    }
}
