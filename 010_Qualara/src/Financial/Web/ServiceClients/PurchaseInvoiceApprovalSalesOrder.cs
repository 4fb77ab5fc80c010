/*
 * Pairs a sales order's integer id with its text identifier, which may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceApprovalSalesOrder {
   public int SalesOrderId { get; set; }
   public string? SalesOrderIdentifier { get; set; }
}
