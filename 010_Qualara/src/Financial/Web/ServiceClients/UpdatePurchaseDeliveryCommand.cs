/*
 * Updates one purchase delivery by id and returns a typed result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseDeliveryCommand
    : ICommandWithResult<UpdatePurchaseDeliveryResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdatePurchaseDeliveryResult>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<PurchaseDelivery>> ModelUpdates { get; set; } = new();
}

public class UpdatePurchaseDeliveryResult
{
    /// <summary>
    /// The duplicate check result comes back next to the result code. Unlike the invoice and sales
    /// order results, this one has no stock allocation field.
    /// </summary>
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdatePurchaseDeliveryResultCode Code { get; set; }
}
