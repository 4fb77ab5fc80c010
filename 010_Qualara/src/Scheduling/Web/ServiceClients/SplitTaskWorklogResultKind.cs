namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Split task worklog result kind.
/// </summary>
public enum SplitTaskWorklogResultKind
{
    /// <summary>
    /// Success.
    /// </summary>
    Success = 1,

    /// <summary>
    /// Not enough unbooked time to split.
    /// </summary>
    NotEnoughUnbookedTime = 2,

    /// <summary>
    /// Time range is too small to split.
    /// </summary>
    TimeRangeTooShort = 3
}
