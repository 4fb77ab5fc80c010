/*
 * Invoice-style fields extracted from an email: supplier details, dates, amounts, tax, VAT rate
 * and currency code. Every date and amount is nullable, so a field that was not found can stay
 * empty.
 */
using System;
using System.Diagnostics;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailMessageExtractedData Id={{{nameof(Id)}}}")]
public class IncomingEmailMessageExtractedData
{
    public string CurrencyCode { get; set; }

    public DateTimeOffset? DeliveryDate { get; set; }

    public DateTimeOffset? DueDate { get; set; }

    public int Id { get; set; }

    public DateTimeOffset? InvoiceDate { get; set; }

    public string PaymentIdentifier { get; set; }

    /// <summary>
    /// The amounts are decimal, which avoids the binary rounding that floating-point types apply to
    /// money values.
    /// </summary>
    public decimal? SubTotalAmount { get; set; }

    public string SupplierIdentifier { get; set; }

    public string SupplierName { get; set; }

    public string SupplierReference { get; set; }

    public decimal? TotalAmount { get; set; }

    public decimal? TotalTaxAmount { get; set; }

    public decimal? VatRate { get; set; }
}
