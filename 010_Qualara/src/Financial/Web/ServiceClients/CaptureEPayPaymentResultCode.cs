/*
 * Result codes for capturing a payment against an invoice. Success is 1 and the settings failure
 * is 7.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CaptureEPayPaymentResultCode
    {
        Success = 1,
        InvoiceNotExists,
        InvoicePaymentNotExists,
        InvoiceIsNotBooked,
        EPayPaymentAlreadyCaptured,
        EPayPaymentFailed,
        EPaySettingsAreInvalid
    }
}
