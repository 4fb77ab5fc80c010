using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// The tenant id is required because workspaces are listed for one tenant.
/// </summary>
public class GetPowerBiServerWorkspacesRequest
    : IRequest
{
    /// <summary>
    /// The azure tenant id of the workspaces.
    /// </summary>
    public required Guid TenantId { get; set; }
}
