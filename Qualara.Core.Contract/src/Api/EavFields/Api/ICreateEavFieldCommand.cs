using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Requests;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Field type is given by name, not by the EavFieldKind number.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedWithFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface ICreateEavFieldCommand : ICommand, IRequest
{
    string DisplayName { get; init; }

    /// <summary>
    /// Is the stable identifier (aka code) of the field. This system name is used to reference fields in raw EAV values.
    /// </summary>
    string SystemName { get; init; }
        
    /// <summary>
    /// Specifies the kind of the field.
    /// See <see cref="EavFieldTypeSystemNames"/> for well-known field type system names.
    /// </summary>
    string FieldTypeSystemName { get; init; }
}
