/*
 * Names one property to sort period parts by and its direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialPeriodPartSortInfo
{
    /// <summary>
    /// required forces both members to be set in the object initializer; leaving either out fails
    /// to compile.
    /// </summary>
    public required FinancialPeriodPartSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
