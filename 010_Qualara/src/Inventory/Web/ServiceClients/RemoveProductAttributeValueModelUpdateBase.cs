/*
 * Holds a settable product attribute id and implements no interface.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductAttributeValueModelUpdateBase
	{
		// Prop update
		public int ProductAttributeId { get; set; }
	}
}
