/*
 * Updates one purchase invoice by id and returns its own result type instead of Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseInvoiceCommand
    : ICommandWithResult<UpdatePurchaseInvoiceResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdatePurchaseInvoiceResult>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<PurchaseInvoice>> ModelUpdates { get; set; } = new();
}

public class UpdatePurchaseInvoiceResult
{
    /// <summary>
    /// Holds the duplicate check result and a code, but no allocation failures.
    /// </summary>
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdatePurchaseInvoiceResultCode Code { get; set; }
}
