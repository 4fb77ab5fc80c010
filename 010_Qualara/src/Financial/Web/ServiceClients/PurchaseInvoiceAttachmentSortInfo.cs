/*
 * Sort property and direction for attachment lists; both are required, so every object initializer
 * must set them.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class PurchaseInvoiceAttachmentSortInfo {
   public required PurchaseInvoiceAttachmentSortProperty Property { get; set; }
   public required SortDirection SortDirection { get; set; }
}
