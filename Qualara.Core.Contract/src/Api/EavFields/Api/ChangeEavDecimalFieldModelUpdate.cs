/*
 * Change set for a decimal field: default, bounds, decimal places and negative flag, each a
 * nullable Optional that may be null.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavDecimalFieldModelUpdate : IChangeEavDecimalFieldModelUpdate
{
    public Optional<decimal>? DefaultValue { get; init; }

    public Optional<decimal>? MinValue { get; init; }

    public Optional<decimal>? MaxValue { get; init; }

    public Optional<int>? DecimalPlaces { get; init; }

    public Optional<bool>? AllowNegative { get; init; }
}
