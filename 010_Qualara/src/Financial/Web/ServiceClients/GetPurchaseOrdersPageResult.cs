/*
 * Page result of purchase orders with a nullable overall count. Entries starts as an empty list
 * from the constructor.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrdersPageResult : IPageResult<PurchaseOrder>
{
	public IList<PurchaseOrder> Entries { get; set; }

	public int? OverallEntryCount { get; set; }

	public GetPurchaseOrdersPageResult()
	{
		Entries = [];
	}
}
