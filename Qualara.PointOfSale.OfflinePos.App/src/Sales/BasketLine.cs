#nullable enable
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>Én linje i kurven. Mængden kan ændres; den rabat der er regnet på kurven bæres med på linjen.</summary>
public sealed class BasketLine(
    CatalogProduct product,
    PriceResult price,
    decimal quantity,
    bool isOrdinalPriceForced = false)
{
    /// <summary>
    /// A new Guid for every instance, so two lines for the same product stay separate.
    /// </summary>
    public Guid Id { get; } = Guid.NewGuid();
    public CatalogProduct Product { get; } = product;
    public PriceResult Price { get; } = price;
    /// <summary>
    /// Quantity can be changed after creation. The amounts below do not follow it on their own.
    /// </summary>
    public decimal Quantity { get; internal set; } = quantity;
    /// <summary>Sat når varen skal bestilles — sælges i en ordre og ikke fra lageret.</summary>
    public SalesOrderSource? SalesOrder { get; init; }
    /// <summary>
    /// Gift-card and ordered lines are fixed. Their content does not come from the catalogue.
    /// </summary>
    public bool IsFixed => GiftCard is not null || SalesOrder is not null;
    /// <summary>
    /// Hvad der er indstemplet på linjen: ⌀ fra modtagelsen, nummer/navn på en fælles genstand,
    /// en klip der faktisk skæres. En pris-linje indstemples ikke.
    /// </summary>
    public LineInstance? Instance { get; init; }
    public bool IsOrdinalPriceForced { get; } = isOrdinalPriceForced;

    /// <summary>Retur af et købt eller samlet stykke.</summary>
    public bool IsReturn { get; internal set; }

    /// <summary>
    /// Købt som ingen egentlig genstand, men det forbrugsnr. der blev ringet ind med — getten, sækken,
    /// emballagen. Linjen får da ingen momssats fra varen.
    /// </summary>
    public bool IsInstancePurchase { get; init; }

    /// <summary>
    /// Den momssats varen er sat med. null for et køb på forbrugsnr. — så vælger systemet selv.
    /// </summary>
    public decimal? VatRate => IsInstancePurchase ? null : Product.Accounting.VatRate;

    /// <summary>Hvilket lager-udsnit varen stammer fra.</summary>
    public StoreLocation? Location { get; internal set; }
    /// <summary>Skadecoden der kræves, når varen returneres.</summary>
    public string? ClaimReason { get; internal set; }
    /// <summary>Hvilket salg varen returneres fra — Qualara.Core har ikke opslaget, og en optælling med det kastes bort.</summary>
    public ReturnSource? ReturnOf { get; init; }

    public LineDiscount? ManualDiscount { get; internal set; }

    public IReadOnlyList<LineExchangeLabel> ExchangeLabels { get; internal set; } = Array.Empty<LineExchangeLabel>();

    /// <summary>Tilvalg på linjen.</summary>
    public IReadOnlyList<LineSupplement> Supplements { get; init; } = Array.Empty<LineSupplement>();

    /// <summary>Merprisen for de tilvalg der er valgt ud over standardmængden.</summary>
    public decimal SupplementsPrice =>
        Supplements.Sum(it => Math.Max(0, it.Quantity - it.DefaultQuantity) * it.UnitPrice);

    public IReadOnlyList<LineGroupingSource> GroupingSources { get; internal set; } = Array.Empty<LineGroupingSource>();

    /// <summary>Pris pr. stk inkl. tilvalgene.</summary>
    public decimal UnitPrice => Price.Price + SupplementsPrice;
    /// <summary>
    /// GrossAmount and Amount are set from outside through internal setters. DiscountAmount is
    /// their difference, so both must be updated together.
    /// </summary>
    public decimal GrossAmount { get; internal set; }
    public decimal Amount { get; internal set; }
    public decimal GlobalDiscountPart { get; internal set; }
    /// <summary>
    /// These are mutable lists shared with whoever holds the line. Adding to them changes this
    /// line's discount choices directly.
    /// </summary>
    public List<int> ExcludedDiscountIds { get; init; } = new();
    public List<int> IncludedDiscountIds { get; init; } = new();
    public bool IsLimitExceeded { get; internal set; }
    public IReadOnlyList<int> AppliedDiscountIds { get; internal set; } = Array.Empty<int>();
    /// <summary>De rabatter der kan vælges på linjen.</summary>
    public IReadOnlyList<int> AvailableDiscountIds { get; internal set; } = Array.Empty<int>();
    /// <summary>
    /// These lists are replaced as a whole through internal setters rather than changed in place.
    /// </summary>
    public IReadOnlyList<string> AppliedDiscounts { get; internal set; } = Array.Empty<string>();

    /// <summary>Det linjen viser. Et gavekort er ikke en vare i kataloget — det står fast.</summary>
    public string DisplayName => GiftCard is { } g
        ? $"{g.TypeName} {g.Number}"
        : Instance?.LineName(Product.VariantName is { } variant
            ? Product.Name + " · " + variant
            : Product.Name)
        ?? (Product.VariantName is { } vn ? Product.Name + " · " + vn : Product.Name);

    public GiftCardSale? GiftCard { get; init; }

    /// <summary>
    /// Example: a gross of 100 with an amount of 80 gives 20. The result is negative if Amount is
    /// above GrossAmount.
    /// </summary>
    public decimal DiscountAmount => GrossAmount - Amount;
}
