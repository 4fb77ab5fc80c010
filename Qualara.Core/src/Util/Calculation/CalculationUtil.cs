/*
 * Decimal rounding and ratio helpers with fixed precisions: two decimals for money, three for
 * quantities and accurate amounts.
 */
using System;

namespace Qualara.Core.Util.Calculation
{
    public static class CalculationUtil
    {
        /// <summary>
        /// number of decimals for money amounts
        /// </summary>
        public const int MoneyDecimals = 2;

        /// <summary>
        /// Defaults to banker's rounding: 2.345 gives 2.34 and 2.355 gives 2.36.
        /// </summary>
        public static decimal RoundMoneyAmount(decimal value, MidpointRounding mode = MidpointRounding.ToEven, int decimals = MoneyDecimals)
        {
            return Math.Round(value, decimals, mode);
        }

        public static decimal RoundQuantity(decimal value)
        {
            return Math.Round(value, 3, MidpointRounding.ToEven);
        }

        public static decimal RoundDownMoneyAmount(decimal number)
        {
            // Always scales by 10^MoneyDecimals = 100 and floors toward negative infinity: 1.239
            // becomes 1.23, but -1.231 becomes -1.24.
            decimal roundCoefficient = Convert.ToDecimal(Math.Pow(10, MoneyDecimals));
            return Math.Floor(number * roundCoefficient) / roundCoefficient;
        }

        public static bool HaveFractionalPart(decimal value)
        {
            // The remainder keeps the sign, so -2.5 gives -0.5 and still counts, while 3.00 gives
            // 0.
            return (value % 1) != 0;
        }

        public static decimal RoundAccurateMoneyAmount(decimal value, MidpointRounding mode = MidpointRounding.ToEven, int decimals = 3)
        {
            return Math.Round(value, decimals, mode);
        }

        public static decimal CalculateRatioPercentage(decimal numerator, decimal denominator)
        {
            // A zero denominator yields 0 for a zero numerator, else 100 with the numerator's sign
            // (5/0 gives 100, -5/0 gives -100); otherwise 1/3 gives 33.333… rounded to 33.33.
            return denominator == 0
                ? numerator == 0
                    ? 0
                    : 100 * Math.Sign(numerator)
                : RoundMoneyAmount(numerator / denominator * 100);
        }
    }
}
