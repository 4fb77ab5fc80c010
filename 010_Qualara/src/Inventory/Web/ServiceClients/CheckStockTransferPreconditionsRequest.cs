/*
 * Request whose only member is a required StockTransferCreationCriteria named Criteria.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckStockTransferPreconditionsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required StockTransferCreationCriteria Criteria { get; set; }
}
