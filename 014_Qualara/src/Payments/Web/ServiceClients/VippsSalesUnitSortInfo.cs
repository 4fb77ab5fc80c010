/*
 * One sort key for sales unit pages: a required sort property and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsSalesUnitSortInfo
{
    public required VippsSalesUnitSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
