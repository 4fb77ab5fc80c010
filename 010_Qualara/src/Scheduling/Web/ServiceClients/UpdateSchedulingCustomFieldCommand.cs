/*
 * Command carrying model updates for the custom data field identified by EntityId; its result type
 * is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class UpdateSchedulingCustomFieldCommand : ICommandWithResult<Unit>
{
    public UpdateSchedulingCustomFieldCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<IDataField>>();
    }
    
    /// <summary>
    /// required forces callers to set the id in the object initializer, and the update list starts
    /// empty.
    /// </summary>
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }
}
