/*
 * Sets a boolean EAV field value; the field is named by FieldSystemName, which comes from the base
 * interface.
 */
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers | ImplicitUseTargetFlags.WithInheritors)]
public interface ISetBooleanEavValueModelUpdate : ISetEavValueModelUpdate
{
    bool Value { get; set; }
}
