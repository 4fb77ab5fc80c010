using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Defines candidates already loaded for SalesOrderClaim matching.
/// The engine can read both sides without additional calls to Financial.
/// </summary>
public class SalesOrderClaimMatchCandidates {
	/// <summary>
	/// All active SalesOrderClaims (excludes deleted / closed).
	/// </summary>
	public IReadOnlyList<SalesOrderClaim> PurchaseInvoiceItemClaims {
		get;
		set;
	}
	/// <summary>
	/// All PurchaseInvoiceItems including its linked claim (if any).
	/// </summary>
	public IReadOnlyList<PurchaseInvoiceItemCandidate> PurchaseInvoiceItems {
		get;
		set;
	}
}
