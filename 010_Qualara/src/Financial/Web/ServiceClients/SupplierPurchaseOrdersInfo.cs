namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// For one supplier, counts its draft purchase orders and may hold a nullable SingleDraftOrder
/// descriptor.
/// </summary>
public class SupplierPurchaseOrdersInfo
{
    public int DraftOrdersCount { get; set; }
    public PurchaseOrderDescriptor? SingleDraftOrder { get; set; }
    public int SupplierActorId { get; set; }
}
