/*
 * Outcomes of fetching BC Microsoft Cloud dimension values, including an API proxy error.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum GetBcMicrosoftCloudDimensionValuesResultCode
    {
        Success = 1,
        DimensionNotExists,
        ApiProxyError
    }
}
