/*
 * Lookup request that carries a Pattern, a MaxOptions cap and optional ids to exclude; it is
 * published only for the C# and Kotlin clients.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.Requests;

[PublicModel(DeclareAsImplementedInterface = BooleanOption.True, ApiClient = ApiClient.CSharp | ApiClient.Kotlin)]
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature | ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface ILookupRequest : IRequest
{
    string Pattern { get; }
    /// <summary>
    /// It is Optional, so an unset list can be told apart from an empty list.
    /// </summary>
    Optional<List<int>> IdsToExclude { get; }
    int MaxOptions { get; }
}
