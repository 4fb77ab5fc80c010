using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Deletes a report by its numeric id; the result code tells the outcome.
/// </summary>
public class DeletePowerBiReportCommand
    : ICommand
    , IRequest
{
    /// <summary>
    /// The ID of the power Bi report to delete.
    /// </summary>
    public required int PowerBiReportId { get; set; }
}
