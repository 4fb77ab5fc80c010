namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// Et gemt hurtig-filter for en rapportside: navn, genvejstast, default og skærmens filtre.
/// </summary>
public sealed record GridQuickFilter(
	string Name,
	bool IsShortcut,
	bool IsDefault,
	GridState State,
	bool IsShared = false,
	bool InMenu = true,
	bool InMainMenu = false);

/// <summary>Hurtig-filtre pr. skærm — gemmes i registerets indstillinger.</summary>
public sealed class GridQuickFilters(Online.RegisterAccess access) {
	/// <summary>
	/// A missing setting gives an empty list, and so does a stored JSON null; malformed JSON throws
	/// from the deserializer.
	/// </summary>
	public IReadOnlyList<GridQuickFilter> List(string grid) {
		string? json = access.Cache.GetSetting(Key(grid));
		return json == null
			? []
			: System.Text.Json.JsonSerializer.Deserialize<List<GridQuickFilter>>(json) ?? [];
	}

	/// <summary>
	/// An empty list is stored as null, so List reads it back as empty without keeping an empty
	/// JSON array.
	/// </summary>
	public void Save(string grid, IReadOnlyList<GridQuickFilter> filters) =>
		access.Cache.SetSetting(
			Key(grid),
			filters.Count == 0
				? null
				: System.Text.Json.JsonSerializer.Serialize(filters));

	/// <summary>
	/// Each screen's filters live under their own setting key, so the grid name must stay stable to
	/// keep saved filters.
	/// </summary>
	private static string Key(string grid) => "grid-quickfilters:" + grid;
}
