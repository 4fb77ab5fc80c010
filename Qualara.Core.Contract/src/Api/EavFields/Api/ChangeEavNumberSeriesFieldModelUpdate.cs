/*
 * Change set that may point a field at another number series.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavNumberSeriesFieldModelUpdate : IChangeEavNumberSeriesFieldModelUpdate
{
    public Optional<int>? NumberSeriesId { get; init; }
}
