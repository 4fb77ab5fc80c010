/*
 * Command that cancels a stock consumption recalculation, identified by its operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Both result interfaces name CancelRecalculateStockConsumptionResultCode as the result type, so
/// the two declarations must stay the same.
/// </summary>
public class CancelRecalculateStockConsumptionCommand : ICommandWithResult<CancelRecalculateStockConsumptionResultCode>, ICommand, IRequest, IPolymorphicModel, IReturnResultContract<CancelRecalculateStockConsumptionResultCode>
{
    public required int OperationId { get; set; }
}
