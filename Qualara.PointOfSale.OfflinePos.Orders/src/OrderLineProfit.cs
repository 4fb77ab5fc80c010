namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>One order line's profit breakdown: the amount ex-VAT, the cost and the contribution margin (Db),
/// plus the percentages derived from them.</summary>
public sealed record OrderLineProfit(decimal AmountExVat, decimal Cost, decimal Db)
{
    /// <summary>Contribution margin in % of the amount ex-VAT, two decimals; 100 × the margin's sign when there's
    /// no amount, and null when there's no margin.</summary>
    public decimal? Dg => Db != 0m ? (AmountExVat == 0m ? 100 * Math.Sign(Db) : Math.Round(Db * 100m / AmountExVat, 2)) : null;

    /// <summary>Margin in % of the cost, two decimals; 100 × the margin's sign when there's no cost.</summary>
    public decimal Markup => Cost != 0m ? Math.Round(Db * 100m / Cost, 2) : 100 * Math.Sign(Db);

    /// <summary>Derives a line's `Db` from its amount, cost and VAT rate. With a positive rate and an amount above
    /// the cost, the VAT share of the difference is deducted; otherwise Db = amount − cost.</summary>
    public static OrderLineProfit Of(decimal amountExVat, decimal cost, decimal? usedVatRate)
    {
        // VAT is taken only from a positive gain: amount 125, cost 25, rate 25 deducts 100 × 25 /
        // 125 = 20.
        var vat = usedVatRate is > 0m && amountExVat > cost
            ? (amountExVat - cost) * usedVatRate.Value / (100m + usedVatRate.Value)
            : 0m;
        // Db is rounded to two decimals, so Dg and Markup work from the rounded margin: 125 − 20 −
        // 25 = 80.
        return new OrderLineProfit(amountExVat, cost, Math.Round(amountExVat - vat - cost, 2));
    }

    /// <summary>Component-wise sum, e.g. for column totals.</summary>
    public static OrderLineProfit operator +(OrderLineProfit a, OrderLineProfit b) =>
        new(a.AmountExVat + b.AmountExVat, a.Cost + b.Cost, a.Db + b.Db);
}
