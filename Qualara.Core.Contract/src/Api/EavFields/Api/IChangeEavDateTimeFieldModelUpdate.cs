using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Not Optional: every change sets the kind explicitly.
/// </summary>
public interface IChangeEavDateTimeFieldModelUpdate
{
    /// <summary>
    /// When set to DateAndTime, the field shows and enables input for date + hours + minutes beside the calendar.
    /// When set to Date, the field only shows and enables input for date.
    /// </summary>
    DateTimeFieldKind Kind { get; init; }
}
