/*
 * Immutable record of four integer counts, compared by value, not reference.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record BookingEstimate(int Total, int Ean, int Email, int Neither);
