/*
 * Page result of StockBookingOperation items. The constructor gives Entries an empty list, so a
 * new result starts with zero entries rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockBookingOperationPageResult : IPageResult<StockBookingOperation>
{
	public GetStockBookingOperationPageResult()
	{
		Entries = new List<StockBookingOperation>();
	}

	public IList<StockBookingOperation> Entries { get; set; }
	public int? OverallEntryCount { get; set; }
}
