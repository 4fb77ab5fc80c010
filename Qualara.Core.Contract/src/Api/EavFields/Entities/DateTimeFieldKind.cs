using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

/// <summary>
/// Starts at 1, so 0 is no valid kind.
/// </summary>
public enum DateTimeFieldKind
{
    /// <summary>
    /// When set to DateAndTime, the field shows date + hours + minutes beside the calendar.
    /// </summary>
    DateAndTime = 1,

    /// <summary>
    /// When set to Date, the field only shows date.
    /// </summary>
    Date = 2,
}
