/*
 * Page result of stock draft entries with two extras beside the entries: an Optional read-only
 * list of original stock dates and a nullable total cost price. The constructor sets Entries to an
 * empty list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesPageResult : IPageResult<StockDraftEntry>
{
	public GetStockDraftEntriesPageResult()
	{
		Entries = new List<StockDraftEntry>();
	}

	public IList<StockDraftEntry> Entries { get; set; }
	public Optional<IReadOnlyList<StockDraftEntryOriginalStockDate>> OriginalStockDates { get; set; }
	public int? OverallEntryCount { get; set; }
	public decimal? TotalCostPrice { get; set; }
}
