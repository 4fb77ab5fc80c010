/*
 * Refresh token record for one UserId and LoginOption: its own CreatedAt and ExpiresOn, an
 * IsActive flag, and the creation and expiry times of the last access token.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class RefreshTokenModel
    {
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset ExpiresOn { get; set; }
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public DateTimeOffset LastAccessTokenCreatedAt { get; set; }
        public DateTimeOffset LastAccessTokenExpiresOn { get; set; }
        public LoginOption LoginOption { get; set; }
        public int UserId { get; set; }
    }
}
