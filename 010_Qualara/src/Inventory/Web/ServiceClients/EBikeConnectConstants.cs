/*
 * Route and query parameter names shared by the connection callback and the connections page. The
 * callback URL and route name are relative paths with no leading slash, and the two query names
 * carry a callback result code and a stock organizational unit ID.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public static class EBikeConnectConstants
    {
        public const string CallbackUrl = "e-bike-connect/callback";

        public const string EBikeConnectConnectionsRouteName = "e-bike-connect-connections";

        public const string QueryParamCallbackResultCode = "e-bike-connect-callback-result-code";

        public const string QueryParamStockOuId = "stock-organizational-unit-id";
    }
}
