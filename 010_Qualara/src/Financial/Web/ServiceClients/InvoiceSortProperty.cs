/*
 * Names the invoice fields that a sort can be keyed on, each with a fixed numeric value.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum InvoiceSortProperty
{
    Identifier = 1,
    CustomerName = 2,
    Total = 3,
    /// <summary>
    /// Value 4 is skipped, so the numbering jumps from 3 to 5, and a cast of 4 gives an unnamed
    /// value.
    /// </summary>
    CustomerReferenceNumber = 5,
    Subject = 6,
    CreatedAt = 7,
    InvoiceDate = 8,
    PaymentDueDate = 9,
    RemainingAmount = 10,
    ProductInstanceDisplayValue = 11,
    TotalAmountExcludeVat = 12,
    TotalAmountWithoutActionCodes = 13,
    TotalAmountWithoutActionCodesExcludeVat = 14,
}
