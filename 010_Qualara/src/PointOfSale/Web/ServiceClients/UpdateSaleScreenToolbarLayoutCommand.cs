/*
 * A command for a sale screen toolbar layout, shaped like the button layout command but with a
 * required ToolbarKind beside the ids and model updates.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.ComponentModel.DataAnnotations;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UpdateSaleScreenToolbarLayoutCommand : ICommand
{
    public required int EntityId { get; set; }
    public required IList<IModelUpdateContract<SaleScreenToolbarLayout>> ModelUpdates { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required SaleScreenToolbarKind ToolbarKind { get; set; }
}
