/*
 * Parses a discount percentage and applies it to line amounts. Parse accepts a comma or a dot as
 * the decimal separator, rejects values outside 0 to 100, and turns blank or 0 into null, meaning
 * no discount.
 */
using System;
using System.Globalization;

namespace Qualara.SyncTool.Actions.SettlementActions
{
  public static class SettlementDiscount
  {
    public static decimal? Parse(string parameterValue)
    {
      if (string.IsNullOrWhiteSpace(parameterValue))
        return null;

      if (!decimal.TryParse(
            parameterValue.Trim().Replace(',', '.'),
            NumberStyles.Number,
            CultureInfo.InvariantCulture,
            out var discountPct))
        throw new Exception($"DiscountPct: '{parameterValue}' is not a number");

      if (discountPct < 0 || discountPct > 100)
        throw new Exception($"DiscountPct: {discountPct} is outside 0-100");

      return discountPct == 0 ? null : discountPct;
    }

    /// <summary>
    /// For example, 199.99 at 12.5 gives 24.99875, which rounds to 25.00; no discount gives 0.
    /// </summary>
    public static decimal ForLine(decimal amount, decimal? pct) =>
      pct.HasValue
        ? Math.Round(amount * pct.Value / 100m, 2)
        : 0m;
  }
}
