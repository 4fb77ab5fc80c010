/*
 * Request for the invoices tied to one purchase delivery, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesByPurchaseDeliveryRequest : IRequest
{
    public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
    public required int PurchaseDeliveryId { get; set; }
}
