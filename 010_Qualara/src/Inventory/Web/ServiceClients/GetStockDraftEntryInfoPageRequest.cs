/*
 * Page request for stock draft entry info. It may be filtered by appendix ids or appendix numbers,
 * and Count and Offset are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntryInfoPageRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<IList<int>> AppendixIds { get; set; }
	public Optional<IList<int>> AppendixNumbers { get; set; }
	public required int Count { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
}
