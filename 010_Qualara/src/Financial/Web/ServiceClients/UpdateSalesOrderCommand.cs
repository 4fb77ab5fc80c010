/*
 * Updates one sales order by id. Its result carries a duplicate check, a code and any failed stock
 * allocations.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateSalesOrderCommand
    : ICommandWithResult<UpdateSalesOrderResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdateSalesOrderResult>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<SalesOrder>> ModelUpdates { get; set; } = new();
}

public class UpdateSalesOrderResult
{
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdateSalesOrderResultCode Code { get; set; }
    /// <summary>
    /// The invoice result is the only other shown result with this field.
    /// </summary>
    public FailedStockAllocations FailedAllocations { get; set; }
}
