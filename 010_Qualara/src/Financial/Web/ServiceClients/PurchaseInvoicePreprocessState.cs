/*
 * Bundles an invoice with two lists of preprocess states, one for order items and one for delivery
 * items.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;

public class PurchaseInvoicePreprocessState {
   public IList<PurchaseDeliveryItemInvoicePreprocessState> PurchaseDeliveryItemInvoicePreprocessStates { get; set; }
   public PurchaseInvoice PurchaseInvoice { get; set; }
   public IList<PurchaseOrderItemInvoicePreprocessState> PurchaseOrderItemInvoicePreprocessStates { get; set; }

   /// <summary>
   /// Creates both lists empty so they can be filled without null checks; PurchaseInvoice stays
   /// null until set.
   /// </summary>
   public PurchaseInvoicePreprocessState(){
      PurchaseDeliveryItemInvoicePreprocessStates = new List<PurchaseDeliveryItemInvoicePreprocessState>();
      PurchaseOrderItemInvoicePreprocessStates = new List<PurchaseOrderItemInvoicePreprocessState>();
   }
}
