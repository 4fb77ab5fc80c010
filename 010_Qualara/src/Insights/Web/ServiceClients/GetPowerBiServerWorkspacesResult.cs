/*
 * Outcome of a workspace lookup: a result code and a nullable list result of server workspaces.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class GetPowerBiServerWorkspacesResult
{
    public GetPowerBiServerWorkspacesResultCode ResultCode { get; set; }
    public GetListResult<PowerBiServerWorkspace>? Workspaces { get; set; }
}
