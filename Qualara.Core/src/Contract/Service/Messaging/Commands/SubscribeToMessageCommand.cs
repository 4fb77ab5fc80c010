/*
 * A subscription command that adds a subscription kind to the message type and subscriber
 * validated in its base class.
 */
using Qualara.Core.Contract.Service.Messaging.Subscriptions;
using Qualara.Core.Data;

namespace Qualara.Core.Contract.Service.Messaging.Commands
    ;

[GlobalDatabaseContext]
public class SubscribeToMessageCommand : BaseSubscriptionCommand
{
    public SubscriptionKind SubscriptionKind { get; set; }
}
