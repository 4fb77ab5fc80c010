/*
 * Creates a custom field from a display name, a field type system name and a system name, and
 * returns an int. Extra IDataField changes go in ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateSchedulingCustomFieldCommand : ICommandWithResult<int>
{
    public CreateSchedulingCustomFieldCommand()
    {
        // Empty by default, so a command with no updates is valid as constructed.
        ModelUpdates = [];
    }

    public required string DisplayName { get; set; }

    public required string FieldTypeSystemName { get; set; }

    public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }

    public required string SystemName { get; set; }
}
