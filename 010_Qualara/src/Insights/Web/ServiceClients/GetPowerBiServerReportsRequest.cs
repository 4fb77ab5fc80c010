using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Asks the server for the reports available for the settings of the given metadata record.
/// </summary>
public class GetPowerBiServerReportsRequest
    : IRequest
{
    /// <summary>
    /// The accounting metadata record id for which to get the server reports.
    /// </summary>
    public required int AccountingMetadataRecordId { get; set; }
}
