/*
 * Pairs a property of unsettled entries with a sort direction; both must be set.
 */
namespace Qualara.Accounting.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class UnsettledEntriesSortInfo
{
    public required UnsettledEntriesSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
