/*
 * Range checks on number series. The predefined range runs from StartNumber to EndNumber, with no
 * upper limit when EndNumber is null. The available range is the part of it above NextNumber. Both
 * Check methods throw InvalidOperationException when their condition fails.
 */
using System;

namespace Qualara.Core.Contract.Api.NumberSeries;

public static class NumberSeriesExtensions
{
    public static bool IsInPredefinedRange(this INumberSeries numberSeries, int number)
    {
        if (number < numberSeries.StartNumber)
            return false;

        if (!numberSeries.EndNumber.HasValue)
            return true;

        return number <= numberSeries.EndNumber.Value;
    }

    public static bool IsInAvailableRange(this IExtendedNumberSeries numberSeries, int number)
    {
        if (!IsInPredefinedRange(numberSeries, number))
            return false;

        // Strictly greater: with NextNumber 10 and a range of 1 to 20, 10 is not available but 11
        // to 20 are.
        return number > numberSeries.NextNumber;
    }

    public static void CheckNotInAvailableRange(this IExtendedNumberSeries numberSeries, int nextNumber)
    {
        if (IsInAvailableRange(numberSeries, nextNumber))
            throw new InvalidOperationException(
                $"Next number ({nextNumber}) is in available range of number series {numberSeries.GetDisplayValue()} ({numberSeries.NextNumber} - {numberSeries.EndNumber}");
    }

    public static void CheckNextNumberInPredefinedRange(this INumberSeries numberSeries, int nextNumber)
    {
        if (!IsInPredefinedRange(numberSeries, nextNumber))
            throw new InvalidOperationException(
                $"Next number ({nextNumber}) is not in predefined range of number series {numberSeries.GetDisplayValue()} ({numberSeries.StartNumber} - {numberSeries.EndNumber}");
    }
}
