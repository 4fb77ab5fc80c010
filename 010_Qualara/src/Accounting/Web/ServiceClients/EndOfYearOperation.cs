/*
 * Records an end of year operation with its creation info and current financial period;
 * OrganizationalUnitId is null when no unit is set.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("EndOfYearOperation Id={Id}")]
public class EndOfYearOperation
{
    public ModificationInfo CreatedInfo { get; set; }
    public FinancialPeriod CurrentFinancialPeriod { get; set; }
    public int Id { get; set; }
    public int? OrganizationalUnitId { get; set; }
}
