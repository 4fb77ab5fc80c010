/*
 * Model update setting a string value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetStringEavValueModelUpdate : SetEavValueModelUpdateBase, ISetStringEavValueModelUpdate
{
    public string Value { get; set; }
}
