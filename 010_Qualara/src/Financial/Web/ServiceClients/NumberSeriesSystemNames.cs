/*
 * Holds number series name constants.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class NumberSeriesSystemNames
{
    /// <summary>
    /// The stored string is "SaleOrderIdentifier", without the s in the member name.
    /// </summary>
    public const string SalesOrderIdentifier = "SaleOrderIdentifier";
}
