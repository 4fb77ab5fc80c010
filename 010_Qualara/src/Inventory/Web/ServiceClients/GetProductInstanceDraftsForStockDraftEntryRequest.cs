/*
 * Request for product instance drafts belonging to one stock draft entry.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceDraftsForStockDraftEntryRequest: IRequest
    {
        public required int StockDraftEntryId { get; set; }
    }
}
