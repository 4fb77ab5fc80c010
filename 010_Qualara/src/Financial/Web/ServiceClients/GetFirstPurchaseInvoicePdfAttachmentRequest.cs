/*
 * Request message holding one required integer PurchaseInvoiceId, which the object initializer has
 * to set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFirstPurchaseInvoicePdfAttachmentRequest : IRequest
    {
        public required int PurchaseInvoiceId { get; set; }
    }
}
