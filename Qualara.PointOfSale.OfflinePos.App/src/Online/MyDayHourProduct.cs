/*
 * Immutable value record holding a product id, a name and an overtime flag.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record MyDayHourProduct(int ProductId, string Name, bool IsOvertime);
