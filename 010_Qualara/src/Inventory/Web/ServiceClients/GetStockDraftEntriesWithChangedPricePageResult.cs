/*
 * Page result of stock draft entries with a changed price. The constructor starts Entries as an
 * empty list instead of null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesWithChangedPricePageResult: IPageResult<StockDraftEntry>
{
	public GetStockDraftEntriesWithChangedPricePageResult()
	{
		Entries = new List<StockDraftEntry>();
	}

	public IList<StockDraftEntry> Entries { get; set; }
	public int? OverallEntryCount { get; set; }
}
