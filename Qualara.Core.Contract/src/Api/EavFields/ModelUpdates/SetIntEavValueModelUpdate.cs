/*
 * Model update setting an integer value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetIntEavValueModelUpdate : SetEavValueModelUpdateBase, ISetIntEavValueModelUpdate
{
    public int Value { get; set; }
}
