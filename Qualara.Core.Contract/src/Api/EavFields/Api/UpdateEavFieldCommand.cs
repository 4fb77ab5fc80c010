/*
 * Command that applies a required list of model updates to the field with the given EntityId.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Core.Contract.Api.EavFields.Api;

[PublicModel]
public class UpdateEavFieldCommand : IUpdateEavFieldCommand
{
    public required IList<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }
    public int EntityId { get; set; }
}
