using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a RecalculateStockConsumptionOperationModel identified by the given id.
public class GetRecalculateStockConsumptionOperationModelRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the operation to return.
    /// </summary>
    public required int OperationId { get; set; }
}
