/*
 * Command naming an EPay transaction by a required long id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class CancelEPayPaymentCommand : ICommand
{
    public required long EPayTransactionId { get; set; }
}
