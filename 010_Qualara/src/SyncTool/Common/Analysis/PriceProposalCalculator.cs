namespace Qualara.SyncTool.Common.Analysis;

public sealed class PriceParameters
{
    /// <summary>
    ///     The target gross margin in percent, net of VAT.
    /// </summary>
    public decimal TargetDg { get; init; } = 35;

    /// <summary>
    ///     Per category, overriding <see cref="TargetDg" />.
    /// </summary>
    public IReadOnlyDictionary<int, decimal> CategoryTargetDg { get; init; } = new Dictionary<int, decimal>();

    public decimal TargetDgFor(PriceItem item) =>
        item.CategoryId is { } category && CategoryTargetDg.TryGetValue(category, out var dg) ? dg : TargetDg;


    /// <summary>
    ///     The share of discounted sales, in percent, from which a discount counts as the rule.
    /// </summary>
    public decimal DiscountShare { get; init; } = 50;

    public decimal DiscountMinUnits { get; init; } = 6;

    /// <summary>
    ///     The rise of the cost price against a year ago, in percent, from which it counts as not passed on.
    /// </summary>
    public decimal CostIncrease { get; init; } = 5;

    /// <summary>
    ///     How many margin points below last year's margin are still tolerated.
    /// </summary>
    public decimal CostIncreaseDgTolerance { get; init; } = 1;

    /// <summary>
    ///     Allows proposals below the purchasing price including VAT.
    /// </summary>
    public bool AllowBelowCost { get; init; }

    /// <summary>
    ///     Days without a sale from which stock counts as aged.
    /// </summary>
    public int AgedStockDays { get; init; } = 270;

    /// <summary>
    ///     The minimum stock value for aged stock to be marked down.
    /// </summary>
    public decimal AgedStockMinValue { get; init; } = 1000;

    /// <summary>
    ///     The markdown for aged stock, in percent.
    /// </summary>
    public decimal AgedStockMarkdown { get; init; } = 20;

    /// <summary>
    ///     The largest raise of a list price in one step, in percent.
    /// </summary>
    public decimal MaxRaise { get; init; } = 15;

    /// <summary>
    ///     The endings proposed prices are rounded to. Default: <see cref="PriceEndings.Default" />.
    /// </summary>
    public IReadOnlyList<PriceBand> PriceBands { get; init; } = PriceEndings.Default;

    /// <summary>
    ///     Categories whose items get no proposal.
    /// </summary>
    public IReadOnlySet<int> ExcludedCategoryIds { get; init; } = new HashSet<int>();

    /// <summary>
    ///     Suppliers whose items get no proposal.
    /// </summary>
    public IReadOnlySet<int> ExcludedSupplierIds { get; init; } = new HashSet<int>();

    /// <summary>
    ///     Price types whose items get no proposal, compared case-insensitively.
    /// </summary>
    public IReadOnlySet<string> ExcludedPriceTypes { get; init; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
}

/// <summary>The price the shop's own rules would put an item at.</summary>
public static class PriceProposalCalculator
{
    /// <summary>
    ///     The proposals for all items that get one.
    /// </summary>
    public static IReadOnlyList<PriceProposal> Calculate(IEnumerable<PriceItem> items, PriceParameters parameters) =>
        [.. items.Select(it => Calculate(it, parameters)).OfType<PriceProposal>()];

    /// <summary>
    ///     Aged stock is checked first, then a cost increase not passed on, a discount that is the rule and a margin
    ///     below target; the first that applies is the whole proposal.
    ///     <c>null</c>: the item is excluded or priced on target.
    /// </summary>
    public static PriceProposal? Calculate(PriceItem item, PriceParameters parameters)
    {
        // A zero or negative list or cost price would make the margin and change percent
        // meaningless; the change percent would divide by zero.
        if (item.ListPrice <= 0 || item.CostPrice <= 0 ||
            (item.CategoryId is { } category && parameters.ExcludedCategoryIds.Contains(category)) ||
            (item.SupplierId is { } supplier && parameters.ExcludedSupplierIds.Contains(supplier)) ||
            item.PriceType is { } type && parameters.ExcludedPriceTypes.Contains(type))
            return null;

        // Aged stock takes precedence, so it is never raised even if its margin is below target.
        if (IsAgedStock(item, parameters))
            return AgedStock(item, parameters);

        return CostIncreaseNotPassedOn(item, parameters) ?? DiscountIsTheRule(item, parameters) ??
               MarginBelowTarget(item, parameters);
    }

