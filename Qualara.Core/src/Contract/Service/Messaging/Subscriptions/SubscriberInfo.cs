/*
 * Identifies a subscribing service by name and registration id, and validates both.
 */
using Qualara.Core.Validation.Guards.Validators;
using Qualara.Core.Validation.Guards;

namespace Qualara.Core.Contract.Service.Messaging.Subscriptions
    ;

public class SubscriberInfo : ICanBeValidated
{
    public string ServiceName { get; set; }
    public int ServiceRegistrationId { get; set; }

    public void Validate()
    {
        Verify.Ensure(this, it => it.ServiceName)
            .IsNotNullOrWhiteSpace();

        // The registration id must pass the entity-id rule.
        Verify.Ensure(this, it => it.ServiceRegistrationId)
            .IsEntityId();
    }
}
