/*
 * Has the same members as CashPaymentSummaryItem and serves as the item type in
 * CashPaymentSummaryModel.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashPaymentSummaryItemModel
{
    public PosCashKind CashKind { get; set; }
    public string CashTypeDisplayName { get; set; } = null!;
    public int CashTypeId { get; set; }
    public int Quantity { get; set; }
    public decimal Value { get; set; }
}
