namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Commands;
    using System.Collections.Generic;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Commad for notifying remote service to start communication with a given service,
    /// as current service has come online.
    /// </summary>
    public class NotifyServiceIsOnlineCommand : Command
    {
        /// <summary>
        /// Gets or sets current service's name.
        /// </summary>
        public required string ServiceName { get; init; }

        /// <summary>
        /// Gets or sets a list of online services.
        /// </summary>
        public required IReadOnlyList<string> OnlineServices { get; init; }

        /// <inheritdoc/>
        public override void Validate()
        {
            // The name of the service that has come online must be non-blank.
            Verify
                .Ensure(this, it => it.ServiceName)
                .IsNotEmptyOrWhiteSpace();

            // The list may be empty, meaning no services are online, but it must not be null.
            Verify
                .Ensure(this, it => it.OnlineServices)
                .IsNotNull();
        }
    }
}
