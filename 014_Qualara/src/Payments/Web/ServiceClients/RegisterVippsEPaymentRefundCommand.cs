/*
 * Command to register a refund on one Vipps e-payment. It carries a required decimal amount and an
 * external payment reference.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class RegisterVippsEPaymentRefundCommand : ICommand
{
    public required decimal Amount { get; set; }

    public required ExternalPaymentReference ExternalReference { get; set; }

    public required int PaymentId { get; set; }
}
