using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// The check is done by the server at the time it is asked; the answer can change before a later
/// create.
/// </summary>
public class IsPowerBiReportSystemNameUniqueRequest
    : IRequest
{
    /// <summary>
    /// The string to check for uniqueness of the SystemName property on entries of the Insight module (PowerBiReport).
    /// </summary>
    public required string SystemName { get; set; }
}
