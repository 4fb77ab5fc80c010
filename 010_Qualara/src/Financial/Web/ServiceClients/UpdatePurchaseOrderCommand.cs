/*
 * Updates one purchase order by id and returns the duplicate check result and a code.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseOrderCommand
    : ICommandWithResult<UpdatePurchaseOrderResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdatePurchaseOrderResult>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<PurchaseOrder>> ModelUpdates { get; set; } = new();
    /// <summary>
    /// This optional flag travels beside the update list rather than inside it, so it applies to
    /// the command as a whole.
    /// </summary>
    public Optional<bool> SkipAutoOrder { get; set; }
}

public class UpdatePurchaseOrderResult
{
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdatePurchaseOrderResultCode Code { get; set; }
}
