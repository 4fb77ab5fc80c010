namespace Qualara.Core.Contract.Api.Audit;

/// <summary>
/// Represents a cleanup operation performed on audit logs.
/// </summary>
public class AuditLogCleanupRecord : IDomainEntity
{
    /// <summary>
    /// Primary key of the cleanup record.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The timestamp when the cleanup was performed.
    /// </summary>
    public DateTimeOffset PerformedAt { get; set; }

    /// <summary>
    /// The threshold date used for deleting old audit logs.
    /// </summary>
    public DateTimeOffset ThresholdDate { get; set; }

    /// <summary>
    /// The number of audit logs that were deleted.
    /// </summary>
    public int DeletedCount { get; set; }
}
