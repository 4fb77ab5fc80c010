/*
 * Model update setting a URL string value on the named EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class SetUrlEavValueModelUpdate : SetEavValueModelUpdateBase, ISetUrlEavValueModelUpdate
{
    public string Value { get; set; }
}
