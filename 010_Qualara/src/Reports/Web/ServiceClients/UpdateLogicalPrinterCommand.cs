/*
 * A command to update one logical printer, identified by the required EntityId, that returns Unit.
 * ModelUpdates starts as an empty list.
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

public class UpdateLogicalPrinterCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }

    public List<IModelUpdateContract<LogicalPrinter>> ModelUpdates { get; set; }

    public UpdateLogicalPrinterCommand()
    {
        this.ModelUpdates = new List<IModelUpdateContract<LogicalPrinter>>();
    }
}
