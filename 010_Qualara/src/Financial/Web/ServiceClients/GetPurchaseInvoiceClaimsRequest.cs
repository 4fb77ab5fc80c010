/*
 * Request that names the purchase invoice whose claims are wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceClaimsRequest : IRequest
{
    public required int PurchaseInvoiceId { get; set; }
}
