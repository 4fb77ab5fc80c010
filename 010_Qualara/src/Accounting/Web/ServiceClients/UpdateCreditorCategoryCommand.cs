/*
 * Command updating one creditor category by EntityId within a required organizational unit,
 * answered with Unit; the constructor seeds ModelUpdates with an empty list so it is not null by
 * default.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients; 

public class UpdateCreditorCategoryCommand : ICommandWithResult<Unit>
{
	public required int EntityId { get; set; }

	public List<IModelUpdateContract<CreditorCategory>> ModelUpdates { get; set; }

  public required int OrganizationalUnitId { get; set; }

  public UpdateCreditorCategoryCommand() {
    ModelUpdates = new List<IModelUpdateContract<CreditorCategory>>();
  }
}
