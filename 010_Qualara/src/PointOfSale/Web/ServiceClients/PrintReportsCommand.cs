/*
 * Command sending a list of report print models to one agent profile; the result is Unit, so no
 * data comes back.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintReportsCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }

    public required List<PrintReportModel> PrintReportModels { get; set; }
}
