namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One entry of a product's purchase-price history: when the price moved, from what to what, and the
/// two vouchers behind it.</summary>
public sealed record CostPriceAdjustment(DateTimeOffset At, decimal Before, decimal After, int? SourceVoucher, int? EntryVoucher);
