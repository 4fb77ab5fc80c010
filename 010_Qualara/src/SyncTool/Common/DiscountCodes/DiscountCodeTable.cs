using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common.DiscountCodes
{
    /// <summary>One discount code in a supplier's discount table: the code and the percentage it grants.</summary>
    public sealed record DiscountCodeRate(string Code, decimal Percent);

    /// <summary>
    /// A supplier's discount table — one <see cref="DiscountCodeRate"/> per discount code the supplier grants — keyed by the
    /// supplier's identifier and name, together with when and by whom it was saved.
    /// </summary>
    public sealed record DiscountCodeTable(string SupplierIdentifier, string SupplierName, IReadOnlyList<DiscountCodeRate> Rates, DateTimeOffset SavedAt, string SavedBy)
    {
        /// <summary>The rabat percentage the table grants the code, or <see langword="null"/> when the table doesn't list it (case-insensitive).</summary>
        public decimal? PercentFor(string code)
        {
            // A blank or whitespace-only code never matches, even if the table holds a blank
            // entry.
            if (string.IsNullOrWhiteSpace(code)) return null;
            var trimmed = code.Trim();
            // Both sides are trimmed, so " ab " matches "AB"; with duplicate codes the first
            // listed wins.
            return Rates.FirstOrDefault(it => string.Equals(it.Code.Trim(), trimmed, StringComparison.OrdinalIgnoreCase))?.Percent;
        }

        /// <summary>The price excl. VAT after the discount — the list price less <paramref name="percent"/>, rounded to two decimals.</summary>
        public static decimal CostPrice(decimal listPriceExclVat, decimal percent)
            => Math.Round(listPriceExclVat * (100m - percent) / 100m, 2, MidpointRounding.AwayFromZero);

        /// <summary>The price incl. VAT — the net price grossed up by the VAT rate: <c>*(100+VAT)/100</c>, rounded to two decimals.</summary>
        public static decimal PriceInclVat(decimal priceExclVat, decimal vatRatePercent)
            => Math.Round(priceExclVat * (100m + vatRatePercent) / 100m, 2, MidpointRounding.AwayFromZero);
    }
}
