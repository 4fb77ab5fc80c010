using System;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFieldTags;

/// <summary>
/// Use this command to create an EAV field tag.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface ICreateEavFieldTagCommand : ICommand, IRequest
{
    /// <summary>
    /// Required when creating a tag.
    /// </summary>
    string DisplayName { get; init; }

    /// <summary>
    /// Optional tag uuid. If not set, a new UUIDv7 will be generated.
    /// </summary>
    Optional<Guid> Uuid { get; init; }
}
