/*
 * Request for one purchase invoice's attachments, optionally filtered by IsPdf options.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceAttachmentsRequest : IRequest
{
    public Optional<BoolFilterOptions> IsPdf { get; set; }
    public required int PurchaseInvoiceId { get; set; }
}
