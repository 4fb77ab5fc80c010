namespace Qualara.Core.Contract.Api.Audit;

/// <summary>
/// Represents an audit log entry for tracking changes to an entity.
/// </summary>
public class AuditLog : IDomainEntity
{
    /// <summary>
    /// Primary key of the audit log entry.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Id of the organizational unit the change belongs to.
    /// </summary>
    public int? OrganizationalUnitId { get; set; }

    /// <summary>
    /// Id of the audit session in which the change was made.
    /// </summary>
    public Guid AuditSessionId { get; set; }

    /// <summary>
    /// Foreign key referencing the user who made the change.
    /// </summary>
    public int By { get; set; }

    /// <summary>
    /// Timestamp indicating when the change occurred.
    /// </summary>
    public DateTimeOffset At { get; set; }

    /// <summary>
    /// Indicates the type of change.
    /// </summary>
    public AuditLogKind Kind { get; set; }

    /// <summary>
    /// Id of the parent entity of the entity to be tracked <see cref="RecordId"/>
    /// </summary>
    public int? HostRecordId { get; set; }

    /// <summary>
    /// Primary key of the entity being tracked.
    /// </summary>
    public int? RecordId { get; set; }

    /// <summary>
    /// Used next to or in place of RecordId, for entities keyed by UUID.
    /// </summary>
    public Guid? RecordUuid { get; set; }
        
    /// <summary>
    /// Name of the entity being tracked.
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// Name of the parent entity to be tracked <see cref="TypeName"/>
    /// </summary>
    public string HostTypeName { get; set; }

    /// <summary>
    /// Collection of audit log entries detailing property changes.
    /// </summary>
    public IList<AuditLogEntry> Entries { get; set; }

    /// <summary>
    /// Replaces an existing entry with a new one
    /// </summary>
    public void ReplaceOrAddEntry(AuditLogEntry entryToRemove, AuditLogEntry entryToAdd)
    {
        Entries.Remove(entryToRemove);
        Entries.Add(entryToAdd);
    }
}
