/*
 * One row of unit, product, location, nullable variant id and serial number, all init-only.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetRow
	{
		public int OrganizationalUnitId { get; init; }
		public int ProductId { get; init; }
		public int ProductLocationId { get; init; }
		public int? ProductVariantId { get; init; }
		public string SerialNumber { get; init; }
	}
}
