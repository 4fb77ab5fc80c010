/*
 * Immutable record pairing an invoice string with its error message text.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record BookingError(string Invoice, string Error);
