/*
 * Wraps a Value of type T with a HasError flag and an Error; HasError is set on its own and is not
 * derived from Error.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicApiResult<T>
{
    public EconomicApiProxyError Error { get; set; }
    public bool HasError { get; set; }
    public T Value { get; set; }
}
