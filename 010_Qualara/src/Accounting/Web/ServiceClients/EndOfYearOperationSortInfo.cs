/*
 * Sort property plus direction for end of year operations; both must be set in initializers.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class EndOfYearOperationSortInfo
{
    public required EndOfYearOperationSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
