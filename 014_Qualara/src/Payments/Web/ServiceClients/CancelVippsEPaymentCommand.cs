using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Cancels the payment started previously via <see cref="ICreateVippsEPaymentCommandHandler"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="CancelVippsEPaymentCommandHandler"/>
/// </remarks>
public class CancelVippsEPaymentCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsEPayment.Id"/>
    /// </summary>
    public required int PaymentId { get; set; }
}
