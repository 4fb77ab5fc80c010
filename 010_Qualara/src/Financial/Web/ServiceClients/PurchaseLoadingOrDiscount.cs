/*
 * An extra charge or discount on a purchase, with an amount, a caption, a VAT flag and a kind.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;

[DebuggerDisplay("PurchaseLoadingOrDiscount Id={Id}")]
public class PurchaseLoadingOrDiscount {
   public decimal Amount { get; set; }
   public string Caption { get; set; }
   public bool HasVat { get; set; }
   public int Id { get; set; }
   /// <summary>
   /// Stored separately from Kind; nothing here keeps the two consistent.
   /// </summary>
   public bool IsDiscount { get; set; }
   public PurchaseLoadingOrDiscountKind Kind { get; set; }
}
