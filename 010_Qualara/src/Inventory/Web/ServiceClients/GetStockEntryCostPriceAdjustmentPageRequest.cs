/*
 * Page request for stock entry cost price adjustments. Every filter is Optional: single ids for
 * appendix, product and source appendix, and id lists for stock entries. Count and Offset are
 * required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntryCostPriceAdjustmentPageRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<int> AppendixId { get; set; }
	public required int Count { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public Optional<int> ProductId { get; set; }
	public Optional<int> SourceAppendixId { get; set; }
	public Optional<IList<int>> SourceStockEntryIds { get; set; }
	public Optional<IList<int>> StockEntryIds { get; set; }
}
