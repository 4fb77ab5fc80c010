/*
 * Names used when pulling invoice data out of PDFs. FikErrorCode lists validation errors as bit
 * flags, and PdfExtractionPartNames names the header fields, fee lines and per-item fields. Every
 * part name except ItemGlobalTradeNumber is produced by nameof and so equals its constant.
 */
#nullable enable
using System;
using System.Text.Json;
using Azure;
using Azure.AI.FormRecognizer.DocumentAnalysis;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    /// <summary>
    /// [Flags] with one bit per error, so several errors combine into one value. For example,
    /// InvalidCreditorIdentifier | InvalidPaymentIdentifier is 2 | 4 = 6, and
    /// HasFlag(InvalidPaymentIdentifier) on 6 is true.
    /// </summary>
    [Flags]
    public enum FikErrorCode
    {
        /// <summary>
        /// None is 0, with no bits set. Test for it with == None, because HasFlag(None) returns
        /// true for every value.
        /// </summary>
        None                      = 0,
        InvalidCardType           = 1 << 0,
        InvalidCreditorIdentifier = 1 << 1,
        InvalidPaymentIdentifier  = 1 << 2,
        /// <summary>
        /// This is bit 3, value 8; a further error would take 1 &lt;&lt; 4, which is 16.
        /// </summary>
        UnrecognizedFormat        = 1 << 3
    }

    public static class PdfExtractionPartNames
    {
        public const string InvoiceDate = nameof(InvoiceDate);
        public const string PaymentDueDate = nameof(PaymentDueDate);
        public const string PaymentMethod = nameof(PaymentMethod);
        public const string PaymentIdentifier = nameof(PaymentIdentifier);
        public const string SupplierInvoiceNumber = nameof(SupplierInvoiceNumber);
        public const string SupplierInvoiceNumberPage2 = nameof(SupplierInvoiceNumberPage2);
        public const string Subject = nameof(Subject);
        public const string Currency = nameof(Currency);
        public const string DeliveryDate = nameof(DeliveryDate);
        public const string PaymentTerms = nameof(PaymentTerms);
        public const string VatAmount = nameof(VatAmount);
        public const string ExpectedTotal = nameof(ExpectedTotal);
        public const string ExpectedTotalBeforeVat = nameof(ExpectedTotalBeforeVat);
        public const string InvoiceItems = nameof(InvoiceItems);
        public const string CreditMode = nameof(CreditMode);
        /// <summary>
        /// Shipping, environmental, express and marketing costs each come as a triple of amount,
        /// Text and Quantity names, while AdditionalFee and Discount stand alone.
        /// </summary>
        public const string ShippingCost = nameof(ShippingCost);
        public const string ShippingCostText = nameof(ShippingCostText);
        public const string ShippingCostQuantity = nameof(ShippingCostQuantity);
        public const string EnvironmentalFee = nameof(EnvironmentalFee);
        public const string EnvironmentalFeeText = nameof(EnvironmentalFeeText);
        public const string EnvironmentalFeeQuantity = nameof(EnvironmentalFeeQuantity);
        public const string AdditionalFee = nameof(AdditionalFee);
        public const string ExpressFee = nameof(ExpressFee);
        public const string ExpressFeeText = nameof(ExpressFeeText);
        public const string ExpressFeeQuantity = nameof(ExpressFeeQuantity);
        public const string MarketingCost = nameof(MarketingCost);
        public const string MarketingCostText = nameof(MarketingCostText);
        public const string MarketingCostQuantity = nameof(MarketingCostQuantity);
        public const string Discount = nameof(Discount);
        public const string ForwardInvoiceTo = nameof(ForwardInvoiceTo);
        public const string ForwardCustomerReference = nameof(ForwardCustomerReference);
        public const string ItemIdentifier = nameof(ItemIdentifier);
        /// <summary>
        /// This is the only value not made with nameof. The constant is named
        /// ItemGlobalTradeNumber, but its text is "ItemEAN", so a text search for the constant name
        /// will not find the value.
        /// </summary>
        public const string ItemGlobalTradeNumber = "ItemEAN";
        public const string ItemDescription = nameof(ItemDescription);
        public const string ItemQuantity = nameof(ItemQuantity);
        public const string ItemUnitPrice = nameof(ItemUnitPrice);
        public const string ItemNetPrice = nameof(ItemNetPrice);
        public const string ItemListPrice = nameof(ItemListPrice);
        public const string ItemAmount = nameof(ItemAmount);
        public const string ItemSerialNumber = nameof(ItemSerialNumber);
        public const string ItemPurchaseInvoiceShippingCost = nameof(ItemPurchaseInvoiceShippingCost);
        public const string ItemPurchaseInvoiceDiscount = nameof(ItemPurchaseInvoiceDiscount);
        public const string ItemPurchaseInvoiceFees = nameof(ItemPurchaseInvoiceFees);
        /// <summary>
        /// The UnknownProduct pair has a description and an amount but no Item prefix, which keeps
        /// it apart from the per-item names above.
        /// </summary>
        public const string UnknownProductDescription = nameof(UnknownProductDescription);
        public const string UnknownProductAmount = nameof(UnknownProductAmount);
    }
}
