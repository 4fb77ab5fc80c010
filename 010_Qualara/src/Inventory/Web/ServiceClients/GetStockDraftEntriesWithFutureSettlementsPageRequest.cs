/*
 * Page request for stock draft entries with future settlements in one draft. StockDraftId,
 * Criteria, Count and Offset are required, and the constructor starts SortInfo as an empty list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesWithFutureSettlementsPageRequest : IRequest, IGetEntryPageRequestBase
{
	public GetStockDraftEntriesWithFutureSettlementsPageRequest()
	{
		SortInfo = new List<StockDraftEntrySortInfo>();
	}
		
	public required int Count { get; set; }
	public required AppendixOrFilter Criteria { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public IList<StockDraftEntrySortInfo> SortInfo { get; set; }
	public required int StockDraftId { get; set; }
}
