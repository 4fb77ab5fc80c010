/*
 * Ties a financial account to an organizational unit for filtering import entry matches, with
 * creation and update info; only the organizational unit id is required in initializers.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FilterImportEntriesMatchesByOrganizationalUnit Id={Id}")]
public class FilterImportEntriesMatchesByOrganizationalUnit
{
    public ModificationInfo CreatedInfo { get; set; }
    public FinancialAccount FinancialAccount { get; set; }
    public int FinancialAccountId { get; set; }
    public int Id { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
