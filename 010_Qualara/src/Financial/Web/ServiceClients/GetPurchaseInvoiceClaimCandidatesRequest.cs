/*
 * Request that names the purchase invoice whose claim candidates are wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceClaimCandidatesRequest : IRequest
{
    public required int PurchaseInvoiceId { get; set; }
}
