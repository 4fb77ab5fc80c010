using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One line of an instance's economy, either part of its flow or
/// part of its stock.
/// </summary>
public sealed record InstanceEconomyLine(
    ProductInstanceEconomyLineKind Kind,
    decimal Amount,
    int Entries,
    IReadOnlyList<ProductInstanceEntryKind> Kinds);
