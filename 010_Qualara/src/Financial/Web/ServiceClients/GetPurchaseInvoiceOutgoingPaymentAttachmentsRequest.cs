/*
 * Request for one outgoing payment's invoice attachments, optionally filtered by IsPdf options.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceOutgoingPaymentAttachmentsRequest : IRequest
{
    public Optional<BoolFilterOptions> IsPdf { get; set; }
    public required int OutgoingPaymentId { get; set; }
}
