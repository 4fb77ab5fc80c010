using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFieldTags;

/// <summary>
/// Partial update: DisplayName changes only when set.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IUpdateEavFieldTagCommand : ICommand, IRequest
{
    /// <summary>
    /// Technical ID of the to be updated entity.
    /// </summary>
    int EntityId { get; init; }

    /// <summary>
    /// Left unset, the display name stays as it is.
    /// </summary>
    Optional<string> DisplayName { get; init; }
}
