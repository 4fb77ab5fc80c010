/*
 * Command yielding a Unit result for a required list of payment link message ids; required only
 * forces assignment, so the list may still be empty.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class RetrySendingPaymentLinkMessagesCommand : ICommandWithResult<Unit>
{
    public required List<int> PaymentLinkMessageIds { get; set; }
}
