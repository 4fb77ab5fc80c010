/*
 * Flags choosing which purchase invoice parts to include.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum PurchaseInvoiceProperties
{
    Basic = 0,
    Items = 1,
    ItemsInstanceDrafts = 2,
    AccountingFlows = 4,
    ReferencedInstanceDrafts = 8,
    /// <summary>
    /// Equals 15, the bits 1 to 8 combined; LastApprovalRequest (16) is not part of it.
    /// </summary>
    ForAccountingBooking = Items | ItemsInstanceDrafts | AccountingFlows | ReferencedInstanceDrafts,
    LastApprovalRequest = 16,
}
