/*
 * Gives result codes for rebooking purchase invoice accounting, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RebookPurchaseInvoiceAccountingResultCode
{
    Success = 1,
    IncorrectState = 2,
    DifferentMetadataRecordsAreUsed = 3,
    FinancialAccountPreventsBooking = 4,
}
