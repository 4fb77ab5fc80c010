/*
 * Immutable records describe a saved list view as named columns, each with optional order,
 * visibility, sort settings and filter values.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

#region SaperaFilterStorage
public sealed record SaperaFilterItem(string Tag, string Text, int? Int, decimal? Decimal, DateTimeOffset? Date, bool? Flag, int? EntityId);

public sealed record SaperaColumnState(string Key, int? Order, bool? IsVisible, int? SortDirection, int? SortOrder, IReadOnlyList<SaperaFilterItem>? Filter);

public sealed record SaperaListState(int Id, string Name, bool IsShortcut, bool IsQuickAccess, bool IsDefault, IReadOnlyList<SaperaColumnState> Columns)
{
    /// <summary>
    /// Set only through an object initializer, since it sits outside the positional parameters and
    /// is left out of Deconstruct.
    /// </summary>
    public bool IsInMainMenu { get; init; }
}
#endregion SaperaFilterStorage
