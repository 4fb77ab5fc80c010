namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Discount applied to a single draft line. <see cref="Kind"/> tells how
/// <see cref="Value"/> should be interpreted.
/// </summary>
public sealed record LineDiscount(
    LineDiscountKind Kind,
    decimal Value);
