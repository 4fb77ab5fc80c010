/*
 * Holds one external financial record as public fields, so debtor and creditor imports share one
 * shape.
 */
using System;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;

/// <summary>
/// Base class for external financial imports (debtor and creditor orders/invoices).
/// Contains the union of customer/supplier and order/invoice fields.
/// </summary>
public class ExternalFinancialEntity
{
    /// <summary>
    /// Non-nullable, so an unset value reads as 0, unlike PreviousIdentifier, where null means no
    /// value.
    /// </summary>
    public int Identifier;
    public string CustomerIdentifier;
    public int? PreviousIdentifier;
    public string CustomerFullName;
    public string CustomerOrganizationIdentifier;
    public string CustomerOrganizationName;
    public string CustomerEan;
    public string CustomerEmail;
    public string CustomerPhone;
    public string AddressLine1;
    public string AddressLine2;
    public string PostalCode;
    public string PostalDistrict;
    public string Country;
    public string CurrencyCode;
    /// <summary>
    /// The nullable flags and amounts, like this one, separate a value that is absent from a zero
    /// or false value.
    /// </summary>
    public decimal? CurrencyRate;
    public string CustomerReferenceNumber;
    public string InternalNote;
    /// <summary>
    /// Offset-aware, so the source's time zone offset is kept with the date; null means no date was
    /// given.
    /// </summary>
    public DateTimeOffset? InvoiceDate;
    public bool? IsCostPriceOrder;
    public bool? IsExemptVat;
    public decimal? MaxTotal;
    public string OtherPayerIdentifier;
    public string PaymentTerm;
    public string PublicNote;
    public string RequisitionNumber;
    public string Subject;
    public string RelatedProductInstanceIdentifier;
}
