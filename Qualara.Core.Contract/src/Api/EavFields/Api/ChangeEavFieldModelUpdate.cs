/*
 * Change set for any field's display name and tooltip. Each one is a nullable Optional.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
 
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavFieldModelUpdate : IChangeEavFieldModelUpdate
{
    public Optional<string>? DisplayName { get; init; }

    public Optional<string>? Tooltip { get; init; }
}
