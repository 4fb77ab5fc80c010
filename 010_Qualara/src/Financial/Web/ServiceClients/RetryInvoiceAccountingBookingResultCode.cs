/*
 * Gives retry codes for invoice booking; here value 5 is FinancialGenerationError.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RetryInvoiceAccountingBookingResultCode
{
    Success = 1,
    IncorrectState = 2,
    NoBookingError = 3,
    AlreadyHaveAppendixNo = 4,
    FinancialGenerationError = 5,
}
