/*
 * Command that removes the default mark from the UI dashboard with the given id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkUiDashboardAsNotDefaultCommand : ICommand
{
    public required int UiDashboardId { get; set; }
}
