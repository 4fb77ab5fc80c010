/*
 * Request that names the purchase invoice whose preprocess state is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicePreprocessStateRequest : IRequest
{
    public required int PurchaseInvoiceId { get; set; }
}
