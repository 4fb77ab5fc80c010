namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>The kind of extra field a <c>CreateField</c> item defines.</summary>
  public enum CreateFieldKind
  {
    /// <summary>
    /// Computed fields derive their value rather than take user entry.
    /// </summary>
    Text,
    Memo,
    Money,
    Percent,
    YesNo,
    Category,
    ProductKind,
    SearchTags,
    Location,
    Manufacturer,
    Attribute,
    Images,
    Computed,
  }
}
