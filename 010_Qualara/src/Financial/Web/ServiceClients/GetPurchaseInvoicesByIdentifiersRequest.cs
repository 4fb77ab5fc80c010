/*
 * Request for purchase invoices by a list of string identifiers, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesByIdentifiersRequest : IRequest
{
    public required IList<string> Identifiers { get; set; }
    public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
}
