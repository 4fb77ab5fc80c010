/*
 * Command to run a Flatpay settlement for a company on the terminal with the given serial number.
 * A required flag controls whether the terminal prints.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class PerformFlatpaySettlementCommand : ICommand
{
    public required int CompanyId { get; set; }

    public required bool DisableTerminalPrint { get; set; }

    public required string TerminalSerialNumber { get; set; }
}
