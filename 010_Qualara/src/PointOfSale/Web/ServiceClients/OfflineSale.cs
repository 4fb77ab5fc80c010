/*
 * A sale recorded offline, with its items, creation time, identifier and amounts; the constructor
 * starts Items as an empty list.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class OfflineSale
{
    public decimal Amount { get; set; }

    public IList<OfflineSaleItem> Items { get; set; }

    public DateTimeOffset OfflineCreatedAt { get; set; }

    public string OfflineIdentifier { get; set; }

    public decimal PaymentAmount { get; set; }

    public decimal RoundedAmount { get; set; }

    public OfflineSale()
    {
        Items = new List<OfflineSaleItem>();
    }
}
