/*
 * One stock reservation source to revoke: its kind, stock item, quantity and sales price. The
 * organizational unit and product location are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RevokeSaleReserveSource
{
	public StockReservationKind Kind { get; set; }

	public Optional<int> OrganizationalUnitId { get; set; }

	public Optional<int> ProductLocationId { get; set; }

	public decimal Quantity { get; set; }

	public decimal SalesPrice { get; set; }

	public required StockItem StockItem { get; set; }
}
