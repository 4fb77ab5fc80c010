/*
 * Command updating one draft by EntityId via a list of model updates, answered with Unit;
 * ModelUpdates starts as an empty list.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients; 

public class UpdateDraftCommand : ICommandWithResult<Unit>
{
	public required int EntityId { get; set; }

	public List<IModelUpdateContract<Draft>> ModelUpdates { get; set; }

  public UpdateDraftCommand() {
    ModelUpdates = new List<IModelUpdateContract<Draft>>();
  }
}
