using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// The report is chosen by system name, not by id; the organizational unit is optional.
/// </summary>
public class GetPowerBiReportEmbedDataRequest 
    : IRequest
{
    /// <summary>
    /// If given, the organizational unit id.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// The power bi report system name.
    /// </summary>
    public required string PowerBiReportSystemName { get; set; }
}
