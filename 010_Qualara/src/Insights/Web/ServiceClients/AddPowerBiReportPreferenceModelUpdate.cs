using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// A model update that appends a report preference; the metadata record id and the report id must
/// both be set, and the page id is optional.
/// </summary>
public class AddPowerBiReportPreferenceModelUpdate
    : IModelUpdateContract<PowerBiReport>
{
    /// <summary>
    /// The id of the metadata record the power bi report preference refers to.
    /// </summary>
    public required int AccountingMetadataRecordId { get; set; }

    /// <summary>
    /// The external power bi api reportId (a GUID) of the report to append to the reportPreferences.
    /// </summary>
    public required Guid ReportId { get; set; }

    /// <summary>
    /// If given, the external Power Bi api reportPageId to append to the reportPreferences.
    /// </summary>
    public Optional<string> ReportPageId { get; set; }
}
