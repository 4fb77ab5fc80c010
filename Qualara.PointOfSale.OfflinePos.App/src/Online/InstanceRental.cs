/*
 * Immutable rental entry: customer, From–To period, amount, source and cancelled flag.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InstanceRental(
    string Customer,
    DateTimeOffset From,
    DateTimeOffset To,
    decimal Amount,
    bool IsCancelled,
    string Source);
