/*
 * Every export setting here is wrapped in Optional, unlike the Source shape.
 * ChangeBankAccountSetupModelUpdate nests this type as FileExportSettingsUpdate, so setup edits
 * and export-setting edits travel in one update.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountFileExportSettingsUpdate
{
    public Optional<string?> BankAccountNumber { get; set; }

    public Optional<BankFileFormatKind> BankFormat { get; set; }

    public Optional<string?> BankRegistrationNumber { get; set; }

    public Optional<string?> FileName { get; set; }

    public Optional<IbanRequisitesSource?> IbanRequisites { get; set; }

    public Optional<string?> OutputFolder { get; set; }
}
