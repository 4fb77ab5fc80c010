/*
 * Gives result codes for rebooking dispatch stock consumption: Success is 1 and the failures are 2
 * to 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RebookDispatchStockConsumptionResultCode
{
    Success = 1,
    IncorrectState = 2,
    DifferentMetadataRecordsAreUsed = 3,
    BookedInScopeOfInvoice = 4,
    FinancialAccountPreventsBooking = 5,
}
