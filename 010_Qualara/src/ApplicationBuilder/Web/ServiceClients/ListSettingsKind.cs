/*
 * Names five list kinds numbered 1 to 5; a zero value matches no member.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum ListSettingsKind
{
    Tasks = 1,
    SalesOrders = 2,
    ProductInstances = 3,
    StockDrafts = 4,
    IncomingEmails = 5,
}
