/*
 * Lists invoice states with explicit values 1 to 9, so zero, the enum default, is not among them.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum InvoiceState
{
    Draft = 1,
    AccountingBookingInProgress = 2,
    Booked = 3,
    PaymentInProgress = 4,
    Discarded = 5,
    Paid = 6,
    Historical = 7,
    BookingStarted = 8,
    BookingFailed = 9,
}
