/*
 * Exposes Money.Round with a caller-chosen rounding mode as a public entry point.
 */
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel;

public static class MoneyRounding
{
    public static decimal Round(decimal value, MoneyRoundingMode mode)
        => Money.Round(value, mode);
}
