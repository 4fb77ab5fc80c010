/*
 * Pairs a sales order claim with a sales order item.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceClaimCandidate {
   public SalesOrderClaim Claim { get; set; }
   public SalesOrderItem SalesOrderItem { get; set; }
}
