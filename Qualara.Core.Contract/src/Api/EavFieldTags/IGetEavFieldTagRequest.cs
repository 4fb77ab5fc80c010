using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFieldTags;

/// <summary>
/// Use this request to get an EAV field tag.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IGetEavFieldTagRequest : IRequest
{
    /// <summary>
    /// Technical id of the tag to read.
    /// </summary>
    int Id { get; set; }
}
