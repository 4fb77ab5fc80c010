using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Cancels the payment started via <see cref="IStripeTerminalService.StartPaymentAsync"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="CancelStripePaymentCommandHandler"/>
/// </remarks>
public class CancelStripePaymentCommand : ICommand
{
    /// <summary>
    /// <see cref="StripeAccount.Id"/>
    /// </summary>
    public required int AccountId { get; set; }

    /// <summary>
    /// Terminal identifier provided by Stripe, obtained from <see cref="IStripeTerminalService.GetTerminals"/>,
    /// e.g. tmr_FzoHKmcq1YFf8Q
    /// </summary>
    public required string TerminalId { get; set; }
}
