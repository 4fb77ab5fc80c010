/*
 * Gives retry codes for purchase invoice booking; here value 5 is FinancialAccountPreventsBooking.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RetryPurchaseInvoiceAccountingBookingResultCode
{
    Success = 1,
    IncorrectState = 2,
    NoBookingError = 3,
    AlreadyHaveAppendixNo = 4,
    FinancialAccountPreventsBooking = 5,
}
