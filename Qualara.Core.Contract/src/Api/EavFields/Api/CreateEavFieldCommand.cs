/*
 * Command to create an Eav field from a display name, system name and field type system name, plus
 * model updates to apply. Every member must be set at construction.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

[PublicModel]
public class CreateEavFieldCommand : ICreateEavFieldCommand
{
    public required IList<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }
    public required string DisplayName { get; init; }
    public required string SystemName { get; init; }
    public required string FieldTypeSystemName { get; init; }
}
