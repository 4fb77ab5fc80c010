using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// The display and system names are set directly; any other report data comes through the model
/// updates list.
/// </summary>
public class CreatePowerBiReportCommand
    : ICommand
    , IRequest
{
    /// <summary>
    /// The "DisplayName" is used for a human readable name of the PowerBiReport.
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// The model updates of the PowerBi report.
    /// </summary>
    public required IList<IModelUpdateContract<PowerBiReport>> ModelUpdates { get; set; }

    /// <summary>
    /// The "SystemName" is used to uniquely identify a PowerBiReport.
    /// </summary>
    public required string SystemName { get; set; }
}
