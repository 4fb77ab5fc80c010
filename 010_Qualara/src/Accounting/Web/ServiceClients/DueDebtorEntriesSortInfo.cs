/*
 * Pairs a sort property with a direction; both are required, so object initializers must set them.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class DueDebtorEntriesSortInfo
{
    public required DueDebtorEntriesSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
