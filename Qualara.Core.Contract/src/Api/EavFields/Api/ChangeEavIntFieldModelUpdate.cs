/*
 * Change set for an int field's default, bounds and negative flag. Each setting is a nullable
 * Optional.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavIntFieldModelUpdate : IChangeEavIntFieldModelUpdate
{
    public Optional<int>? DefaultValue { get; init; }

    public Optional<int>? MinValue { get; init; }

    public Optional<int>? MaxValue { get; init; }

    public Optional<bool>? AllowNegative { get; init; }
}
