using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Both ids are Optional of a nullable Guid, so "leave unchanged" (not given) differs from "clear
/// the value" (given as null).
/// </summary>
public class ChangePowerBiIntegrationSettingsModelUpdate
    : IModelUpdateContract<PowerBiIntegrationSettings>
{
    /// <summary>
    /// If given, the azure tenant id (a GUID).
    /// </summary>
    public Optional<Guid?> TenantId { get; set; }

    /// <summary>
    /// If given, the azure workspace id (a GUID).
    /// </summary>
    public Optional<Guid?> WorkspaceId { get; set; }
}
