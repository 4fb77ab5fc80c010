/*
 * Command with a Unit result applying a list of setting change set updates to the agent profile
 * given by EntityId; the constructor starts ModelUpdates empty, so a bare command carries no
 * changes.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateAgentProfileCommand : ICommandWithResult<Unit>
    {
        public UpdateAgentProfileCommand()
        {
            ModelUpdates = new();
        }

        public required int EntityId { get; set; }

        public List<IModelUpdateContract<ISettingChangeSet>> ModelUpdates { get; set; }
    }
}
