using System;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Tags are referenced by uuid, not by technical id.
/// </summary>
public interface IAddEavFieldTagUpdate
{
    /// <summary>
    /// Adds an EAV field tag to an EAV field.
    /// </summary>
    Guid TagUuid { get; init; }
}
