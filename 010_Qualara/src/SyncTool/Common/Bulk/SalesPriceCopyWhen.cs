namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// When a copy will overwrite a value the destination already carries.
  /// </summary>
  public enum SalesPriceCopyWhen
  {
    /// <summary>Copy only where the destination has no value at all.</summary>
    DestinationMissing,
    /// <summary>Copy where the source is newer than the destination.</summary>
    SourceNewer,
    /// <summary>Copy wherever the value differs.</summary>
    Different,
  }
}
