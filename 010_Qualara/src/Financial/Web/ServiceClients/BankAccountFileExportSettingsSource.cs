/*
 * Input shape for the same export settings, without Id or the setup link. Only IbanRequisites is
 * wrapped in Optional, and it holds IbanRequisitesSource rather than IbanRequisites.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountFileExportSettingsSource
{
    public string? BankAccountNumber { get; set; }

    public BankFileFormatKind BankFormat { get; set; }

    public string? BankRegistrationNumber { get; set; }

    public string? FileName { get; set; }

    public Optional<IbanRequisitesSource?> IbanRequisites { get; set; }

    public string? OutputFolder { get; set; }
}
