/*
 * Estimates loyalty points for a basket. It first filters programs by their validity window at the
 * given instant, then by customer group and then by debtor category. Line amounts are summed per
 * product. Each product matched by a remaining program earns its total amount divided by its
 * amount-per-point rate, with the result truncated.
 */
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

public sealed record LoyaltyLine(
    int ProductId,
    int CategoryId,
    IReadOnlyCollection<int> SearchTagIds,
    decimal Quantity,
    decimal Amount);

public static class LoyaltySetupExtensions
{
    // Odhad bodů za nákup podle programů platných pro zákazníka v daný okamžik.
    public static int EstimatePoints(
        this LoyaltySetup setup,
        IReadOnlySet<int> customerGroups,
        string? debtorCategory,
        IReadOnlyList<LoyaltyLine> lines,
        DateTimeOffset at)
    {
        if (!setup.HasPrograms || lines.Count == 0)
        {
            return 0;
        }

        // A missing From or To leaves that end unbounded. An empty customer group set or an empty
        // program group list lets the program through, and so does a null debtor category or an
        // empty category list.
        var programs = setup.Programs
            .Where(it => (it.From ?? DateTimeOffset.MinValue) <= at &&
                         (it.To ?? DateTimeOffset.MaxValue) >= at)
            .Where(it =>
                customerGroups.Count == 0 ||
                it.GroupIds.Count == 0 ||
                it.GroupIds.Overlaps(customerGroups))
            .Where(it =>
                debtorCategory == null ||
                it.DebtorCategories.Count == 0 ||
                it.DebtorCategories.Contains(debtorCategory)).ToList();
        if (programs.Count == 0)
        {
            return 0;
        }

        var productAmounts = lines
            .GroupBy(it => it.ProductId)
            .ToDictionary(it => it.Key, it => it.Sum(line => line.Amount));
        // Each surviving line carries its product's total amount, so only one line per product is
        // counted.
        var rows = lines
            .Where(it => productAmounts[it.ProductId] != 0m)
            .Select(it => (Line: it, Amount: productAmounts[it.ProductId], Rate: Rate(setup, it)))
            .ToList();
        // One row with a non-positive rate or quantity makes the whole estimate 0, not just that
        // product's share.
        if (rows.Any(it => it.Rate <= 0 || it.Line.Quantity <= 0m))
        {
            return 0;
        }

        // A program matches a product by product id, category id or any shared search tag. For
        // example, lines of 60 and 40 for one product at a rate of 30 give (int)(100 / 30) = 3
        // points, and a negative total gives 0.
        return rows
            .DistinctBy(it => it.Line.ProductId)
            .Where(entry =>
                programs.Any(it =>
                    it.ProductIds.Contains(entry.Line.ProductId) ||
                    it.CategoryIds.Contains(entry.Line.CategoryId) ||
                    entry.Line.SearchTagIds.Any(it.SearchTagIds.Contains)))
            .Sum(it => Math.Max(0, (int)(it.Amount / it.Rate)));
    }

    // Od nejspecifičtější hladiny k nejobecnější — produkt, kategorie, výchozí sazba.
    private static int Rate(LoyaltySetup setup, LoyaltyLine line) =>
        setup.ProductRates.TryGetValue(line.ProductId, out var productRate)
            ? productRate
            : setup.CategoryRates.TryGetValue(line.CategoryId, out var categoryRate)
                ? categoryRate
                : setup.DefaultAmountPerPoint;
}
