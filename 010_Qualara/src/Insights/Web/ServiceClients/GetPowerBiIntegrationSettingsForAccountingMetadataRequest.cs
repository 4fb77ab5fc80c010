using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Looks up the settings by metadata record id, not by a settings id.
/// </summary>
public class GetPowerBiIntegrationSettingsForAccountingMetadataRequest
    : IRequest
{
    /// <summary>
    /// The accounting metadata record id for which to get the integration settings.
    /// </summary>
    public required int AccountingMetadataRecordId { get; set; }
}
