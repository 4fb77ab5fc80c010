/*
 * Request for purchase invoices by a list of ids, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesByIdsRequest : IRequest
{
    public required IList<int> Ids { get; set; }
    public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
}
