using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a RecalculateStockConsumptionOperation identified by the given id.
public class GetRecalculateStockConsumptionOperationRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the operation to return.
    /// </summary>
    public required int Id { get; set; }
}
