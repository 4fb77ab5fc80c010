/*
 * Immutable dated cost entry with quantity, total, archived and part-sale flags.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InstanceCost(
    DateTimeOffset Date,
    string Name,
    string Source,
    decimal Quantity,
    decimal Total,
    bool IsArchived,
    bool IsPartSale);
