/*
 * Records one cost price reset requisition: the product, a From to To date range, the cost price,
 * the organizational unit ids stored as one serialized string, a background worker state, an error
 * text, and created and updated timestamps.
 */
using Qualara.Core.Contract.WorkQueues;
using Newtonsoft.Json;


namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("ResetInventoryEntriesCostPriceRequisition Id={Id}")]
	public class ResetInventoryEntriesCostPriceRequisition 
	{
		public decimal CostPrice { get; set; }
		public System.DateTimeOffset CreatedAt { get; set; }
		public string Error { get; set; }
		public System.DateTimeOffset From { get; set; }
		public int Id { get; set; }
		public int ProductId { get; set; }
		public string SerializedStockOrganizationalUnitIds { get; set; }
		public BackgroundWorkerRequisitionState State { get; set; }
		public System.DateTimeOffset To { get; set; }
		public System.DateTimeOffset UpdatedAt { get; set; }
	}
}