    /// <summary>The gross margin in percent that <paramref name="item" /> earns at <paramref name="price" />.</summary>
    public static decimal Dg(PriceItem item, decimal price) => Dg(price, item.CostPrice, item.VatRate);

    /// <summary>The list price at which <paramref name="item" /> earns <paramref name="dg" />.</summary>
    public static decimal PriceForDg(PriceItem item, decimal dg) =>
        item.CostPrice / (1 - Math.Min(dg, 95) / 100M) * (1 + item.VatRate / 100M);

    private static decimal Dg(decimal price, decimal costPrice, decimal vatRate)
    {
        var net = price / (1 + vatRate / 100M);

        // Without this guard a zero net price would divide by zero; it reads instead as a total
        // loss of -100 percent.
        return net <= 0 ? -100 : (net - costPrice) / net * 100;
    }

    private static bool IsAgedStock(PriceItem item, PriceParameters parameters) =>
        item.DaysSinceLastSale >= parameters.AgedStockDays &&
        item.Stock > 0 &&
        item.StockValue >= parameters.AgedStockMinValue;

    private static PriceProposal AgedStock(PriceItem item, PriceParameters parameters)
    {
        List<PriceReason> reasons = [PriceReason.AgedStock];

        // Markdown, but not below cost including VAT unless that is allowed.
        var marked = item.ListPrice * (1 - parameters.AgedStockMarkdown / 100M);
        // A floor of zero lets the markdown go all the way down when selling below cost is
        // allowed.
        var floor = parameters.AllowBelowCost ? 0 : CostFloor(item);

        if (marked < floor)
        {
            marked = floor;
            reasons.Add(PriceReason.HeldAtCost);
        }

        // If no price under the list price is reached, the item is still reported as aged,
        // unchanged and held at cost.
        return Lower(item, parameters, marked, floor, reasons) ?? Proposal
            (item, item.ListPrice, [PriceReason.AgedStock, PriceReason.AgedStockAtCost]);
    }

    /// <summary>
    ///     Cost has gone up against a year ago while the margin has fallen below last year's. An item without the
    ///     year-ago prices cannot be judged by this rule.
    /// </summary>
    private static PriceProposal? CostIncreaseNotPassedOn(PriceItem item, PriceParameters parameters)
    {
        if (item is not
            {
                CostPriceYearAgo: > 0 and var costYearAgo,
                ListPriceYearAgo: > 0 and var listYearAgo,
            })
            return null;

        // Cost must have risen by at least the set percentage; for example, with 5 percent a cost
        // of 10 a year ago needs at least 10.50 now.
        if (item.CostPrice < costYearAgo * (1 + parameters.CostIncrease / 100M))
            return null;

        // Last year's margin is computed with today's VAT rate, so a VAT change alone does not
        // trigger this rule.
        var dg = Dg(listYearAgo, costYearAgo, item.VatRate);

        // A margin within the tolerance of last year's, or no positive margin last year, gives no
        // proposal here and falls through to the next rule.
        return dg <= 0 || Dg(item, item.ListPrice) >= dg - parameters.CostIncreaseDgTolerance
            ? null
            : Raise(item, parameters, PriceForDg(item, dg), [PriceReason.CostIncreaseNotPassedOn]);
    }

    private static PriceProposal? DiscountIsTheRule(PriceItem item, PriceParameters parameters)
    {
        // This applies only when enough units were sold, discounts reached the set share and the
        // average paid price is below the list price.
        if (item.UnitsSold < parameters.DiscountMinUnits ||
            item.DiscountedShare < parameters.DiscountShare ||
            item.AveragePaidPrice is not { } averageUnitPrice ||
            averageUnitPrice >= item.ListPrice)
            return null;

        List<PriceReason> reasons = [PriceReason.DiscountIsTheRule];
        // The lowered price may not go below the target margin or below cost including VAT,
        // whichever is higher.
        var floor = Math.Max(PriceForDg(item, parameters.TargetDgFor(item)), CostFloor(item));
        var wanted = averageUnitPrice;

        if (wanted < floor)
        {
            wanted = floor;
            reasons.Add(PriceReason.HeldAtTarget);
        }

        return Lower(item, parameters, wanted, floor, reasons);
    }

