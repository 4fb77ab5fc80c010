/*
 * Request with a required StockDraftId and a required AppendixOrFilter as its Criteria, both set
 * by the initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckStockDraftEntriesWithChangedPriceExistRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required AppendixOrFilter Criteria { get; set; }
    public required int StockDraftId { get; set; }
}
