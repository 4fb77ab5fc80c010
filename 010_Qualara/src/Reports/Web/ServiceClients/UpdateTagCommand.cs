/*
 * A command to update one tag, identified by the required EntityId, that returns Unit.
 * ModelUpdates starts as an empty list.
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class UpdateTagCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }

    public List<IModelUpdateContract<Tag>> ModelUpdates { get; set; }

    public UpdateTagCommand()
    {
        this.ModelUpdates = new List<IModelUpdateContract<Tag>>();
    }
}
