/*
 * Request carrying one required purchase-invoice id, which every object initializer must set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceStockAdjustmentDifferenceRequest : IRequest
{
	public required int PurchaseInvoiceId { get; set; }
}
