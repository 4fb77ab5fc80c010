/*
 * Loads all sales subscriptions page by page through the subscription API on first need and keeps
 * them in a public list for later reads.
 */
using System.Collections.Generic;
using System.Linq;

using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction;

public class SubscriptionsCache(ApiResolver apiResolver)
{
    public List<SalesSubscription> AllSubscriptions = [];

    public void CacheSubscriptionsIfNeeded()
    {
        // An empty list counts as not loaded, so if the API returned nothing, the next call
        // fetches every page again.
        if (AllSubscriptions.Any()) return;

        AllSubscriptions = EntityByPageRetriever.GetByPages<GetSalesSubscriptionsPageRequest, SalesSubscription>(
                pageArgs => new() { Offset = pageArgs.Offset, Count = pageArgs.Count },
                it => apiResolver.SubscriptionApiServiceClient.GetSalesSubscriptionsPage(it).UnwrapValue()
            )
            .ToList();
    }
}
