/*
 * Rounds amounts to cents, cuts them down to cents, and turns a percent of an amount into an
 * amount. The mode-based Round settles exact half-cent ties itself and sends every other value to
 * banker's rounding.
 */
using ExhaustiveMatching;

namespace Qualara.PointOfSale.Kernel.Common;

internal static class Money
{
    public const int Decimals = 2;

    public static decimal Round(decimal value, MidpointRounding mode = MidpointRounding.ToEven) =>
        decimal.Round(value, Decimals, mode);

    public static decimal Round(decimal value, MoneyRoundingMode mode)
    {
        var cents = value * 100;
        var wholeCents = Math.Floor(cents);

        // Only an exact half cent gets past here. For example, 1.005 gives 100.5 cents: Standard
        // returns 1.01 and ToEven returns 1.00.
        if (cents - wholeCents != 0.5m)
            return decimal.Round(value, Decimals, MidpointRounding.ToEven);

        var roundedCents = mode switch
        {
            MoneyRoundingMode.Standard => wholeCents + 1,
            MoneyRoundingMode.ToEven => wholeCents % 2 == 0 ? wholeCents : wholeCents + 1,
            _ => throw ExhaustiveMatch.Failed(mode)
        };

        return roundedCents / 100;
    }

    public static decimal RoundDown(decimal value) =>
        Math.Floor(value * 100) / 100;
    
    public static decimal PercentToAmount(decimal amount, decimal percent) =>
        amount * percent / 100;
}
