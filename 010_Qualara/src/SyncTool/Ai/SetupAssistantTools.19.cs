namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
  /// <summary>
  /// Explicit values pin each kind to a fixed integer for storage.
  /// </summary>
  private enum DmrValueType
  {
    Text = 0,
    Number = 1,
    Date = 2,
    Boolean = 3,
  }
}

/// <summary>
/// Pairs a destination field and column with its source column.
/// </summary>
public sealed record DocMapping(string DestinationLabel, string DestinationColumn, string SourceColumn, string Notes);
