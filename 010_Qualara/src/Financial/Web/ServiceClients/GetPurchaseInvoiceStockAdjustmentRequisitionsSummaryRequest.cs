/*
 * Request whose two ids are both wrapped in Optional and neither is required, so an empty object
 * initializer still compiles.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest: IRequest
	{
		public Optional<int> FromRequisitionId { get; set; }

		public Optional<int> PurchaseInvoiceId { get; set; }
	}
}
