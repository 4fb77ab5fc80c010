/*
 * Carries the updates for a purchase invoice attachment, found by entity id. The update list
 * defaults to empty, and the result is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseInvoiceAttachmentCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<PurchaseInvoiceAttachment>> ModelUpdates { get; set; } = new();
}
