/*
 * One sort criterion for draft entries: the property and its direction, both required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class DraftEntrySortInfo
{
    public required DraftEntrySortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
