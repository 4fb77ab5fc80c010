namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Logging;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Heartbeat request.
    /// </summary>
    [LogAsFrequentCall]
    public class HeartbeatRequest : Request
    {
        /// <summary>
        /// Gets or sets service registration id.
        /// </summary>
        public int ServiceRegistrationId { get; set; }

        /// <inheritdoc />
        public override void Validate()
        {
            // The registration id must pass the entity-id rule, so the default of 0 is rejected by
            // that check.
            Verify
                .Ensure(this, it => it.ServiceRegistrationId)
                .IsEntityId();
        }
    }
}
