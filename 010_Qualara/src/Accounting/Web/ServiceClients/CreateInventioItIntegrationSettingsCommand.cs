/*
 * Command that carries the inputs for creating InventioItIntegrationSettings tied to a metadata
 * record and an alias, answered with a CreateResult.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateInventioItIntegrationSettingsCommand : ICommandWithResult<CreateResult>
{
    public CreateInventioItIntegrationSettingsCommand()
    {
        // Starting with an empty list lets callers append updates at once instead of checking for
        // null.
        ModelUpdates = new List<IModelUpdateContract<InventioItIntegrationSettings>>();
    }

    public required int MetadataRecordId { get; set; }

    public List<IModelUpdateContract<InventioItIntegrationSettings>> ModelUpdates { get; set; }

    public required string SmartAlias { get; set; }
}
