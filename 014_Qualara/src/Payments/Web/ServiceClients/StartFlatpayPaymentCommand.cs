/*
 * Command that starts a Flatpay terminal payment. Every field is required: the decimal amount, the
 * API kind and the payment kind, the company id, the terminal serial number and a caller-chosen
 * payment identifier. A flag turns terminal prints off.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class StartFlatpayPaymentCommand : ICommand
{
    public required decimal Amount { get; set; }

    public required FlatpayApiKind ApiKind { get; set; }

    public required int CompanyId { get; set; }

    public required bool DisableTerminalPrints { get; set; }

    public required FlatpayPaymentKind Kind { get; set; }

    public required string PaymentIdentifier { get; set; }

    public required string TerminalSerialNumber { get; set; }
}
