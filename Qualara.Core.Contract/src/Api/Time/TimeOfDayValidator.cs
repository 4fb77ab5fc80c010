/*
 * Checks time-of-day values: the per-part checks that TimeOfDay's constructor uses, a full check
 * that also caps the time at 23:59, and a start-to-end check built on the full check.
 */
using System;

namespace Qualara.Core.Contract.Api.Time;

public static class TimeOfDayValidator
{
    public static bool IsHoursValid(int hours) =>
        hours >= 0 && hours <= 24;

    public static bool IsMinutesValid(int minutes) =>
        minutes >= 0 && minutes <= 60;

    public static void ValidateTimeOfDay(TimeOfDay timeOfDay)
    {
        if (!IsHoursValid(timeOfDay.Hours))
        {
            throw new ArgumentException("Hours value should be between 0 and 24");
        }

        if (!IsMinutesValid(timeOfDay.Minutes))
        {
            throw new ArgumentException("Minutes value should be between 0 and 60");
        }

        // The part checks alone would accept 24:00 or 23:60, which are both 1440 minutes; the cap
        // of 23 * 60 + 59 = 1439 rejects them.
        if (timeOfDay.TotalMinutes > 23 * 60 + 59)
        {
            throw new ArgumentException("Time should be in range of 00:00 - 23:59");
        }
    }

    public static void ValidateRange(TimeOfDay start, TimeOfDay end)
    {
        // Each bound is checked first, so a bad bound fails with its own message before the order
        // check runs.
        ValidateTimeOfDay(start);
        ValidateTimeOfDay(end);

        // Only an end earlier than the start fails, so a range whose start and end are equal, such
        // as 08:00 to 08:00, passes.
        if (end.TotalMinutes < start.TotalMinutes)
        {
            throw new ArgumentException($"Range end should be greater then range start");
        }
    }
}
