/*
 * Accounting-wide settings record with flags for whether creditor and debtor preferences are kept
 * on the metadata level. The debugger shows it by Id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountingGlobalSettings Id={Id}")]
public class AccountingGlobalSettings {
    public int Id { get; set; }
    public bool MaintainCreditorPreferencesOnMetadataLevel { get; set; }
    public bool MaintainDebtorPreferencesOnMetadataLevel { get; set; }
}
