/*
 * Command to move a product dashboard tab. All three members are required: the item, the direction
 * and the organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ChangeProductDashboardTabOrderCommand : ICommand
{
    public required int ItemId { get; set; }
    public required InheritanceListItemOrderChangeDirection OrderChangeDirection { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
