/*
 * Result of printing exchange labels, given as a single result code.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintExchangeLabelsResult
{
    public PrintExchangeLabelsResultCode Code { get; set; }
}
