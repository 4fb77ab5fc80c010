/*
 * Maps a product id to a nullable workflow id.
 */
using Newtonsoft.Json;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class ProductWorkflowSetting
	{
		public int ProductId { get; set; }
		public int? WorkflowForInstancesSoldTogetherId { get; set; }
	}
}
