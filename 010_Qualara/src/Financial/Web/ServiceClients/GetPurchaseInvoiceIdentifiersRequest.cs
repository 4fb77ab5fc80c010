/*
 * Request that carries a required list of purchase invoice ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceIdentifiersRequest : IRequest
{
    public required IList<int> Ids { get; set; }
}
