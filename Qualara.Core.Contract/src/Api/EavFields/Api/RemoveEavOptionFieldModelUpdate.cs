/*
 * Names, by OptionId, the option to remove. The id is 0 when unset.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

public class RemoveEavOptionFieldModelUpdate : IRemoveEavOptionFieldModelUpdate
{
    public int OptionId { get; init; }
}
