/*
 * Records one reset of not-counted products on a stock draft: the reset and first settlement
 * dates, a nullable appendix id, the user context, a background worker state, an error text, and
 * created and updated timestamps.
 */
using Qualara.Core.Contract.WorkQueues;
using Newtonsoft.Json;


namespace Qualara.Inventory.Web.ServiceClients
{
	[System.Diagnostics.DebuggerDisplay("ResetNotCountedRequisition Id={Id}")]
	public class ResetNotCountedRequisition 
	{
		public int? AppendixId { get; set; }
		public System.DateTimeOffset CreatedAt { get; set; }
		public string Error { get; set; }
		public System.DateTimeOffset FirstSettlementDate { get; set; }
		public int Id { get; set; }
		public System.DateTimeOffset ResetOnDate { get; set; }
		public BackgroundWorkerRequisitionState State { get; set; }
		public int StockDraftId { get; set; }
		public System.DateTimeOffset UpdatedAt { get; set; }
		public UserContext UserContext { get; set; }
	}
}
