using Qualara.Core.Contract.Api.Attributes;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Models the need to look up a free value for some (entity) property (fields).
/// </summary>
[PublicModel(DeclareAsImplementedInterface = BooleanOption.True)]
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature | ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IIsStringUniqueRequest : IHaveIdsToExcludeRequest
{
    /// <summary>
    /// Checks whether the pattern is free, skipping the excluded ids, such as the entity being
    /// edited.
    /// </summary>
    string Pattern { get; set; }
}
