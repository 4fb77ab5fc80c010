/*
 * Update contract for BankAccountSetup. Its fields mirror the setup's, except that file export
 * settings arrive as a nested BankAccountFileExportSettingsUpdate. Nullable inner types let name,
 * identifier, unit and settings carry null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeBankAccountSetupModelUpdate : IModelUpdateContract<BankAccountSetup>
{
    public Optional<string?> BankName { get; set; }

    public Optional<string?> DraftIdentifier { get; set; }

    public Optional<BankExportMode> ExportMode { get; set; }

    public Optional<BankAccountFileExportSettingsUpdate?> FileExportSettingsUpdate { get; set; }

    public Optional<int?> OrganizationalUnitId { get; set; }
}
