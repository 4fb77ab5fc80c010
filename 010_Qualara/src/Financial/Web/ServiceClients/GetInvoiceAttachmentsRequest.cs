/*
 * Request that carries a required integer InvoiceId and an optional BoolFilterOptions value for
 * the IsPdf filter.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceAttachmentsRequest : IRequest
    {
        public required int InvoiceId { get; set; }

        public Optional<BoolFilterOptions> IsPdf { get; set; }
    }
}
