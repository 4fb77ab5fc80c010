/*
 * Model update that adds an option to an Eav field. The system name, display name and Order
 * position must all be set at construction.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

public class AddEavOptionFieldModelUpdate : IAddEavOptionFieldModelUpdate, IModelUpdateContract<IDataField>
{
    public required string SystemName { get; init; }
    public required string DisplayName { get; init; }
    public required int Order { get; init; }
}
