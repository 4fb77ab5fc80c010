/*
 * Holds an integer Id beside a TemporaryIdentifier string, a field ProductVariantUpdateModel also
 * has.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class ProductVariantUpdateResult
	{
		public int Id { get; set; }
		public string TemporaryIdentifier { get; set; }
	}
}
