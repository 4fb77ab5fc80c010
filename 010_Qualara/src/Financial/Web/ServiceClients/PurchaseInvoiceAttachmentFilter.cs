/*
 * Narrows attachment queries to a list of purchase invoice ids, wrapped in Optional.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class PurchaseInvoiceAttachmentFilter {
   public Optional<List<int>> PurchaseInvoiceIds { get; set; }
}
