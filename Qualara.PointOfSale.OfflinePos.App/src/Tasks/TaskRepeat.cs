namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// En opgaves gentagelse: slags, interval, ugedage, dag i måneden, måned og hvornår den slutter.
public sealed record TaskRepeat(string Kind, int Interval, IReadOnlyList<DayOfWeek> Days, int? DayOfMonth, int? Month, DateOnly? EndsOn, int? EndsAfter)
{
    /// <summary>
    /// The shared default: kind "none" with interval 1 and no days or end, so callers need no null
    /// checks.
    /// </summary>
    public static TaskRepeat None { get; } = new("none", 1, [], null, null, null, null);
}
