/*
 * Error code and message returned by the Economic API proxy.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicApiProxyError
{
    public string ErrorCode { get; set; }
    public string Message { get; set; }
}
