/*
 * Holds a web display name and description, a skip-update flag and two nullable overrides; null in
 * an override field means no value is set.
 */
using Newtonsoft.Json;

namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("ProductWebProperties Id={Id}")]
	public class ProductWebProperties
	{
		public int Id { get; set; }
		public WebProductBackorderHandling? OverridenBackorderHandling { get; set; }
		public WebManageStockPolicy? OverridenManageStockPolicy { get; set; }
		public bool SkipProductUpdate { get; set; }
		public string WebDescription { get; set; }
		public string WebDisplayName { get; set; }
	}
}
