using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// What is stored on a cart line: the scanned product's identity and unit price,
/// quantity, pricing and return flags, the manual line discount, and optional links
/// to a gift card, sales order, returned sale, supplements, labels and location.
/// </summary>
public sealed record StoredLine(
    int ProductId,
    int? VariantId,
    PriceResult Price,
    decimal Quantity,
    bool IsOrdinalPriceForced,
    bool IsReturn,
    LineDiscount? ManualDiscount,
    GiftCardSale? GiftCard,
    SalesOrderSource? SalesOrder,
    ReturnSource? ReturnOf = null,
    System.Collections.Generic.List<LineSupplement>? Supplements = null,
    System.Collections.Generic.List<LineExchangeLabel>? ExchangeLabels = null,
    LineInstance? Instance = null,
    string? ClaimReason = null,
    System.Collections.Generic.List<int>? ExcludedDiscountIds = null,
    System.Collections.Generic.List<int>? IncludedDiscountIds = null,
    bool IsInstancePurchase = false,
    StoreLocation? Location = null);
