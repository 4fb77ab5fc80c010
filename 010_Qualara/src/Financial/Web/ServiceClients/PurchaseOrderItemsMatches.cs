/*
 * Groups order line matches under one match key; the constructor starts the list empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;

public class PurchaseOrderItemsMatches {
   public PurchaseOrderMatchKey MatchKey { get; set; }
   public IList<PurchaseOrderItemMatch> PurchaseOrderItems { get; set; }

   public PurchaseOrderItemsMatches(){
      PurchaseOrderItems = new List<PurchaseOrderItemMatch>();
   }
}
