using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// A request asking one user to approve an invoice. Request and response info are nullable
	/// trace data, so a request not yet answered has no response info. The sales order link is
	/// optional.
	/// </summary>
	[DebuggerDisplay("PurchaseInvoiceApprovalRequest Id={Id}")]
	public class PurchaseInvoiceApprovalRequest
	{
		public int ApproverUserId { get; set; }

		/// <summary>
		/// Created at and by identification.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		public int Id { get; set; }

		public PurchaseInvoice PurchaseInvoice { get; set; }
		public int PurchaseInvoiceId { get; set; }

		/// <summary>
		/// Request comment.
		/// </summary>
		public string RequestComment { get; set; }

		/// <summary>
		/// Request information.
		/// </summary>
		public NullableTraceInfo RequestedInfo { get; set; }

		/// <summary>
		/// Response comment.
		/// </summary>
		public string ResponseComment { get; set; }

		/// <summary>
		/// Response information.
		/// </summary>
		public NullableTraceInfo ResponseInfo { get; set; }
		public SalesOrder SalesOrder { get; set; }
		public int? SalesOrderId { get; set; }
		public PurchaseInvoiceApprovalRequestState State { get; set; }

		/// <summary>
		/// Updated at and by identification.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }
	}
}
