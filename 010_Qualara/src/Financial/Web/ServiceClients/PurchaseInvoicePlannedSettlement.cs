/*
 * Links a credit note to a purchase invoice, with the amount to settle.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoicePlannedSettlement {
   public int CreditNoteId { get; set; }
   public int PurchaseInvoiceId { get; set; }
   public decimal SettlementAmount { get; set; }
}
