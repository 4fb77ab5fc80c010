/*
 * Holds the paging fields of an entry-page request; a container type exposes these fields through
 * GetBaseRequest.
 */
using Qualara.Core.Contract.Api.Attributes;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.Requests;

/// <summary>
/// The two PublicModel attributes give different options per client: only the C# client declares it
/// as an implemented interface.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature
                  | ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
[PublicModel(DeclareAsImplementedInterface = BooleanOption.True, ApiClient = ApiClient.CSharp)]
[PublicModel(ApiClient = ApiClient.TypeScript)]
public interface IGetEntryPageRequestBase
{
    int Offset { get; set; }
    int Count { get; set; }
    /// <summary>
    /// It is nullable, so leaving it unset differs from sending false.
    /// </summary>
    bool? IncludeOverallEntryCount { get; set; }
}

public interface IGetEntryPageRequestContainer
{
    IGetEntryPageRequestBase GetBaseRequest();
}
