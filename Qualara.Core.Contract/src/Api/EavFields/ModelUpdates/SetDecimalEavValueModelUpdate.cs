/*
 * Model update setting a decimal value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetDecimalEavValueModelUpdate : SetEavValueModelUpdateBase, ISetDecimalEavValueModelUpdate
{
    public decimal Value { get; set; }
}
