namespace Qualara.Core.Contract.Audit;

/// <summary>
/// Marks an entity whose changes are written to the audit log.
/// </summary>
public interface IAuditableEntity
{
}

/// <summary>
/// Marks a child entity audited without a reference to its parent.
/// </summary>
public interface IAuditableEntityChildWithoutReference
{
}
