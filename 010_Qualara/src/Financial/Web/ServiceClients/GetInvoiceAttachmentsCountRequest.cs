/*
 * Request that carries a required InvoiceAttachmentFilter, which the object initializer must
 * supply.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceAttachmentsCountRequest : IRequest
    {
        public required InvoiceAttachmentFilter Filter { get; set; }
    }
}
