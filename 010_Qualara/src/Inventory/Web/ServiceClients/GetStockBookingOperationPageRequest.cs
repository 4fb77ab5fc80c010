/*
 * Page request for stock booking operations. Count and Offset are required, and StockDraftId is an
 * Optional filter that may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockBookingOperationPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public Optional<int> StockDraftId { get; set; }
}
