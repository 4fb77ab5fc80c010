/*
 * Resolves the sales subscription, customer subscription and actor service clients from the app
 * container once, when the object is constructed, and exposes them as read-only properties so
 * callers reuse the same three clients.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction;

public class ApiResolver
{
    public ISalesSubscriptionApiServiceClient SubscriptionApiServiceClient { get; }
    public ICustomerSubscriptionApiServiceClient CustomerSubscriptionApiServiceClient { get; }
    public IActorApiServiceClient ActorApiServiceClient { get; }

    public ApiResolver(IAppContainer appContainer)
    {
        SubscriptionApiServiceClient = appContainer.Resolve<ISalesSubscriptionApiServiceClient>();
        CustomerSubscriptionApiServiceClient = appContainer.Resolve<ICustomerSubscriptionApiServiceClient>();
        ActorApiServiceClient = appContainer.Resolve<IActorApiServiceClient>();
    }
}
