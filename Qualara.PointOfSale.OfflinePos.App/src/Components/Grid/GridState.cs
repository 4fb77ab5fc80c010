using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>The whole of what one user has done to one grid — the order of its columns,
/// one sort, and a filter per column.</summary>
public sealed class GridState
{
    /// <summary>Column keys in show-first order.</summary>
    public List<string> Columns { get; set; } = [];

    public string? SortKey { get; set; }
    public bool SortDescending { get; set; }

    /// <summary>Keyed by column.</summary>
    public Dictionary<string, GridFilter> Filters { get; set; } = [];

    /// <summary>
    /// Filters are copied too, so editing the copy leaves this state unchanged.
    /// </summary>
    public GridState Copy()
        => new()
        {
            Columns = [.. Columns],
            SortKey = SortKey,
            SortDescending = SortDescending,
            Filters = Filters.ToDictionary(it => it.Key, it => it.Value.Copy())
        };

    /// <summary>
    /// Serialises the whole state, so two states with equal content give the same text.
    /// </summary>
    public string Json() => JsonSerializer.Serialize(this);
}

/// <summary>A width in pixels per keyed column, kept as a local setting of the
/// register; no widths clears the setting.</summary>
public sealed class GridWidths(RegisterAccess access)
{
    public Dictionary<string, int> Get(string grid)
    {
        var json = access.Cache.GetSetting(Key(grid));
        // A missing setting or JSON null gives an empty map, never null.
        return json is null ? [] : JsonSerializer.Deserialize<Dictionary<string, int>>(json) ?? [];
    }

    /// <summary>
    /// An empty map clears the setting rather than storing "{}", so Get then reads it as missing.
    /// </summary>
    public void Save(string grid, IReadOnlyDictionary<string, int> widths)
        => access.Cache.SetSetting(Key(grid),
            widths.Count == 0 ? null : JsonSerializer.Serialize(widths));

    /// <summary>
    /// The prefix keeps each grid's widths in their own setting, apart from other register
    /// settings.
    /// </summary>
    private static string Key(string grid) => "grid-widths:" + grid;
}
