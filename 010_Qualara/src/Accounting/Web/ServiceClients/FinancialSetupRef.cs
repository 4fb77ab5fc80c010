/*
 * Assigns a financial setup, by id, to an organizational unit.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialSetupRef Id={Id}")]
public class FinancialSetupRef
{
    public int FinancialSetupId { get; set; }
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }
}
