namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Validation.Guards.Validators;
    using Qualara.Core.Validation.Guards;

    /// <summary>
    /// Request for entites with system name for unique check.
    /// </summary>
    public abstract class EntitySystemNameRequest<T> : Request where T : IHaveSystemName
    {
        /// <summary>
        /// Gets or sets system name.
        /// </summary>
        public required string SystemName { get; init; }

        /// <inheritdoc />
        public override void Validate()
        {
            // The system name must pass the shared system-name rule before any uniqueness lookup
            // runs.
            Verify
                .Ensure(this, it => it.SystemName)
                .IsSystemName();
        }
    }
}
