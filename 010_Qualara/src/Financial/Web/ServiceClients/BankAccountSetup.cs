/*
 * Bank account setup with a bank name, draft identifier, export mode and optional file export
 * settings. OrganizationalUnitId may be null, and the debugger shows Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("BankAccountSetup Id={Id}")]
public class BankAccountSetup
{
    public string? BankName { get; set; }

    public string DraftIdentifier { get; set; }

    public BankExportMode ExportMode { get; set; }

    public BankAccountFileExportSettings? FileExportSettings { get; set; }

    public int Id { get; set; }

    public int? OrganizationalUnitId { get; set; }
}