    private static PriceProposal? MarginBelowTarget(PriceItem item, PriceParameters parameters)
    {
        var target = parameters.TargetDgFor(item);

        if (Dg(item, item.ListPrice) >= target)
            return null;

        List<PriceReason> reasons = [PriceReason.MarginBelowTarget];

        // A negative margin means the item is sold below cost.
        if (Dg(item, item.ListPrice) < 0)
            reasons.Add(PriceReason.BelowCost);

        return Raise(item, parameters, PriceForDg(item, target), reasons);
    }

    /// <summary>
    ///     Raises the list price towards <paramref name="wanted" />, capped at <see cref="PriceParameters.MaxRaise" />
    ///     above the current list price, preferring a price on one of the shop's endings.
    /// </summary>
    private static PriceProposal? Raise(
        PriceItem item,
        PriceParameters parameters,
        decimal wanted,
        List<PriceReason> reasons)
    {
        // For example, a list price of 100 with a 15 percent maximum raise gives a cap of 115.
        var cap = item.ListPrice * (1 + parameters.MaxRaise / 100M);

        if (wanted > cap)
        {
            wanted = cap;
            reasons.Add(PriceReason.Capped);
        }

        // With a negative raise setting the cap can sit below the list price, and then there is no
        // raise.
        if (wanted <= item.ListPrice)
            return null;

        // Candidates are tried in order: rounding up to an ending first, then down, then to a
        // whole unit. The first one above the list price and within the cap is taken.
        decimal?[] candidates =
        [
            PriceEndings.RoundUp(wanted, parameters.PriceBands),
            PriceEndings.RoundDown(wanted, parameters.PriceBands),
            Math.Round(wanted, MidpointRounding.AwayFromZero),
        ];

        var price = candidates.OfType<decimal>()
                              .Where(price => price > item.ListPrice && price <= cap)
                              .DefaultIfEmpty(Math.Round(wanted, 2, MidpointRounding.AwayFromZero))
                              .First();

        return Proposal(item, price, reasons);
    }

    private static PriceProposal? Lower(
        PriceItem item,
        PriceParameters parameters,
        decimal wanted,
        decimal floor,
        List<PriceReason> reasons)
    {
        if (wanted >= item.ListPrice)
            return null;

        // When lowering, rounding down is preferred. No candidate may go below the floor or reach
        // the list price.
        decimal?[] candidates =
        [
            PriceEndings.RoundDown(wanted, parameters.PriceBands),
            PriceEndings.RoundUp(wanted, parameters.PriceBands),
            Math.Round(wanted, MidpointRounding.AwayFromZero),
        ];

        var price = candidates.OfType<decimal>()
                              .Where(price => price >= floor && price < item.ListPrice)
                              .DefaultIfEmpty(Math.Round(wanted, 2, MidpointRounding.AwayFromZero))
                              .First();

        // The fallback price is only rounded to cents and may still reach the list price; that
        // gives no proposal.
        return price >= item.ListPrice ? null : Proposal(item, price, reasons);
    }

    private static PriceProposal Proposal(PriceItem item, decimal price, IReadOnlyList<PriceReason> reasons)
    {
        var changePercent = Math.Round((price - item.ListPrice) / item.ListPrice * 100, 2);

        return new PriceProposal(
            item,
            price,
            changePercent,
            Math.Round(Dg(item, item.ListPrice), 2),
            Math.Round(Dg(item, price), 2),
            reasons);
    }

    /// <summary>
    ///     The purchasing price including VAT: below it the item would be sold for less than it costs.
    /// </summary>
    private static decimal CostFloor(PriceItem item) => item.CostPrice * (1 + item.VatRate / 100M);
}
