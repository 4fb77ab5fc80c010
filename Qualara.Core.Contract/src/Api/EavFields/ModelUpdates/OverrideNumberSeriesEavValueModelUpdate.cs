/*
 * Model update carrying an integer number series value for an EAV field.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class OverrideNumberSeriesEavValueModelUpdate : SetEavValueModelUpdateBase, IOverrideNumberSeriesEavValueModelUpdate
{
    public int Value { get; set; }
}
