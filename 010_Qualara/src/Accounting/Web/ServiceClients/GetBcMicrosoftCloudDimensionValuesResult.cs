/*
 * Result of a BCMicrosoftCloud dimension values call, carrying a result code, an API proxy error
 * and the list of dimension values.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetBcMicrosoftCloudDimensionValuesResult
{
    public BCMicrosoftCloudApiProxyError ApiProxyError { get; set; }

    public IList<BCMicrosoftCloudDimensionValueReference> DimensionValues { get; set; }

    public GetBcMicrosoftCloudDimensionValuesResultCode ResultCode { get; set; }

    /// <summary>
    /// DimensionValues starts as an empty list, so callers can iterate it even if nothing is added.
    /// </summary>
    public GetBcMicrosoftCloudDimensionValuesResult()
    {
        DimensionValues = new List<BCMicrosoftCloudDimensionValueReference>();
    }
}
