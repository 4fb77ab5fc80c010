/*
 * Wraps a read-only list of planned credit note settlements; the list is null until set.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;

public class PurchaseInvoicesPlannedSettlements {
   public IReadOnlyList<PurchaseInvoicePlannedSettlement> Relations { get; set; }
}
