namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
///     The endings a price is rounded to within one price range.
/// </summary>
/// <param name="From">Inclusive.</param>
/// <param name="Below">Exclusive.</param>
/// <param name="Modulus">
///     The step at which the endings repeat within the range.
/// </param>
/// <param name="Endings">The remainders modulo <paramref name="Modulus" /> a price may end on; a band without endings is skipped by <see cref="PriceEndings.RoundUp"/> / <see cref="PriceEndings.RoundDown"/>.</param>
public sealed record PriceBand(
    decimal From,
    decimal Below,
    decimal Modulus,
    IReadOnlyList<decimal> Endings);

/// <summary>
///     The shop's own endings, learned from its own current list prices.
/// </summary>
public static class PriceEndings
{
    /// <summary>
    ///     Endings 5 and 9 per ten below 100, 9 per ten up to 1000, and 49 and 99 per hundred from 1000 upwards.
    /// </summary>
    public static IReadOnlyList<PriceBand> Default { get; } =
    [
        new(0, 100, 10, [5M, 9M]),
        new(100, 1_000, 10, [9M]),
        new(1_000, decimal.MaxValue, 100, [49M, 99M]),
    ];

    /// <summary>
    ///     The endings a shop's own list prices keep finishing on, per band of <see cref="Default" />. A band with
    ///     fewer than <paramref name="minPrices" /> prices, or without an ending reaching <paramref name="minShare" />
    ///     percent, keeps its default endings.
    /// </summary>
    public static IReadOnlyList<PriceBand> Learn(
        IEnumerable<decimal> listPrices, int minPrices = 30, decimal minShare = 10M, int maxEndings = 3)
    {
        // Zero and negative prices say nothing about endings and would fall into the lowest band,
        // so they are dropped before banding.
        var prices = listPrices.Where(it => it > 0).ToList();

        return
        [
            .. Default.Select(band =>
            {
                // Each band learns only from the prices inside it, so endings used under 100 never
                // leak into the range from 1000 up.
                List<decimal> inBand = [.. prices.Where(it => it >= band.From && it < band.Below)];
                if (inBand.Count < minPrices)
                    return band;

                // The ending is the remainder modulo the band's step, for example 249 % 100 = 49.
                // Ties on count go to the lower ending, and the chosen endings are sorted
                // ascending again afterwards.
                List<decimal> endings = [.. inBand.GroupBy(it => it % band.Modulus)
                                                  .Select(it => (Ending: it.Key, Count: it.Count()))
                                                  .Where(it => it.Count * 100M / inBand.Count >= minShare)
                                                  .OrderByDescending(it => it.Count)
                                                  .ThenBy(it => it.Ending)
                                                  .Take(maxEndings)
                                                  .Select(it => it.Ending)
                                                  .Order()];

                // A band where no ending reaches the share keeps its defaults rather than becoming
                // a band without endings, which rounding would skip.
                return endings.Count == 0 ? band : band with { Endings = endings };
            }),
        ];
    }

    /// <summary>
    ///     Prices are taken as distinct per product, variant and price first, so a product listed many times cannot
    ///     outvote the rest of the catalogue.
    /// </summary>
    public static IReadOnlyList<PriceBand> Learn(IEnumerable<PriceItem> items) =>
        Learn([.. items.DistinctBy(it => (it.ProductId, it.VariantId, it.ListPrice)).Select(it => it.ListPrice)]);

    /// <summary>
    ///     The lowest price at or above <paramref name="price" /> that lands on one of the bands' endings, or
    ///     <paramref name="price" /> rounded to cents when none does.
    /// </summary>
    public static decimal RoundUp(decimal price, IReadOnlyList<PriceBand> bands)
    {
        // Bands are tried from the lowest up and only while the price is still under their upper
        // bound. A band that lies wholly above the price starts rounding at its own lower bound.
        foreach (var band in bands.Where(it => price < it.Below && it.Endings.Count > 0).OrderBy(it => it.From))
        {
            var from = Math.Max(price, band.From);

            // For each ending this takes the smallest value of the form k * Modulus + ending at or
            // above the start. For 123 with step 10 and ending 9 it gives 129. The lowest of these
            // over all endings wins.
            var round = band.Endings.Min(ending => Math.Ceiling((from - ending) / band.Modulus) * band.Modulus + ending);

            // A result past the band's upper bound belongs to the next band, so the loop moves on
            // and tries that band's endings instead.
            if (round < band.Below)
                return round;
        }

        return Math.Round(price, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    ///     The highest ending no higher than <paramref name="price" />, or <c>null</c> when the shop has nothing under
    ///     it to land on.
    /// </summary>
    public static decimal? RoundDown(decimal price, IReadOnlyList<PriceBand> bands)
    {
        // With no bands there is nothing to land on, so the price is only cut to cents, never
        // rounded up.
        if (bands.Count == 0)
            return Math.Round(price, 2, MidpointRounding.ToZero);

        // Bands are tried from the highest lower bound down, and only those starting at or below
        // the price.
        foreach (var band in bands.Where(it => it.From <= price && it.Endings.Count > 0).OrderByDescending(it => it.From))
        {
            var round = band.Endings.Select(ending =>
                                {
                                    // Finds the largest value of the form k * Modulus + ending at
                                    // or below the price; for 123 with ending 9 it gives 119.
                                    var to = Math.Floor((price - ending) / band.Modulus) * band.Modulus + ending;

                                    // A price above the band is pulled back inside it one step at
                                    // a time, so 1500 against a band ending at 1000 with ending 9
                                    // yields 999.
                                    while (to >= band.Below)
                                        to -= band.Modulus;

                                    return to;
                                })
                                    .Where(it => it >= band.From && it > 0)
                                    .ToList();

            // When every ending falls below the band or at zero, the next lower band is tried.
            if (round.Count > 0)
                return round.Max();
        }

        return null;
    }
}
