/*
 * Command resetting one kind of sale screen toolbar for an organizational unit to its parent.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ResetSaleScreenToolbarLayoutToParentCommand : ICommand
{
	public required int OrganizationalUnitId { get; set; }

	public required SaleScreenToolbarKind ToolbarKind { get; set; }
}
