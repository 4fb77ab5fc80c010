/*
 * Request for one purchase invoice by Id, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceRequest : IRequest
{
    public required int Id { get; set; }
    public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
}
