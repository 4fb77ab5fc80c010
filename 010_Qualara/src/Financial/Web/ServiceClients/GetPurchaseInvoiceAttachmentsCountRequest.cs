/*
 * Request that carries a required filter object for counting invoice attachments.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceAttachmentsCountRequest : IRequest
{
    public required PurchaseInvoiceAttachmentFilter Filter { get; set; }
}
