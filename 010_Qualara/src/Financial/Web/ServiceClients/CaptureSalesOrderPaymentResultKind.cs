/*
 * Result kinds for capturing a sales order payment. Members with the same name have different
 * values here; for example, InvoiceNotExists is 5 here but 2 in CaptureEPayPaymentResultCode, so
 * map between the two enums by name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CaptureSalesOrderPaymentResultKind
    {
        Success = 1,
        SalesOrderNotExists,
        SalesOrderPaymentNotExists,
        SalesOrderPaymentInvalidState,
        InvoiceNotExists,
        InvoicePaymentNotExists,
        InvoiceIsNotBooked,
        EPayPaymentAlreadyCaptured,
        EPayPaymentFailed,
        EPaySettingsAreInvalid
    }
}
