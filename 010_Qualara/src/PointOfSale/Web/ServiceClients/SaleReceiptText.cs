/*
 * Receipt text and its generation time. Both are required, so initializers must set them.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReceiptText {
    public required DateTimeOffset GeneratedAt { get; set; }
    public required string ReceiptText { get; set; }
}
