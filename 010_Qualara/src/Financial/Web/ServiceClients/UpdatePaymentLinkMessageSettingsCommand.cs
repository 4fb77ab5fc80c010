/*
 * Sends a list of updates for the payment link message settings of one entity. The list starts
 * empty, and the command returns Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePaymentLinkMessageSettingsCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<PaymentLinkMessagesSettings>> ModelUpdates { get; set; } = new();
}
