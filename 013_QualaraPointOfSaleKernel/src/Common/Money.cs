using ExhaustiveMatching;

namespace Qualara.PointOfSale.Kernel.Common;

internal static class Money
{
    public const int Decimals = 2;

    public static decimal Round(decimal value, MidpointRounding mode = MidpointRounding.ToEven) =>
        decimal.Round(value, Decimals, mode);

    public static decimal Round(decimal value, MoneyRoundingMode mode)
    {
        var step1 = value * 100;
        var step2 = Math.Floor(step1);

        // Only an exact half-cent midpoint uses the chosen mode. Every other value rounds to even
        // at 2 decimals.
        if (step1 - step2 != 0.5m)
            return decimal.Round(value, Decimals, MidpointRounding.ToEven);

        var step3 = mode switch
        {
            MoneyRoundingMode.Standard => step2 + 1,
            MoneyRoundingMode.ToEven => step2 % 2 == 0 ? step2 : step2 + 1,
            _ => throw ExhaustiveMatch.Failed(mode)
        };

        var step4 = step3 / 100;

        return step4;
    }

    /// <summary>
    /// This floors toward negative infinity, so -1.005 becomes -1.01.
    /// </summary>
    public static decimal RoundDown(decimal value) =>
        Math.Floor(value * 100) / 100;
    
    public static decimal PercentToAmount(decimal amount, decimal percent) =>
        amount * percent / 100;
}
