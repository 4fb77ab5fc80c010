/*
 * Summarises a sale with text and numeric identifiers and totals with and without discounts. It
 * also holds the organizational unit and flags for printing, the cash drawer, gift cards, refund
 * coupons and automatic completion.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleLocalAgentOverview {
    public bool AnyGiftCardsSold { get; set; }
    public bool CanBeCompletedAutomatically { get; set; }
    public bool ForcePrintCompositionSheetOnSaleComplete { get; set; }
    public bool ForcePrintReceiptIfPossible { get; set; }
    public string Identifier { get; set; }
    public int IdentifierNumeric { get; set; }
    /// <summary>
    /// IsPrintReceiptNeeded and IsPrintReceiptPreferred are independent flags, and
    /// ForcePrintReceiptIfPossible is a third one.
    /// </summary>
    public bool IsPrintReceiptNeeded { get; set; }
    public bool IsPrintReceiptPreferred { get; set; }
    public bool IsRefundCouponIssued { get; set; }
    public bool NeedOpenCashDrawerOnPrint { get; set; }
    public int OrganizationalUnitId { get; set; }
    public int SaleId { get; set; }
    public decimal Total { get; set; }
    public decimal TotalWithDiscounts { get; set; }

    public SaleLocalAgentOverview() { }

}
