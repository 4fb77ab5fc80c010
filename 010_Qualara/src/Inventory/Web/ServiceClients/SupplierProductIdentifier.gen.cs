/*
 * Links a product to the identifier a given supplier actor uses for it.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class SupplierProductIdentifier
	{
		public string Identifier { get; set; }

		public int ProductId { get; set; }

		public int SupplierActorId { get; set; }
	}
}
