/*
 * Links a purchase invoice to an accounting draft flow, recording flow kind, relation state and
 * timestamps.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
	[DebuggerDisplay("PurchaseInvoiceAccountingFlowRelation Id={Id}")]
	public class PurchaseInvoiceAccountingFlowRelation
	{
		public DateTimeOffset CreatedAt { get; set; }
		/// <summary>
		/// DraftFlowId, Kind and State are required members, so every object initializer must set
		/// them.
		/// </summary>
		public required int DraftFlowId { get; set; }
		public int Id { get; set; }
		public PurchaseInvoice PurchaseInvoice { get; set; }
		public int PurchaseInvoiceId { get; set; }
		public required PurchaseInvoiceAccountingFlowKind Kind { get; set; }
		public required AccountingDraftFlowRelationState State { get; set; }
		public DateTimeOffset UpdatedAt { get; set; }
	}
}
