/*
 * Page request for stock drafts, with required Count and Offset. It may be filtered by a list of
 * draft kinds and by BoolFilterOptions on deletion.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }
	public Optional<IList<StockDraftKind>> DraftKinds { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }
	public required int Offset { get; set; }
}
