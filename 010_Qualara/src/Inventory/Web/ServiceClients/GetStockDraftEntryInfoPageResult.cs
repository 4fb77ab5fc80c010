/*
 * Page result of StockDraftEntryInfo items. Entries starts as an empty list, and OverallEntryCount
 * stays null unless it is set.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntryInfoPageResult : IPageResult<StockDraftEntryInfo>
{
	public GetStockDraftEntryInfoPageResult()
	{
		Entries = new List<StockDraftEntryInfo>();
	}

	public IList<StockDraftEntryInfo> Entries { get; set; }
	public int? OverallEntryCount { get; set; }
}
