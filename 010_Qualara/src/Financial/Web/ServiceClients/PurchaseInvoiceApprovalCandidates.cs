namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Approvers to choose from. Mismatch reasons are meaningful only when a mismatch is flagged.
	/// </summary>
	public class PurchaseInvoiceApprovalCandidates
	{
		/// <summary>
		/// Available approvers.
		/// </summary>
		public IReadOnlyList<PurchaseInvoiceApproverCandidate> Approvers { get; set; }

		/// <summary>
		/// Whether there is a mismatch.
		/// </summary>
		public bool HasMismatch { get; set; }

		/// <summary>
		/// Mismatch reasons, if any.
		/// </summary>
		public PurchaseInvoiceApprovalReasons MismatchReasons { get; set; }
	}

}
