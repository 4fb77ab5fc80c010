/*
 * Names one property and a direction to sort sales subscriptions by; both must be set in object
 * initializers.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionSortInfo
{
    public required SalesSubscriptionSortProperty Property
    {
        get;
        set;
    }
    public required SortDirection SortDirection
    {
        get;
        set;
    }
}
