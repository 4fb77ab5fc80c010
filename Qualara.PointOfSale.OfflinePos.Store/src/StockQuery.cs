
namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// A stock-level product with its category, minimum/maximum stock thresholds and stock flags.
/// </summary>
public sealed record StockProduct(
    int ProductId, string Identifier, string Name, int? CategoryId, string? CategoryName, decimal? Min, decimal? Max,
    bool HasVariants, bool HasStock);

/// <summary>
/// Zero or negative stock is always None; a minimum of 5 rates 5 as Low and 5.01 as InStock; with
/// no minimum, 3 is Low and 4 is InStock.
/// </summary>
public static class StockLevelExtensions
{
    /// <summary>The stock level of <paramref name="stock"/> against a minimum-stock threshold (null or non-positive → <see cref="StockLevels.DefaultLow"/>).</summary>
    public static StockLevel Level(this decimal stock, decimal? minimum) => stock <= 0m
        ? StockLevel.None
        : stock <= (minimum is > 0m ? minimum.Value : StockLevels.DefaultLow)
            ? StockLevel.Low
            : StockLevel.InStock;

    /// <summary>
    /// Unknown stock counts as zero, so it rates as None.
    /// </summary>
    public static StockLevel Level(this decimal? stock, decimal? minimum) => (stock ?? 0m).Level(minimum);
}

public static class StockLevels
{
    /// <summary>The low-stock threshold used when a product declares no minimum.</summary>
    public const decimal DefaultLow = 3m;
}

/// <summary>A storage/POS location a product's stock can sit in.</summary>
public sealed record StoreLocation(int Id, string Name, int? OrganizationalUnitId, int Priority, bool IsDefault);

/// <summary>A location together with the available stock of the product in it.</summary>
public sealed record LocationStock(StoreLocation Location, decimal Available);

/// <summary>The location chosen for a sale line, plus — when a pick is needed — the per-location availability to choose from.</summary>
public sealed record LocationResolution(StoreLocation? Chosen, IReadOnlyList<LocationStock> Ask)
{
    /// <summary>
    /// Null Chosen with an empty Ask means the line keeps the default location and no prompt is
    /// shown.
    /// </summary>
    public static readonly LocationResolution Default = new(null, []);
}

public static class LocationChooser
{
    /// <summary>Picks the storage location for a sale line per the product's location-selection setting.</summary>
    public static LocationResolution Resolve(
        LocationSelectionKind kind, bool forceDefault, bool isStockKind, decimal quantity, IReadOnlyList<LocationStock> stock)
    {
        // A negative quantity, such as a return, always keeps the default location.
        if (forceDefault || !isStockKind || quantity < 0m || kind == LocationSelectionKind.Default)
            return LocationResolution.Default;

        // Use the default location if it has any stock; pick another only when it doesn't.
        var defaultLocation = stock.FirstOrDefault(it => it.Location.IsDefault);
        // A default location with zero or negative stock, or no default at all, falls through to
        // picking among the others.
        if (defaultLocation != null && defaultLocation.Available > 0m)
            return LocationResolution.Default;

        // Materialised once because Ask reads its Count and then sorts it.
        var others = stock.Where(it => !it.Location.IsDefault).ToList();
        // Auto takes the lowest Priority value among the other locations with stock, breaking ties
        // by the larger Available; Ask lists every other location, even empty ones, largest
        // Available first, then Priority, then Id so the list order is stable.
        return kind switch
        {
            LocationSelectionKind.Auto =>
                others.Where(it => it.Available > 0m).OrderBy(it => it.Location.Priority).ThenByDescending(it => it.Available)
                      .FirstOrDefault() is { } picked
                    ? new LocationResolution(picked.Location, [])
                    : LocationResolution.Default,
            LocationSelectionKind.Ask =>
                others.Count == 0
                    ? LocationResolution.Default
                    : new LocationResolution(null, others.OrderByDescending(it => it.Available).ThenBy(it => it.Location.Priority)
                        .ThenBy(it => it.Location.Id).ToList()),
            _ => LocationResolution.Default,
        };
    }
}

/// <summary>
/// The store is not yet published on the server.
/// </summary>
public sealed class StoreNotOnServerException : Exception
{
    public StoreNotOnServerException(string message) : base(message) { }
}

/// <summary>
/// A transfer that needs the current operator to log in with the server first.
/// </summary>
public sealed class SyncLoginRequiredException : Exception
{
    public SyncLoginRequiredException(string message) : base(message) { }
}
