/*
 * Outcome of storing an offline sale: a result kind, the sale id and identifier, and a product
 * identifier that was not found.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class OfflineStoreSaleResult
{
    public string NotFoundProductIdentifier { get; set; }

    public OfflineStoreSaleResultKind ResultKind { get; set; }

    public int SaleId { get; set; }

    public string SaleIdentifier { get; set; }
}
