/*
 * Request whose only member is a required PurchaseInvoiceId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest : IRequest
    {
        public required int PurchaseInvoiceId { get; set; }
    }
}
