using System.Diagnostics.CodeAnalysis;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Periods are doubles, so fractions of a minute are possible; 0.5 means 30 seconds.
    /// </summary>
    public class TokenSettings
    {
        /// <summary>
        /// Validity of an access token in minutes.
        /// </summary>
        public double AccessTokenExpirationPeriodInMinutes { get; set; }

        /// <summary>
        /// validity of a refresh token in minutes.
        /// </summary>
        public double RefreshTokenExpirationPeriodInMinutes { get; set; }
    }
}
