/*
 * Model update setting a boolean value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetBooleanEavValueModelUpdate : SetEavValueModelUpdateBase, ISetBooleanEavValueModelUpdate
{
    public bool Value { get; set; }
}
