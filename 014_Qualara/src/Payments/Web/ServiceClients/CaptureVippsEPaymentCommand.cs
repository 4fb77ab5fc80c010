using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Captures the payment started previously via <see cref="ICreateVippsEPaymentCommandHandler"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="CaptureVippsEPaymentCommandHandler"/>
/// </remarks>
public class CaptureVippsEPaymentCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsEPayment.Id"/>
    /// </summary>
    public required int PaymentId { get; set; }
}
