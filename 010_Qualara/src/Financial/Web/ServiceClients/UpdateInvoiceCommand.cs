/*
 * Asks for a list of field updates to be applied to the invoice with the given id. Its typed
 * result reports a result code, a duplicate check and any stock allocations that failed.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateInvoiceCommand
    : ICommandWithResult<UpdateInvoiceResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdateInvoiceResult>
{
    public required int EntityId { get; set; }
    /// <summary>
    /// The list defaults to empty, so a command built without updates still carries a list and not
    /// null.
    /// </summary>
    public List<IModelUpdateContract<InvoiceModificationContext>> ModelUpdates { get; set; } = new();
}

public class UpdateInvoiceResult
{
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdateInvoiceResultCode Code { get; set; }
    /// <summary>
    /// Stock allocation failures appear on this result and on the sales order result, not on the
    /// other update results.
    /// </summary>
    public FailedStockAllocations FailedAllocations { get; set; }
}
