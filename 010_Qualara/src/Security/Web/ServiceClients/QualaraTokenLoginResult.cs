/*
 * Login result holding a LoginResultCode, the token with its id and id hash, refresh token info,
 * user info and an expiry.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Security.Web.ServiceClients
{
    public class QualaraTokenLoginResult
    {
        /// <summary>
        /// Typed as a nullable DateTimeOffset, so it holds a point in time rather than a duration,
        /// and it can be null.
        /// </summary>
        public DateTimeOffset? ExpiresIn
        {
            get;
            set;
        }

        public TokenInfo RefreshTokenInfo
        {
            get;
            set;
        }

        public LoginResultCode ResultCode
        {
            get;
            set;
        }

        public string Token
        {
            get;
            set;
        }

        public string TokenId
        {
            get;
            set;
        }

        public string TokenIdHash
        {
            get;
            set;
        }

        public UserInfo UserInfo
        {
            get;
            set;
        }
    }
}
