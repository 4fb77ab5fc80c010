/*
 * Holds source-type and reference-type strings for invoices; the first two constants share the
 * same value, "Invoice".
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class InvoiceStockConstants
{
    public const string InvoiceAppendixSourceType = "Invoice";
    public const string InvoiceExternalReferenceType = "Invoice";
    public const string InvoiceItemStockEntrySourceType = "InvoiceItem";
}
