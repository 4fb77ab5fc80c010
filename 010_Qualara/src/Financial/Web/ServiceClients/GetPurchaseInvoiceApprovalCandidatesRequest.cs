/*
 * Request that names the purchase invoice whose approval candidates are wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceApprovalCandidatesRequest : IRequest
{
    public required int PurchaseInvoiceId { get; set; }
}
