using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One attribute of a product, as the UI holds it while it is edited.
/// </summary>
public sealed record AttributeRow(
    int Id,
    string Name,
    ProductAttributeKind Kind,
    IReadOnlyList<NamedItem> Options,
    string? Text,
    decimal? Number,
    DateTime? Date,
    bool? Flag,
    int? OptionId)
{
    /// <summary>Heading this row is grouped under, or null for none.</summary>
    public string? Group { get; init; }

    /// <summary>Which DMR field this attribute supplies, or null when it supplies none.</summary>
    public DmrFieldKind? Dmr { get; init; }
}
