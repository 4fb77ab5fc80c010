/*
 * Identifies a rental source by integer id, identifier string and type string.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class RentalSource
	{
		public int Id { get; set; }
		public string Identifier { get; set; }
		public string Type { get; set; }
	}
}
