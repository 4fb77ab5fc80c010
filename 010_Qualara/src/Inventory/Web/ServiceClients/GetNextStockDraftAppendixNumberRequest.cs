/*
 * Requests the next appendix number for the stock draft given by the required StockDraftId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNextStockDraftAppendixNumberRequest : IRequest
    {
        public required int StockDraftId { get; set; }
    }
}
