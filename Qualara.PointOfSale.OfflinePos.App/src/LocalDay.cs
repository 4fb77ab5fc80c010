namespace Qualara.PointOfSale.OfflinePos.App;

/// <summary>
/// The store day, as an instant in the local time zone.
///
/// A business day is a civil date, but every timestamp in the system is an instant, so the offset is taken
/// for the day itself rather than for the current moment.
/// </summary>
public static class LocalDay
{
    /// <summary>The instant a civil date has at a time of day, with the offset the zone had then.</summary>
    public static DateTimeOffset At(DateOnly day, TimeSpan time)
    {
        // A time of a day or more rolls into a later date.
        DateTime local = day.ToDateTime(TimeOnly.MinValue).Add(time);
        // The offset is looked up for that local time, so a date across a daylight-saving change
        // gets its own offset, not today's.
        return new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local));
    }

    public static DateTimeOffset Start(DateOnly day) => At(day, TimeSpan.Zero);
}
