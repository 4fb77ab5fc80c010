/*
 * A command that updates a UI dashboard by entity id. It needs a list of model updates and may
 * also carry layout rows.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UpdateUiDashboardCommand : ICommand
{
    public required int EntityId { get; set; }
    public Optional<IList<UiDashboardLayoutRowModel>> LayoutRows { get; set; }
    public required IList<IModelUpdateContract<UiDashboard>> ModelUpdates { get; set; }
}
