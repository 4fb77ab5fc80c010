/*
 * Request with a required StockDraftId and DraftEntryFilter, plus an Optional-wrapped
 * DraftEntryIds that may be left out of the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetResetStockCostPricesEntriesCountRequest : IRequest
{
  public Optional<EntryIds> DraftEntryIds { get; set; }
  public required DraftEntryFilter Filter { get; set; }
  public required int StockDraftId { get; set; }
}
