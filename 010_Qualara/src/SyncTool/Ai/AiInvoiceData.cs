/*
 * Mutable containers for extracted invoice data: header text, dates kept as strings, nullable
 * totals and fees, and a list of lines. Because amounts and quantities are nullable decimals, a
 * value that is absent stays null instead of becoming zero. The same raw payload can be kept
 * alongside in RawJson.
 */
namespace Qualara.SyncTool.Ai
{
    public sealed class AiInvoiceData
    {
        public string DocumentType { get; set; }          // invoice | credit_note | reminder | statement | other
        public string SupplierInvoiceNumber { get; set; }
        public string Subject { get; set; }
        public string Currency { get; set; }
        public string CreditMode { get; set; }
        public string PaymentTerms { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentIdentifier { get; set; }
        public string ForwardInvoiceTo { get; set; }
        public string ForwardCustomerReference { get; set; }
        public string InvoiceDate { get; set; }
        public string PaymentDueDate { get; set; }
        public string DeliveryDate { get; set; }
        /// <summary>
        /// The three totals are independent nullable values; nothing here checks that the amount
        /// before VAT plus VAT equals ExpectedTotal.
        /// </summary>
        public decimal? ExpectedTotalBeforeVat { get; set; }
        public decimal? VatAmount { get; set; }
        public decimal? ExpectedTotal { get; set; }
        public decimal? Discount { get; set; }
        // Section fees — amount, optional quantity and free-text description per fee.
        public decimal? ShippingCost { get; set; }
        public decimal? ShippingCostQuantity { get; set; }
        public string ShippingCostText { get; set; }
        public decimal? MarketingCost { get; set; }
        public decimal? MarketingCostQuantity { get; set; }
        public string MarketingCostText { get; set; }
        public decimal? EnvironmentalFee { get; set; }
        public decimal? EnvironmentalFeeQuantity { get; set; }
        public string EnvironmentalFeeText { get; set; }
        public decimal? ExpressFee { get; set; }
        public decimal? ExpressFeeQuantity { get; set; }
        public string ExpressFeeText { get; set; }
        /// <summary>
        /// Unlike the four fees above, this one has no quantity or text field.
        /// </summary>
        public decimal? AdditionalFee { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance can be iterated without a null check unless a
        /// caller assigns null.
        /// </summary>
        public List<AiInvoiceLine> Lines { get; set; } = new List<AiInvoiceLine>();
        public string RawJson { get; set; }
    }

    public sealed class AiInvoiceLine
    {
        public string Identifier { get; set; }
        public string GlobalTradeNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Quantity, the three price fields and ItemAmount are stored separately, with no relation
        /// enforced between them.
        /// </summary>
        public decimal? Quantity { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? NetPrice { get; set; }
        public decimal? ItemAmount { get; set; }
        public string SerialNumber { get; set; }
    }
}
