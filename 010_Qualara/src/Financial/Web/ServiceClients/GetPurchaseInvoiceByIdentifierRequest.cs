/*
 * Request for one purchase invoice by its string identifier, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceByIdentifierRequest : IRequest
{
    public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
    public required string PurchaseInvoiceIdentifier { get; set; }
}
