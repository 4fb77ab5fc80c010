using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Gets a flat list of power bi reports.
/// </summary>
public class GetPowerBiReportsRequest
    : IRequest
{ }
