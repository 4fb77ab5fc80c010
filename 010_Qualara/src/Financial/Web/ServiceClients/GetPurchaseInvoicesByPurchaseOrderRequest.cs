/*
 * Request for one purchase order's invoices. Both the order id and the PurchaseInvoiceProperties
 * selection are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesByPurchaseOrderRequest : IRequest
{
	public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
	public required int PurchaseOrderId { get; set; }
}
