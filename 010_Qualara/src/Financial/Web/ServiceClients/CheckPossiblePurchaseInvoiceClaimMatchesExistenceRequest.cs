/*
 * Request carrying one required PurchaseInvoiceId that every initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckPossiblePurchaseInvoiceClaimMatchesExistenceRequest : IRequest
    {
        public required int PurchaseInvoiceId { get; set; }
    }
}
