using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Loads one report by id; leaving PropertiesToLoad out loads every property.
/// </summary>
public class GetPowerBiReportRequest : IRequest
{
    /// <summary>
    /// The ID of the power Bi report to retrieve.
    /// </summary>
    public required int Id { get; set; }

    /// <summary>
    /// If given, the power BiReport properties to load; if not given, all are retrieved.
    /// </summary>
    public Optional<PowerBiReportProperties> PropertiesToLoad { get; set; }
}
