using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// One location a product has stock at.
/// </summary>
/// <param name="LocationId">Dimension value id of the location.</param>
/// <param name="Available">What is available there.</param>
public sealed record LocationStock(int LocationId, decimal Available);

/// <summary>
/// One component of a saved bundle, as the record stands.
/// </summary>
/// <param name="ProductId">Component product id.</param>
/// <param name="VariantId">Variant of it, when there is one.</param>
/// <param name="Identifier">Its identifier.</param>
/// <param name="DisplayName">Its display name.</param>
/// <param name="PerBundle">How much of it one bundle consumes.</param>
/// <param name="CostPrice">Its cost price, when it has one.</param>
/// <param name="IsService">True when the component is a service.</param>
/// <param name="Stock">What it is held as, per location it has stock at.</param>
public sealed record BundlePart(
    int ProductId, int? VariantId, string Identifier, string DisplayName,
    decimal PerBundle, decimal? CostPrice, bool IsService,
    IReadOnlyList<LocationStock> Stock)
{
    /// <summary>
    /// Sums over every location the part has stock at, so an empty Stock list gives zero rather
    /// than failing.
    /// </summary>
    public decimal Available => Stock.Sum(it => it.Available);
}

/// <summary>
/// One bundle carrier and how many more of it can be built from its components.
/// </summary>
public sealed class BundleAssemblyRow
{
    /// <summary>
    /// A non-null problem makes Buildable zero, so the row cannot be built whatever its parts
    /// allow.
    /// </summary>
    public BundleAssemblyRow(
        int productId, string identifier, string displayName,
        IReadOnlyList<BundlePart> parts, int? locationId, string? problem)
    {
        ProductId = productId;
        Identifier = identifier;
        DisplayName = displayName;
        Parts = parts;
        LocationId = locationId;
        Problem = problem;
    }

    public int ProductId { get; }
    public string Identifier { get; }
    public string DisplayName { get; }
    /// <summary>
    /// Services still count toward Buildable but are left out of CostPrice, so a service without a
    /// cost does not block the cost. For example, parts costing 2.50 at 4 per bundle and 1.00 at 2
    /// per bundle give a bundle cost of 12.00.
    /// </summary>
    public IReadOnlyList<BundlePart> Parts { get; }
    /// <summary>
    /// Null when the carrier has no single location to build at; the row then relies on Problem to
    /// say why.
    /// </summary>
    public int? LocationId { get; }

    /// <summary>
    /// Why this carrier cannot be built; null when it can.
    /// </summary>
    public string? Problem { get; }

    /// <summary>
    /// How many bundles the components allow; zero when there is a problem.
    /// </summary>
    public decimal Buildable => Problem is null ? BundleAssembly.Buildable(Parts) : 0m;

    /// <summary>
    /// Cost of a finished bundle, when every component that is not a service has a cost.
    /// </summary>
    public decimal? CostPrice =>
        Parts.Any(it => !it.IsService && it.CostPrice is null)
            ? null
            : Parts.Where(it => !it.IsService).Sum(it => it.CostPrice!.Value * it.PerBundle);

    /// <summary>
    /// How many to build; null until a count is chosen for the row.
    /// </summary>
    public decimal? Quantity { get; set; }

    /// <summary>
    /// Outcome text of the last build attempt, read together with Failed.
    /// </summary>
    public string? Result { get; set; }
    public bool Failed { get; set; }
}

/// <summary>
/// A finished bundle, as one draft booking it in adds.
/// </summary>
/// <param name="ProductId">Carrier product id.</param>
/// <param name="VariantId">Variant of it, when there is one.</param>
/// <param name="LocationId">Where it is booked in.</param>
/// <param name="Count">How many are added.</param>
/// <param name="CostPrice">Cost it is booked in at.</param>
public sealed record BundleEntry(
    int ProductId, int? VariantId, int LocationId, decimal Count, decimal? CostPrice);
