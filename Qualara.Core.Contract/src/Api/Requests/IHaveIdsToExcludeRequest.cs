/*
 * Declares a request contract with an optional list of ids to exclude; IIsStringUniqueRequest
 * inherits it to skip, for example, the entity being edited.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.Requests;

/// <summary>
/// ApiClient stays at its default All, so this setting applies to every generated client.
/// </summary>
[PublicModel(DeclareAsImplementedInterface = BooleanOption.True)]
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature | ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IHaveIdsToExcludeRequest: IRequest
{
    /// <summary>
    /// Unset means no ids are excluded.
    /// </summary>
    Optional<List<int>> IdsToExclude { get; set; }
}
