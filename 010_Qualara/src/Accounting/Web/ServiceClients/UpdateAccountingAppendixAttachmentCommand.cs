/*
 * Command updating one appendix attachment by EntityId through a list of model updates, answered
 * with Unit.
 */
namespace Qualara.Accounting.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

public class UpdateAccountingAppendixAttachmentCommand: ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
{
    public required int EntityId { get; set; }

    public List<IModelUpdateContract<AccountingAppendixAttachment>> ModelUpdates { get; set; }
    /// <summary>
    /// Seeds an empty list, so a command built without ModelUpdates holds zero updates rather than
    /// null.
    /// </summary>
    public UpdateAccountingAppendixAttachmentCommand() {
      ModelUpdates = new List<IModelUpdateContract<AccountingAppendixAttachment>>();
    }
}
