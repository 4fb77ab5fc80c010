/*
 * Holds booking results for several invoices, each keyed by an int, plus an overall flag.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

public class PurchaseInvoicesBookResult {
   /// <summary>
   /// Stored on its own; nothing here computes it from the entries in Results.
   /// </summary>
   public bool IsSuccess { get; set; }
   public List<KeyedResult<int, PurchaseInvoiceBookResult>> Results { get; set; }

   public PurchaseInvoicesBookResult(){
      // The collection expression creates an empty List, so Results is never null on a new object.
      Results = [];
   }
}
