/*
 * Model update setting an integer value on an options EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetOptionsEavValueModelUpdate : SetEavValueModelUpdateBase, ISetOptionsEavValueModelUpdate
{
    public int Value { get; set; }
}
