using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFieldTags;

/// <summary>
/// Removes a tag by its technical id.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IDeleteEavFieldTagCommand : ICommand, IRequest
{
    /// <summary>
    /// Technical ID of the to be deleted entity.
    /// </summary>
    int EntityId { get; init; }
}
