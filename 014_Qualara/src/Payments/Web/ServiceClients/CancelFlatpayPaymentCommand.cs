using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Cancels the payment started via <see cref="FlatpayTerminalClient.StartPaymentAsync"/>
/// </summary>
/// <remarks>
/// Handled by <see cref="CancelFlatpayPaymentCommandHandler"/>
/// </remarks>
public class CancelFlatpayPaymentCommand : ICommand
{
    /// <summary>
    /// <see cref="FlatpayCompany.Id"/>
    /// </summary>
    public required int CompanyId { get; set; }

    /// <summary>
    /// Payment identifier provided by FLATPAY, obtained from <see cref="FlatpayTerminalClient.StartPaymentAsync"/>. 
    /// All the single-character letters will become upper-case, e.g. 0c73bcaef080 -> 0C73BCAEF080.
    /// </summary>
    public required string PaymentIdentifier { get; set; }

    /// <summary>
    /// <see cref="FlatpayTerminal.SerialNumber"/>
    /// </summary>
    public required string TerminalSerialNumber { get; set; }
}
