namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// What a change plan runs against: one entity, named by its own identifier.
  /// </summary>
  public interface IBulkRow
  {
    /// <summary>
    /// The database key; Identifier is the business key a user sees and types.
    /// </summary>
    int Id { get; }

    /// <summary>The entity's own business identifier.</summary>
    string Identifier { get; }

    /// <summary>What to call it on screens, which is not always the identifier.</summary>
    string DisplayName { get; }

    /// <summary>The group it belongs to.</summary>
    string GroupName { get; }

    /// <summary>A second line of detail shown beside the name.</summary>
    string Detail { get; }
  }
}
