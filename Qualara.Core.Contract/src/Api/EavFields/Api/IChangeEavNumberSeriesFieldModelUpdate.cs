namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Unset falls back to the number series of the module that uses the field.
/// </summary>
public interface IChangeEavNumberSeriesFieldModelUpdate
{
    /// <summary>
    /// The ID of the number series which will be used to assign a value to the field.
    /// If unset, the number series assigned to the module in which the field is used will be used. 
    /// </summary>
    Optional<int> NumberSeriesId { get; init; }
}
