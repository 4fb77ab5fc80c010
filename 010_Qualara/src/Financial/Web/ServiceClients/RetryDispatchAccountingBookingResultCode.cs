/*
 * Gives result codes for retrying dispatch accounting booking: Success is 1 and the refusals are 2
 * to 6.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RetryDispatchAccountingBookingResultCode
{
    Success = 1,
    IncorrectState = 2,
    NoBookingError = 3,
    AlreadyHaveAppendixNo = 4,
    BookedInScopeOfInvoice = 5,
    FinancialAccountPreventsBooking = 6,
}
