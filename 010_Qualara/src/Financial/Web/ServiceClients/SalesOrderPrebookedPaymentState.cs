/*
 * Names 0 as None, the default value, unlike most enums here.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderPrebookedPaymentState
{
    None = 0,
    PaymentLinkCreated = 1,
    PaymentBooked = 2,
    PaymentTransferredToInvoice = 3,
    PaymentCaptured = 4,
}
