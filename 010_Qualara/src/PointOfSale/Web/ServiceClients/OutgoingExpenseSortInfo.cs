/*
 * Sort order for outgoing expenses: a required property to sort by and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingExpenseSortInfo
{
    public required OutgoingExpenseSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
