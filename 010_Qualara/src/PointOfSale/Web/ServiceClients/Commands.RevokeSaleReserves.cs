/*
 * Command revoking a sale's stock reservations for the listed sources; both members must be set on
 * creation.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RevokeSaleReservesCommand : ICommand
{
	public required int SaleId { get; set; }

	public required List<RevokeSaleReserveSource> Sources { get; set; }
}
