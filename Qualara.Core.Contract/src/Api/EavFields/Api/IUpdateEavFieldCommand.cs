using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>                                                                                                                                                           
/// Specifies available options for different EAV field kinds. You can check the generated response model to see what updates you can do.
/// Populate only the options you want to update.
///
/// Options is the main type that defines acceptance criteria for various "input forms" and value criteria checks.
///
/// To change field names like the <see cref="IHaveSystemName.SystemName"/> or <see cref="EavFieldBase.DisplayName"/>, use usual <see cref="IChangeEavFieldModelUpdate"/>.
///
/// Null means unchanged (for most properties below); an empty string clears the logical value (only applies to string and memo kind).
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IUpdateEavFieldCommand : ICommand, IRequest
{
    /// <summary>
    /// Technical id of the field whose options change.
    /// </summary>
    int EntityId { get; set; }
}
