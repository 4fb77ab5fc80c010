/*
 * Result codes for the connection's authentication callback: success, or a failure in callback
 * content, authentication state, stock unit, code exchange, refresh token or tenant.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum EBikeConnectAuthenticationCallbackResultCode
    {
        Success = 1,

        InvalidCallbackContent = 2,

        InvalidAuthenticationState = 3,

        NoStockOrganizationalUnit = 4,

        CodeExchangeError = 5,

        NoRefreshToken = 6,

        NoTenant = 7,
    }
}
