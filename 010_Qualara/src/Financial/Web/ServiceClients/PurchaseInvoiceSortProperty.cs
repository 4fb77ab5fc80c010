/*
 * Lists the sort keys for purchase invoices, numbered 1 to 9, with OtherPayerName last at 9.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceSortProperty
{
    Identifier = 1,
    SupplierName = 2,
    Total = 3,
    SupplierReference = 4,
    CreatedAt = 5,
    InvoiceDate = 6,
    PaymentDate = 7,
    RemainingAmount = 8,
    OtherPayerName = 9,
}
