/*
 * Reports a code, the booking operation state, and nullable requisition ids that may be absent.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class BookStockDraftEntriesResult
{
    public BookStockDraftEntriesResultCode Code { get; set; }
    public int? PendingRequisitionId { get; set; }
    public int? RequisitionId { get; set; }

    public StockBookingOperationState State { get; set; }
}
