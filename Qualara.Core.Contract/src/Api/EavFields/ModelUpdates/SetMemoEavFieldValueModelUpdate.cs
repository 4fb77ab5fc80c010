/*
 * Model update setting a memo text value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetMemoEavFieldValueModelUpdate : SetEavValueModelUpdateBase, ISetMemoEavFieldValueModelUpdate
{
    public string Value { get; set; }
}
