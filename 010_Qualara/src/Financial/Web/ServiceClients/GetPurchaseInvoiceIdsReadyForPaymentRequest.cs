/*
 * Request that carries a required concrete List of purchase invoice ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceIdsReadyForPaymentRequest : IRequest
{
    public required List<int> PurchaseInvoiceIds { get; set; }
}
