/*
 * Holds a mutable order line under edit: quantity, pricing, VAT, fixed-price grouping, location,
 * instance and notes. Money and Profit are derived on every read, not stored. SetExemptVat
 * converts the line's amounts between VAT-inclusive and VAT-exclusive values. Split carves part of
 * the quantity off into a new, unsaved line.
 */
using Qualara.PointOfSale.Kernel.Pricing;
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed class OrderLineEdit
{
    public int? Id { get; set; }

    public required int ProductId { get; init; }

    public int? VariantId { get; init; }

    public required string Name { get; init; }

    public decimal Quantity { get; set; } = 1;

    public decimal? Price { get; set; }

    public decimal VatRate { get; set; } = DefaultVatRate;

    public int? ActionCodeId { get; set; }

    public int? CostInstanceId { get; set; }

    public string? CostInstanceText { get; set; }

    public int? StateId { get; set; }

    public Guid? Uuid { get; set; }

    public bool IsAddSent { get; set; }

    public int? FixedGroup { get; set; }

    public bool FixedAsOneLine { get; set; }

    public string? FixedGroupText { get; set; }

    public decimal? FixedGroupQuantity { get; set; }

    public decimal DispatchedQuantity { get; init; }

    public decimal InvoicedQuantity { get; init; }

    public decimal? AwaitsDeliveryQuantity { get; init; }

    public string? LocationName { get; set; }

    public int? LocationId { get; set; }

    public int? LocationUnitId { get; set; }

    public int? InstanceId { get; set; }

    public string? InstanceText { get; set; }

    public bool IsInstanceProduct { get; set; }

    public string? InventoryJson { get; set; }

    public string? PublicNote { get; set; }

    public string? InternalNote { get; set; }

    public decimal? Discount { get; set; }

    public string? CauseReference { get; init; }

    public bool IsLocked { get; init; }

    public decimal? ExpectedPrice { get; set; }

    public bool IsExemptVat { get; set; }

    /// <summary>
    /// The explicit Price wins over ExpectedPrice. When neither is set there is no money line, and
    /// a null discount is treated as 0.
    /// </summary>
    public SalesLine? Money => (Price ?? ExpectedPrice) is not { } price
        ? null
        : new SalesLine(Quantity, price, Discount ?? 0, VatRate);

    public decimal? CostPrice { get; set; }

    public bool IsCostPriceManual { get; set; }

    public bool IsExcludedFromProfit { get; init; }

    public decimal? UsedVatRate { get; init; }

    /// <summary>
    /// Cost is CostPrice, or 0 when unknown, times Quantity. For example, 3 units at cost 40 give
    /// 120 against TotalExVat.
    /// </summary>
    public OrderLineProfit? Profit => IsExcludedFromProfit || Money is not { } money
        ? null
        : OrderLineProfit.Of(money.TotalExVat, (CostPrice ?? 0) * Quantity, UsedVatRate);

    /// <summary>
    /// Every member is a value type or a string, so the shallow clone shares no mutable state with
    /// the source.
    /// </summary>
    public OrderLineEdit Copy() => (OrderLineEdit)this.MemberwiseClone();

    public void SetExemptVat(bool exempt, decimal vatRate)
    {
        // Amounts are rescaled only when UsedVatRate is null and the rate is non-zero. With a rate
        // of 25 and exempt set, the factor is 1/1.25, so a price of 125 becomes 100; clearing
        // exempt multiplies by 1.25. Only Price is rescaled, or ExpectedPrice when Price is null,
        // plus any Discount. IsExemptVat and VatRate are always updated afterwards, with VatRate
        // set to 0 when exempt.
        if (UsedVatRate is null && vatRate != 0)
        {
            var factor = exempt ? 1 / (1 + vatRate / 100) : 1 + vatRate / 100;
            if (Price is { } price)
            {
                Price = Math.Round(price * factor, 2);
            }
            else if (ExpectedPrice is { } expected)
            {
                ExpectedPrice = Math.Round(expected * factor, 2);
            }
            if (Discount is { } discount)
            {
                Discount = Math.Round(discount * factor, 2);
            }
        }

        (IsExemptVat, VatRate) = (exempt, exempt ? 0 : vatRate);
    }

    public OrderLineEdit Split(decimal quantity)
    {
        if (IsLocked)
        {
            throw new InvalidOperationException(Localization.Texts.L("Faktureret eller leveret linjer kan ikke deles."));
        }
        // && binds tighter than ||, so any non-zero discount or any fixed group rejects the split.
        if (Discount is not null && Discount != 0 || FixedGroup is not null)
        {
            throw new InvalidOperationException(Localization.Texts.L("En linje med rabat eller fast pris kan ikke deles."));
        }
        // The quantity must lie strictly between 0 and the current quantity. For example, a line
        // of 5 split by 2 leaves 3 here and 2 on the new line.
        if (quantity <= 0 || quantity >= Quantity)
        {
            throw new InvalidOperationException(Localization.Texts.L("Antallet skal være mellem 0 og linjens antal."));
        }
        // The copy loses Id and Uuid so it is stored as a new line. Its price is pinned to the
        // effective price, and notes, instance and inventory data stay with the original.
        var split = Copy();
        (split.Id, split.Uuid) = (null, null);
        (split.Quantity, split.Price) = (quantity, Price ?? ExpectedPrice);
        (split.PublicNote, split.InternalNote) = (null, null);
        (split.InstanceId, split.InstanceText) = (null, null);
        split.InventoryJson = null;
        Quantity -= quantity;
        return split;
    }

    public const decimal DefaultVatRate = 25m;
}
