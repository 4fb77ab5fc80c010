using System;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// The tag is again identified by uuid.
/// </summary>
public interface IRemoveEavFieldTagUpdate
{
    /// <summary>
    /// Removes the EAV field tag from an EAV field.
    /// </summary>
    Guid TagUuid { get; init; }
}
