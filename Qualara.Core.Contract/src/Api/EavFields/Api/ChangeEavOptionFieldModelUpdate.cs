using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Targets one existing option by OptionId, a plain int that is 0 if unset. It may also change the
/// option's display name and order.
/// </summary>
public class ChangeEavOptionFieldModelUpdate : IChangeEavOptionFieldModelUpdate
{
    public int OptionId { get; init; }
    public Optional<string>? DisplayName { get; init; }
    public Optional<int>? Order { get; init; }
}
