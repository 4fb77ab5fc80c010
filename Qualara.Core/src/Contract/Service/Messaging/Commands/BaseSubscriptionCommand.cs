/*
 * Shared base for subscription commands, holding the message type name and the subscriber, and
 * validating both before the command runs.
 */
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Service.Messaging.Subscriptions;
using Qualara.Core.Validation.Guards.Validators;
using Qualara.Core.Validation.Guards;

namespace Qualara.Core.Contract.Service.Messaging.Commands
    ;

public abstract class BaseSubscriptionCommand : Command
{
    public required string MessageTypeName { get; init; }
    public required SubscriberInfo SubscriberInfo { get; init; }

    public override void Validate()
    {
        // The message type name must contain at least one character that is not whitespace.
        Verify.Ensure(this, it => it.MessageTypeName)
            .IsNotEmptyOrWhiteSpace();

        // SubscriberInfo implements ICanBeValidated, and its own Validate requires a service name
        // and an entity-id registration id.
        Verify.Ensure(this, it => it.SubscriberInfo)
            .IsValid();
    }
}
