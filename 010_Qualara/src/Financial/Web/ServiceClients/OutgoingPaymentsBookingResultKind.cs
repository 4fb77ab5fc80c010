/*
 * Gives the booking result: Booked, or blocked because a financial account prevents booking.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum OutgoingPaymentsBookingResultKind
{
    Booked = 1,
    FinancialAccountPreventsBooking = 2,
}
