/*
 * Sort order for customer subscriptions. Both the property and the direction are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionSortInfo
{
    public required CustomerSubscriptionSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
