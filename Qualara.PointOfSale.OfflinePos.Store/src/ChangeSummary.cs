using System;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>What was written to local storage. <see cref="Replaced"/> is true when the store was
/// emptied first.</summary>
public sealed record ChangeSummary(
	long Products,
	long DeletedProducts,
	long StockProducts,
	long Customers,
	DateTimeOffset BuiltAt,
	bool Replaced = false)
{
	/// <summary>
	/// Set with an initializer, apart from the positional values.
	/// </summary>
	public bool ConfigurationChanged { get; init; }

	public bool ServerReset { get; init; }
}
