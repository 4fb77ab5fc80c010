/*
 * Lists purchase invoice states numbered 1 to 8; Incoming takes the highest value.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceState
{
    Draft = 1,
    Processed = 2,
    BookingInProgress = 3,
    Booked = 4,
    Discarded = 5,
    PaymentInProgress = 6,
    Paid = 7,
    Incoming = 8,
}
