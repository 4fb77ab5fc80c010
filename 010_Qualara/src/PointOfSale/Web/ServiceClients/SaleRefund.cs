/*
 * Describes a refund against a sale. It holds the refunded items, card reader operations, regular
 * and specific payments, receipt, refund coupon, state, operator, register and stock appendix ids.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleRefund Id={Id}")]
public class SaleRefund {
    public List<CardReaderSaleRefundOperation> CardReaderOperations { get; set; }
    public CashRegister CashRegister { get; set; }
    public DateTimeOffset CreatedAtUtc { get; set; }
    public DateTimeOffset? FinancialDate { get; set; }
    public int Id { get; set; }
    public List<SaleRefundItem> Items { get; set; }
    public int? NonStockAppendixId { get; set; }
    public int OperatorId { get; set; }
    public string OperatorName { get; set; }
    public SaleRefundReceipt? Receipt { get; set; }
    public SaleRefundRefundCouponReference? RefundCouponReference { get; set; }
    public List<RegularSaleRefundPayment> RegularPayments { get; set; }
    public Sale Sale { get; set; }
    public List<SpecificSaleRefundPayment> SpecificPayments { get; set; }
    public SaleRefundState State { get; set; }
    public int? StockAppendixId { get; set; }

    /// <summary>
    /// All four lists start empty, so a fresh refund has zero items and payments instead of null
    /// collections. Each [] here creates a new List.
    /// </summary>
    public SaleRefund() {
        CardReaderOperations = [];
        Items = [];
        RegularPayments = [];
        SpecificPayments = [];
    }
}
