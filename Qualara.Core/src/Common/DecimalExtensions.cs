/*
 * Decimal helpers that detect a fractional part and round money and quantity amounts through
 * CalculationUtil.
 */
using System;
using Qualara.Core.Util.Calculation;

namespace Qualara.Core.Common
{
    public static class DecimalExtensions
    {
        public static bool HaveFractionPart(this decimal value)
        {
            // The remainder after dividing by one is the fraction: 2.50 gives 0.50, so true, and
            // -3 gives 0, so false.
            return value % decimal.One != decimal.Zero;
        }

        public static decimal GetRoundedMoneyAmount(this decimal amount)
        {
            return CalculationUtil.RoundMoneyAmount(amount, MidpointRounding.ToEven, 2);
        }

        public static decimal GetRoundedQuantity(this decimal amount)
        {
            return CalculationUtil.RoundQuantity(amount);
        }
    }
}
