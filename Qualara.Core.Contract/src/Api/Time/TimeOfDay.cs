/*
 * Represents a clock time as whole hours and minutes, with range checks when it is built,
 * conversions to total minutes, text and TimeSpan, and value equality and ordering. Equality,
 * hashing and CompareTo use only Hours and Minutes, so instances with the same pair are equal, and
 * sorting goes by hours first, then minutes. The constructor checks each part with
 * TimeOfDayValidator, which accepts hours 0 to 24 and minutes 0 to 60. The stricter 23:59 limit is
 * applied only by TimeOfDayValidator.ValidateTimeOfDay.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Time;

[PublicModel]
public class TimeOfDay
{
    /// <summary>
    /// Leaves the time at 00:00 and skips the part checks.
    /// </summary>
    private TimeOfDay()
    {
    }

    public TimeOfDay(int hours, int minutes)
    {
        if (!TimeOfDayValidator.IsHoursValid(hours))
        {
            throw new ArgumentException(nameof(hours));
        }

        if (!TimeOfDayValidator.IsMinutesValid(minutes))
        {
            throw new ArgumentException(nameof(minutes));
        }

        Hours = hours;
        Minutes = minutes;
    }

    /// <summary>
    /// Takes only the hour and minute of the value's own clock reading; seconds and the offset are
    /// dropped.
    /// </summary>
    public static TimeOfDay Of(DateTimeOffset dateTime) =>
        new(dateTime.Hour, dateTime.Minute);

    public int Hours { get; private set; }

    public int Minutes { get; private set; }

    [JsonIgnore]
    public int TotalMinutes => Hours * 60 + Minutes;

    /// <summary>
    /// Pads both parts to two digits, so 9 hours and 5 minutes prints as 09:05.
    /// </summary>
    public override string ToString() => $"{Hours:D2}:{Minutes:D2}";

    /// <summary>
    /// Adds the hours and the minutes as spans, so 09:30 becomes 9.5 hours.
    /// </summary>
    public TimeSpan ToTimeSpan() =>
        TimeSpan.FromHours(Hours)
            .Add(TimeSpan.FromMinutes(Minutes));

    /// <summary>
    /// The static object.Equals handles a null on either side before it calls the override, so null
    /// == null is true.
    /// </summary>
    public static bool operator ==(TimeOfDay left, TimeOfDay right) => Equals(left, right);

    public static bool operator !=(TimeOfDay left, TimeOfDay right) => !Equals(left, right);

    /// <summary>
    /// left must not be null because CompareTo is called on it; a null right compares as smaller.
    /// </summary>
    public static bool operator <(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) < 0;

    public static bool operator >(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) > 0;

    public bool Equals(TimeOfDay other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return Hours == other.Hours && Minutes == other.Minutes;
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((TimeOfDay)obj);
    }

    public override int GetHashCode() => (Hours * 397) ^ Minutes;

    /// <summary>
    /// Hours decide first and minutes only break a tie, so 10:05 sorts before 10:40 and after
    /// 09:59.
    /// </summary>
    public int CompareTo(TimeOfDay other)
    {
        if (ReferenceEquals(this, other))
        {
            return 0;
        }

        if (other is null)
        {
            return 1;
        }

        var hoursDifference = Hours.CompareTo(other.Hours);

        if (hoursDifference != 0)
        {
            return hoursDifference;
        }

        return Minutes.CompareTo(other.Minutes);
    }
}
