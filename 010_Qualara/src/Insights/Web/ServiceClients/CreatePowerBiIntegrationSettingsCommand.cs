using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Creates the settings for one metadata record; the updates list, such as tenant and workspace
/// changes, is required.
/// </summary>
public class CreatePowerBiIntegrationSettingsCommand
    : ICommand
    , IRequest
{
    /// <summary>
    /// The accounting metadata record id for which to create the integration settings.
    /// </summary>
    public required int AccountingMetadataRecordId { get; set; }

    /// <summary>
    /// The model updates to the integration settings.
    /// </summary>
    public required IList<IModelUpdateContract<PowerBiIntegrationSettings>> ModelUpdates { get; set; }
}
