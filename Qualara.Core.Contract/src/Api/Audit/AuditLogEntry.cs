namespace Qualara.Core.Contract.Api.Audit;

/// <summary>
/// Represents an individual change entry within an audit log.
/// </summary>
public class AuditLogEntry : IDomainEntity
{
    /// <summary>
    /// Primary key of the audit log entry.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Navigation property for the associated audit log.
    /// </summary>
    public AuditLog AuditLog { get; set; }

    /// <summary>
    /// Foreign key linking to the corresponding audit log.
    /// </summary>
    public int AuditLogId { get; set; }

    /// <summary>
    /// Name of the column that was changed.
    /// </summary>
    public string? ColumnName { get; set; }

    /// <summary>
    /// The original value of the changed column.
    /// </summary>
    public string? OriginalValue { get; set; }

    /// <summary>
    /// The new value of the changed column.
    /// </summary>
    public string? NewValue { get; set; }
}
