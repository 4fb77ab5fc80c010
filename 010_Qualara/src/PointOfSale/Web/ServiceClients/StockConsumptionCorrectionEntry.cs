/*
 * Amount for one account number in a stock consumption correction.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class StockConsumptionCorrectionEntry
{
    public int AccountNumber { get; set; }

    public decimal Amount { get; set; }
}
