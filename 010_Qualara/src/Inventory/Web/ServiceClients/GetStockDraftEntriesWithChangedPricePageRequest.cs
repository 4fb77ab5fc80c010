/*
 * Page request for stock draft entries with a changed price. The draft id and the AppendixOrFilter
 * criteria are required alongside Count and Offset.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesWithChangedPricePageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }
	public required AppendixOrFilter Criteria { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public required int StockDraftId { get; set; }
}
