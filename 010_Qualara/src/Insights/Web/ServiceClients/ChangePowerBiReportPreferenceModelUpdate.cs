using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Changes an existing preference, found by its id; fields that are not given keep their current
/// values.
/// </summary>
public class ChangePowerBiReportPreferenceModelUpdate
    : IModelUpdateContract<PowerBiReport>
{
    /// <summary>
    /// The id of the power bi report preference to change.
    /// </summary>
    public required int PreferenceId { get; set; }

    /// <summary>
    /// If given, the external power bi api reportId of the report to change the reportPreferences.
    /// </summary>
    public Optional<Guid> ReportId { get; set; }

    /// <summary>
    /// If given, the external Power Bi api reportPageId of the report to change the reportPreferences.
    /// </summary>
    public Optional<string> ReportPageId { get; set; }
}
