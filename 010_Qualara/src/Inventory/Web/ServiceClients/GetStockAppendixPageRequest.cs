/*
 * Filter and paging parameters for requesting a page of stock appendixes. Count and Offset are
 * required, so any object initializer must set both; the Optional and nullable members may be left
 * out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockAppendixPageRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<IList<int>> AppendixNumbers { get; set; }
	public Optional<IList<InventoryAppendixSourceModel>> AppendixSources { get; set; }
	public required int Count { get; set; }
	public Optional<BoolFilterOptions> HasReservationsOptions { get; set; }
	public Optional<bool> HaveStockEntries { get; set; }
	public Optional<IList<int>> Ids { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public Optional<IList<string>> StockAppendixSourceTypes { get; set; }
	public Optional<DateTimeOffset> StockDateFrom { get; set; }
	public Optional<DateTimeOffset> StockDateTo { get; set; }
}
