/*
 * Groups claim candidates with a read-only list of invoice item ids; neither list is initialized,
 * so both are null until set.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;

public class PurchaseInvoiceClaimCandidates {
  public IReadOnlyList<int> BookingHandledPurchaseInvoiceItemIds { get; set; }
  public IReadOnlyList<PurchaseInvoiceClaimCandidate> Candidates { get; set; }
}
